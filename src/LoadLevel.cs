/*
 * Logs a message, then loads the scene whose build index is passed to LoadScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour
{
    public void LoadScene(int level){
        Debug.Log("Load the szene oida");
        SceneManager.LoadScene(level);
    }
}
