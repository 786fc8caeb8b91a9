/*
 * Sets up the match. It spawns one Player per connected joystick, places each on its own starting
 * platform, connects its indicators and gives it a first target. It then counts deaths and ends
 * the game when one player remains.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectCharacter : MonoBehaviour {

    public int numberOfPlayers;
    bool dirButtonPressed;
    public Player[] playerPrefab;
    public AudioController ac;
    public GameController gc;
    private List<GameObject> platforms;

    public int playersAlive;

    private List<Player> players;

    // Use this for initialization
    void Start () {

        numberOfPlayers = 0;
        
        int playerGameobjIndex = 0;

        gc = GameObject.Find("Main Camera").GetComponent<GameController>();
        ac = GameObject.Find("Main Camera").GetComponent<AudioController>();
        platforms = gc.platforms;

        // Empty joystick names are skipped, so the nth named joystick gets prefab n and platform
        // n. playerPrefab and platforms need at least that many entries.
        for (int i = 0; i < Input.GetJoystickNames().Length; i++)
        {
            if (string.IsNullOrEmpty(Input.GetJoystickNames()[i]) == false)
            {            
                // The Player's Awake runs here, before the index and platform fields below are
                // assigned.
                Player player = Instantiate(playerPrefab[playerGameobjIndex]);

                player.transform.parent = gc.platforms[playerGameobjIndex].transform;
               
                player.transform.position = new Vector3(player.transform.parent.position.x, player.transform.parent.position.y + player.playerOffsetY, 0f);
                player.transform.parent.GetComponent<PlattformBehaviour>().AttachPlayer(player.gameObject);
               
                player.targetPlattformIndex = playerGameobjIndex;
                player.targetPlatform = platforms[playerGameobjIndex];
                player.initialPlatformIndex = playerGameobjIndex;
                player.playerIndex = playerGameobjIndex;
                playerGameobjIndex++;
                numberOfPlayers++;
            }
        }
        playersAlive = numberOfPlayers;

        GameObject[] playerArray = GameObject.FindGameObjectsWithTag("Player");

        // This finds players by the "Player" tag, which the prefabs must carry. Indicators are
        // found by the tag "Indicator " plus playerIndex.
        for (int i = 0; i < playerArray.Length; i++)
        {
            // Indicators
            playerArray[i].GetComponent<Player>().indicators = GameObject.FindGameObjectsWithTag("Indicator " + playerArray[i].GetComponent<Player>().playerIndex);
            playerArray[i].GetComponent<Player>().resetIndicators();
            // The target starts at the player's own index, so this step moves it to a neighbouring
            // platform.
            playerArray[i].GetComponent<Player>().getNextPlatform();


        }
    }

    /// <summary>
    /// Each Player calls this once, from its guarded checkDeath. endGame fires only when exactly
    /// one player is left.
    /// </summary>
    public void removePlayer()
    {
        playersAlive --;
        if(playersAlive == 1)
        {
            gc.endGame();
        }

    }
	void Update () {

    }
}
