/*
 * Launches a thrown-stone sprite from the player's position toward a point 2 units above the
 * target platform. Both platforms are handed to the sprite's thrownStone component, which moves it
 * and credits the target on arrival.
 */
using UnityEngine;

public class StoneThrower : MonoBehaviour {

	public GameObject stoneImage;
	private GameController gc;
	private GameObject thrownStonesParent;


	// Use this for initialization
	void Start () {
			gc = GameObject.Find("Main Camera").GetComponent<GameController>();
		
		thrownStonesParent = new GameObject();
		thrownStonesParent.transform.name = "Thrown Stones";
	}
	
	// Update is called once per frame
	void Update () {
 
	}

	public void throwStone(PlattformBehaviour targetPb,  PlattformBehaviour currPb)
	{

		// A throw at the player's own platform spawns nothing.
		if(targetPb != currPb)
		{
			GameObject gm = Instantiate(stoneImage, this.transform.position, Quaternion.identity);
			Vector3 v = new Vector3(targetPb.transform.position.x,targetPb.transform.position.y + 2f,targetPb.transform.position.z);
			gm.GetComponent<thrownStone>().throwThisStone(this.transform, v, currPb, targetPb);

			gm.transform.parent = thrownStonesParent.transform;
		}
		
	}

}
