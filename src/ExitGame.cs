/*
 * Quits the application when a button calls exitOnClick.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour
{
    public void exitOnClick()
    {
        Application.Quit();
    }
}
