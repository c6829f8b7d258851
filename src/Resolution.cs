using UnityEngine;

/// <summary>
/// Runs every frame: it requests 1280x720 and then turns full-screen mode off again.
/// </summary>
public class Resolution : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Screen.SetResolution(1280, 720,true);
        Screen.fullScreen = false;
    }
}
