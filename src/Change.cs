using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene navigation for menu buttons. Each method loads one fixed scene by name.
/// </summary>
public class Change : MonoBehaviour
{
    /// <summary>
    /// Awake runs before any Start, so the scene check happens before other scripts initialise.
    /// </summary>
    void Awake()
    {
        MainMenu.VerificarEscena();
    }
    void Start()
    {

    }
    
    public void scenacambia()
    {
        SceneManager.LoadScene("MainMenu"); //new System Loadmanager
    }

    public void scenacambia1()
    {
        SceneManager.LoadScene("PremiosNicole"); //new System Loadmanager
    }

    
    public void scenacambia2()
    {
        SceneManager.LoadScene("PremiosShima"); //new System Loadmanager
    }

    public void scenacambia3()
    {
        SceneManager.LoadScene("PremiosAnkha"); //new System Loadmanager
    }

    public void scenacambia4()
    {
        SceneManager.LoadScene("PremiosMomo"); //new System Loadmanager
    }

    public void scenacambia5()
    {
        SceneManager.LoadScene("Creditos"); //new System Loadmanager
    }

    /// <summary>
    /// Has no effect in the editor, only in a built player.
    /// </summary>
    public void cerrar()
    {
        Application.Quit();

    }
}
