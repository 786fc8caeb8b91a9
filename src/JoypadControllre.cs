/*
 * Holds a public charName string set from outside; its Start and Update hooks do nothing.
 */
using UnityEngine;

public class JoypadControllre : MonoBehaviour
{
    public string charName;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
