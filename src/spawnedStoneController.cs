/*
 * Gives each falling stone a random sprite and destroys it once it drops below the bottom of the
 * screen.
 */
using UnityEngine;

public class spawnedStoneController : MonoBehaviour {

	Camera mainCam;


	// Use this for initialization
	void Start () {
		mainCam = GameObject.Find("Main Camera").GetComponent<Camera>();
		
	}

    public Sprite[] randSprites;

    float currY;

	private void Awake()
	{
		// set random sprite
		int randPos = Random.Range(0, randSprites.Length);
		// randSprites must hold at least one sprite, or this index fails.
		this.gameObject.GetComponent<SpriteRenderer>().sprite = randSprites[randPos];
	}
	// Update is called once per frame
	void Update () {
		currY = (mainCam.WorldToScreenPoint(new Vector3(0, this.transform.position.y, 0)))[1];
		
		mainCam.ScreenToWorldPoint(new Vector3(mainCam.pixelWidth/2,mainCam.pixelHeight,10f));
		
		// A screen y below 0 means the stone has passed the camera's bottom edge.
		if(currY < 0)
		{
			Destroy(this.gameObject);
		}
	}
	
}
