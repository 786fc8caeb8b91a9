/*
 * Controls one player standing on a row of platforms. Input axes and buttons are suffixed with
 * playerIndex: left and right cycle a target platform, Jump leaps to it, and Fire throws a stone
 * at it. Awake takes the shared GameController, AudioController and SelectCharacter from the "Main
 * Camera" object, and borrows GameController's platform list. Update does nothing while the game
 * is paused or over, and it ignores input during a jump. On landing, the player reparents to the
 * new platform and picks the next target at once. Falling below y = -5 reports one death to
 * SelectCharacter.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    public string playerName;
    public float weight;
    public float speed;

    public Animator anim;

    public int initialPlatformIndex;
    public GameObject targetPlatform;
    public int targetPlattformIndex;

    private float playerPosition;
    private float platformPosition;

    public GameController gc;
    public SelectCharacter sc;
    private List<GameObject> platforms;

    public GameObject[] indicators;
    private bool dirButtonPressed;
    private bool fireButtonPressed;

    private GameObject mainCam;

    public int playerIndex;

    public Transform startTrans;
    public Vector3 endPos;
    private float startTime;
    public float posArrivedThreshhold = 0.3f;
    public float journeyTime = 2f;
    private bool isMoving;
    private bool isDead;

    public float playerOffsetY = 6.5f;

    private GameObject jetpack;

   private Vector3 smallFireScale;
   private Vector3 smallFirePosition;
   private Vector3 bigFireScale;
   private Vector3 bigFirePosition;
 

   public AudioController ac;
    public StoneThrower st;

    // Use this for initialization
    void Awake()
    {
        speed = 0.2f;

        smallFireScale = new Vector3(0.5f, 0.4f, 1f);
        smallFirePosition = new Vector3(0.47f, -0.71f, 0.32f);

        bigFireScale = new Vector3(0.5f, 1f, 1.5f);
         bigFirePosition = new Vector3(0.47f, -0.82f, 0.32f);
        anim = GetComponent<Animator>();
        // All three components live on the same "Main Camera" object, so each Find fails if that
        // object is renamed or missing.
        gc = GameObject.Find("Main Camera").GetComponent<GameController>();
        ac = GameObject.Find("Main Camera").GetComponent<AudioController>();
        sc = GameObject.Find("Main Camera").GetComponent<SelectCharacter>();
        mainCam = GameObject.Find("Main Camera");
        st = this.gameObject.GetComponent<StoneThrower>();

        // The child path must match the prefab's hierarchy, or gameObject throws.
        jetpack = transform.Find("Jetpack Fire/Fire").gameObject;

        // This holds a reference to GameController's list, not a copy, so slots it empties (sunk
        // platforms) show up here as nulls.
        platforms = gc.platforms;

        // playerIndex is set by SelectCharacter after Instantiate, so this Awake most likely still
        // sees the prefab's value.
        transform.name = "Player " + playerIndex;
    }

    void Update()
    {
        if ((gc.pauseGame == false) && (gc.gameOver == false))
        {
            if(isMoving==false)
            {
                keyEvents();
            }
           
            updateMovement();
            checkDeath();
        }
    }

    void checkDeath()
    {
        // isDead makes this report happen only once, even though the player keeps falling.
        if(this.transform.position.y < -5f && !isDead)
        {
            isDead = true;
            Debug.Log("Dead");
            sc.removePlayer();
        }
    }

    // MOVEMENT CONTROL
    public void getPreviousPlatform()
    {

        // Steps the target left, wrapping and skipping the player's own platform. With the player
        // on index 3 of 4 and the target at 0, it goes to -1, then wraps to count-1 = 3, which is
        // the player's own platform. That is why the count-2 branch exists, giving 2 instead.
        targetPlattformIndex--;
        if (this.transform.parent.GetComponent<PlattformBehaviour>().platformIndex == targetPlattformIndex) // Just for Safety: not passing"next" this platform
        {
            // The recursion steps once more past the player's own index.
            getPreviousPlatform();
        }
        else if (targetPlattformIndex < 0 && this.transform.parent.GetComponent<PlattformBehaviour>().platformIndex == platforms.Count - 1)
        {
            targetPlattformIndex = platforms.Count - 2;
        }
        else if (targetPlattformIndex < 0)
        {
            targetPlattformIndex = platforms.Count - 1;
        }


        targetPlatform = platforms[targetPlattformIndex];
        if (targetPlatform != null)
        {
            platformPosition = targetPlatform.transform.position.x;
            resetIndicators();

            GameObject obj = (GameObject.Find("Indicators " + targetPlattformIndex).transform.Find("Indicator " + playerIndex)).gameObject;
            obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, 0f);

            checkDirection(this.transform.parent.GetComponent<PlattformBehaviour>().platformIndex, targetPlattformIndex);
        }
        else if (platforms.Exists(p => p != null && p != this.transform.parent.gameObject)) // A sunk platform's slot is empty: pass it
        {
            getPreviousPlatform();
        }
    }
    public void getNextPlatform()
    {
        // Mirror of getPreviousPlatform. Overflowing past the end wraps to 0, or to 1 when the
        // player stands on 0.
        targetPlattformIndex++;
        if (this.transform.parent.GetComponent<PlattformBehaviour>().platformIndex == targetPlattformIndex) // Just for Safety: not passing "next" this platform
        {
            getNextPlatform();
        }
        else if (targetPlattformIndex >= platforms.Count && this.transform.parent.GetComponent<PlattformBehaviour>().platformIndex == 0)
        {
            targetPlattformIndex = 1;
        }
        else if (targetPlattformIndex >= platforms.Count)
        {
            targetPlattformIndex = 0;
        }
        targetPlatform = platforms[targetPlattformIndex];
        if (targetPlatform != null)
        {
            platformPosition = targetPlatform.transform.position.x;
            resetIndicators();
            GameObject obj = (GameObject.Find("Indicators " + targetPlattformIndex).transform.Find("Indicator " + playerIndex)).gameObject;
            obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, 0f);
            checkDirection(this.transform.parent.GetComponent<PlattformBehaviour>().platformIndex, targetPlattformIndex);
        }
        else if (platforms.Exists(p => p != null && p != this.transform.parent.gameObject)) // A sunk platform's slot is empty: pass it
        {
            getNextPlatform();
        }
    }
    /// <summary>
    /// Faces the animator right when the target index is higher and left when it is lower. Equal
    /// indices leave the facing unchanged.
    /// </summary>
    void checkDirection(int platformIndex, int targetIndex)
    {
        bool directionChangeMade = false;

        if (anim.GetBool("isRight") == true && platformIndex > targetIndex)
        {
            if (directionChangeMade == false)
            {
                anim.SetBool("isRight", false);
                directionChangeMade = true;
            }

        }
        if (anim.GetBool("isRight") == false && platformIndex < targetIndex)
        {
            if (directionChangeMade == false)
            {
                anim.SetBool("isRight", true);
                directionChangeMade = true;
            }

        }
    }
    public void changePlatform()
    {
        if (targetPlatform == null) // No platform is left to jump to
        {
            return;
        }
        // Detaching before the jump lets the player move freely instead of following the old
        // platform.
        this.transform.parent.GetComponent<PlattformBehaviour>().DetachPlayer(this.gameObject);

        startTime = Time.time;
        // isMoving stops keyEvents until landing, so the target cannot change mid-jump.
        isMoving = true;
        anim.SetBool("isJumping", true);

        // The integer Random.Range excludes its upper bound, so this picks clip 16 or 17.
        ac.playAudio(ac.audioFiles[Random.Range(16, 18)], 0.2f);

        // This stores a reference to the player's own transform. Each frame's Slerp therefore
        // starts from the current position.
        startTrans = this.transform;
    }

    void updateMovement()
    {
        if (isMoving == true)
        {
            float distCovered = (Time.time - startTime);
            // This is the fraction of journeyTime elapsed. With journeyTime 2 and threshold 0.3,
            // the player snaps onto the platform once it passes 0.7, after 1.4 s.
            float jumpDist = distCovered / journeyTime;
            this.transform.position = Vector3.Slerp(startTrans.position, new Vector3(targetPlatform.transform.position.x, targetPlatform.transform.position.y + playerOffsetY, 0f), jumpDist);

            if (jumpDist > (1f - posArrivedThreshhold))
            {
                this.transform.position = new Vector3(targetPlatform.transform.position.x, targetPlatform.transform.position.y + playerOffsetY, 0f);
                // Order matters here. Reparenting first makes getNextPlatform read the new
                // platform's index, and AttachPlayer then registers the player on that new parent.
                stickToPlatform();
                getNextPlatform();
                this.transform.parent.GetComponent<PlattformBehaviour>().AttachPlayer(this.gameObject);
                anim.SetBool("isJumping", false);
                isMoving = false;
            }
        }
    }

    // STONE CONTROL
    void throwStone()
    {
        if (targetPlatform == null) // No platform is left to throw at
        {
            return;
        }
        PlattformBehaviour targetPb = targetPlatform.GetComponent<PlattformBehaviour>();
        PlattformBehaviour currPb = transform.parent.GetComponent<PlattformBehaviour>();

        // A throw needs three things: a target that is not sunk, a target holding at most
        // maxWeight stones, and at least one stone on the current platform. Audio index is 9 to
        // 13.
        if ((targetPb.isSunk == false) && (targetPb.currStones <= targetPb.maxWeight) && (currPb.currStones > 0))
        {
            ac.playAudio(ac.audioFiles[Random.Range(9, 14)], 0.3f);
            anim.SetTrigger("throwing");
            // The stone leaves the current platform here. StoneThrower's projectile calls
            // AttachStone on the target only when it arrives.
            currPb.DetachStone();
            st.throwStone(targetPb, currPb);
        }
    }

    // PLATFORM CONTROL
    void stickToPlatform()
    {
        if (targetPlatform != null)
        {
            transform.parent = targetPlatform.transform;
        }
    }

    // INDICATOR CONTROL
    public void resetIndicators()
    {
        for (int i = 0; i < indicators.Length; i++)
        {
            // Every indicator is pushed to z = 40. The chosen target's indicator is then brought
            // back to z = 0 by the platform-selection methods.
            indicators[i].transform.position = new Vector3(indicators[i].transform.position.x, indicators[i].transform.position.y, 40f);
        }
    }

    // INPUT CONTROLLER
    void keyEvents()
    {
        // Right
        if (Input.GetAxis("Horizontal" + playerIndex) > 0 && !dirButtonPressed)
        {
            getNextPlatform();
            dirButtonPressed = true;
        }
        // Left
        if (Input.GetAxis("Horizontal" + playerIndex) < 0 && !dirButtonPressed)
        {
            getPreviousPlatform();
            dirButtonPressed = true;
        }
        if (Mathf.Abs(Input.GetAxis("Horizontal" + playerIndex)) < 0.12 && dirButtonPressed)
        {
            dirButtonPressed = false;
        }

        // Fire
        if (Input.GetButtonUp("Fire" + playerIndex))
        {
            fireButtonPressed = false;

        }
        // The fire latch is cleared by the button-up check above, allowing one throw per press.
        if (Input.GetButtonDown("Fire" + playerIndex) && !fireButtonPressed)
        {
            throwStone();
            fireButtonPressed = true;
        }

        // Jump
        if (Input.GetButtonDown("Jump" + playerIndex))
        {
            changePlatform();
        }
    }
}
