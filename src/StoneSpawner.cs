/*
 * While spawnStonesBool is set and the game is running, this drops a stone prefab just above a
 * random platform every stoneSpawnRate seconds. Each stone is parented under a "Spawned Stones"
 * object created in Start, and a sound plays.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoneSpawner : MonoBehaviour {

	 Camera mainCam;
	 public GameObject stoneFromTop;
 
	 float lastStoneSpawnedTime;
	 public float stoneSpawnRate = 0.2f;
 
	 GameObject spawnedStonesParent;
	 private float randPosX;
 
	 private GameController gc;
 
	 public float spawnOffsetY = 50f;
	 public bool spawnStonesBool = true;

     public AudioController ac;
     private List<GameObject> platforms;
 
	 // Use this for initialization
	 void Start () {
 
		 gc = GameObject.Find("Main Camera").GetComponent<GameController>();
         ac = GameObject.Find("Main Camera").GetComponent<AudioController>();
         platforms = gc.platforms;

         spawnedStonesParent = new GameObject();
		 spawnedStonesParent.transform.name = "Spawned Stones";
 
		 mainCam = GameObject.Find("Main Camera").GetComponent<Camera>();
 
	 }
	 
	 // Update is called once per frame
	 void Update () {
		 
		 if(spawnStonesBool)
		 {
			 if((gc.pauseGame == false) && (gc.gameOver == false))
			 {
				 spawnStones();
			 }
		 }
	 }
 
	 void spawnStones()
	 {
		 // Spawning runs at most once per interval, checked per frame. With a rate of 0.2, a stone
		 // falls roughly every 0.2 s or the next frame after.
		 if((Time.time > (stoneSpawnRate + lastStoneSpawnedTime)))
		 {
			 lastStoneSpawnedTime = Time.time;
 
			 // A null (sunk) slot still consumes the interval, since the timer was reset above.
			 int randomIndex = Random.Range(0,platforms.Count);
             if (platforms[randomIndex] != null)
             {
 
			     // The platform's x is converted to screen space. The stone then starts
			     // spawnOffsetY pixels above the top edge, at the screen depth of the world
			     // origin, and is mapped back to world coordinates.
			     randPosX = (mainCam.WorldToScreenPoint(new Vector3(platforms[randomIndex].transform.position.x,0,0)))[0];
 
			     float zPos = (mainCam.WorldToScreenPoint(new Vector3(0,0,0)))[2];
 
			   Vector3 posVector =  mainCam.ScreenToWorldPoint(new Vector3(randPosX,(mainCam.pixelHeight + spawnOffsetY),zPos));
				

			     GameObject gmStone =  Instantiate(stoneFromTop, posVector, Quaternion.identity);
 			     gmStone.transform.parent = spawnedStonesParent.transform;

                 // Clip 14 or 15.
                 ac.playAudio(ac.audioFiles[Random.Range(14,16)],0.2f);

             }

		
        }
	 }
}
