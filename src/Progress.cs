/*
 * Keeps a static reference to the running instance, set in Start, and logs a message when no
 * GameObject named "MainMenu Script" exists in the scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Progress : MonoBehaviour
{
    public static Progress progress;
    
    public bool[] entitiesCaptured;
    public bool[] entitiesCapturedSpoted;
    // Start is called before the first frame update
    void Start()
    {
        
        progress = this;

        if (!GameObject.Find("MainMenu Script"))
        {
            Debug.Log("MainMenu Script not founded!");
        }
        
    }
}
