using UnityEngine;
using UnityEngine.SceneManagement;

public class act : MonoBehaviour
{
    public GameObject uno;
    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Loads the MainMenu scene by name, so that scene must be in the build settings.
    /// </summary>
    public void Activarputa()
    {
        SceneManager.LoadScene("MainMenu");
    }

  
}
