/*
 * Holds the live platform list, the pause and game-over flags and the end screen, and platforms
 * read these every frame to decide whether to move. Awake fills the list and moves the indicators
 * back. endGame freezes play, shows the end screen and loads scene 1 after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public List<GameObject> platforms;
    public GameObject[] platformsArray;
    public GameObject endScreen;
    public bool gameOver;
    public bool pauseGame;

    void Awake()
    {
        for(int i = 0; i < platformsArray.Length; i++)
        {
            platforms.Add(platformsArray[i]);
        }
        resetAllIndicators();
    }

    void Start()
    {
        
    }

    /// <summary>
    /// Moves every object tagged Indicator 0 through Indicator 3 to z 140, keeping its x and y.
    /// </summary>
    void resetAllIndicators()
    {
        for(int i = 0; i < 4; i++)
        {
            GameObject[] indicators = GameObject.FindGameObjectsWithTag("Indicator " + i);

            for (int j = 0; j < indicators.Length; j++)
            {
                indicators[j].transform.position = new Vector3(indicators[j].transform.position.x, indicators[j].transform.position.y, 140);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        keyEvents();
    }

    public void endGame()
    {
        gameOver = true;
        endScreen.SetActive(true);
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(2);

        Debug.Log("Load the szene oida");
        SceneManager.LoadScene(1);
    }

    void keyEvents()
    {
        //pause
        if(Input.GetButtonDown("Pause")){
            // Each press of the Pause button flips the flag, and platforms stop moving while it is
            // true.
            pauseGame = !pauseGame;
        }
    }
}
