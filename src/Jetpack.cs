/*
 * Sets its private jetpackLoaded flag to true when the object awakes; Update does nothing.
 */
using UnityEngine;

public class Jetpack : MonoBehaviour
{
    bool jetpackLoaded;

    void Awake()
    {
        jetpackLoaded = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
