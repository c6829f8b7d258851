using UnityEngine;

public class SetHalfResolution : MonoBehaviour
{
    [SerializeField]
    float factor = .5f;

    int screeWidth;
    int screenHeingth;
   
    // Use this for initialization
    void Start()
    {
        // Scales the current monitor resolution by factor, rounding up. For example, 1920x1080 at
        // 0.5 gives 960x540.
        Screen.SetResolution(Mathf.CeilToInt(Screen.currentResolution.width * factor), Mathf.CeilToInt(Screen.currentResolution.height * factor), true);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
