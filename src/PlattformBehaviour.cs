/*
 * Weighs a floating platform and sinks it: each stone and the one player on it add one to
 * totalWeight, and every frame the platform drops by heightStep times that weight. Once the weight
 * passes maxWeight it is marked sunk and slides toward y -12.5. Below y -12 its slot in the
 * GameController's platform list is emptied and it is deactivated. Nothing moves while the game is
 * paused or over.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlattformBehaviour : MonoBehaviour
{
    public int currStones;
    public int totalWeight;
    private float currPosY;
    public int maxWeight = 9;
    public float heightStep = 0.005f;
    public float speed = 0.05f;

    public int currHeight;

    public GameObject CurrentPlayer;
    public bool isSunk;

    public Transform startMarker;
    public Vector3 endPos;

    private float startTime;
    private float journeyLength;

    public int platformIndex;

    public GameController gc;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Awake()
    {
        // Needs a GameController on the object named Main Camera, whose pause and game-over flags
        // are read every frame.
        gc = GameObject.Find("Main Camera").GetComponent<GameController>();
        currStones = 0;
        isSunk = false;
        totalWeight = 0;
    }

    void LateUpdate()
    {
        //so if we are not finished, pause or something like that, do...
        if (!gc.pauseGame && !gc.gameOver)
        {
            UpdateCurrPlatformPos();

            if (isSunk == true)
            {
                // The fraction of the way covered is elapsed time times speed divided by
                // journeyLength, and Lerp uses it to place the platform between startMarker and
                // endPos.
                float distCovered = (Time.time - startTime) * speed;
                float distDone = distCovered / journeyLength;
                transform.position = Vector3.Lerp(startMarker.position, endPos, distDone);
            }

            if (transform.position.y < -12)
            {
                gc.platforms[platformIndex] = null;
                this.gameObject.SetActive(false);
            }
        }
    }

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "Stone")
        {
            AttachStone();
            Destroy(coll.gameObject);
        }
    }

    public void AttachPlayer(GameObject Player)
    {
        // A player joins only if no other player is on the platform and it has not sunk, so at
        // most one player adds weight.
        if (CanPlayerEnterPlatform())
        {
            CurrentPlayer = Player;
            totalWeight++;
        }
    }

    public void DetachPlayer(GameObject Player)
    {
        if(isSunk == false && CurrentPlayer == Player)
        {
            CurrentPlayer = null;
            totalWeight--;
        }
    }

    public void AttachStone()
    {
        // Stones are counted while currStones is at most maxWeight, so up to 10 with the default
        // of 9.
        if(isSunk == false && currStones <= maxWeight)
        {
            currStones++;
            totalWeight++;
            UpdateShowStones();
        }
    }

    public void DetachStone()
    {
        if(isSunk == false && currStones > 0)
        {
            currStones--;
            totalWeight--;
            Debug.Log("detach stone curr: " + currStones);
            UpdateShowStones();
        }
    }

    public bool CanPlayerEnterPlatform()
    {
        return (CurrentPlayer == null && isSunk == false);
    }

    public bool CanPlayerPickUpStone()
    {
        return (currStones > 0 && isSunk == false);
    }

    private void UpdateCurrPlatformPos()
    {
        if (IsTooHeavy() == false)
        {
            // Example: with three stones and a player, totalWeight is 4 and the platform drops
            // 0.02 units per frame.
            transform.Translate(0, -heightStep * totalWeight, 0);
        }
        else
        {
            if (isSunk == false)
            {
                startTime = Time.time;
            }
            isSunk = true;
            startMarker = this.transform;
            endPos = new Vector3(this.transform.position.x, -12.5f, this.transform.position.z);
            journeyLength = Vector3.Distance(startMarker.position, endPos);
        }
    }

    private bool IsTooHeavy()
    {
        return totalWeight > maxWeight;
    }

    private void UpdateShowStones()
    {
        // The first child holds the stone models, and only the first currStones of them are shown;
        // with 2 stones and 5 models, models 0 and 1 are active.
        for(int i = 0; i < this.transform.GetChild(0).childCount; i++)
        {
            if (i < currStones)
            {
                this.transform.GetChild(0).GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                this.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
            }
        }
    }   

}
