/*
 * On Start, shows each of four prize buttons, found by object name, only when its medal value in
 * PlayerPrefs is above 0 and the active scene is not that character's prize scene; otherwise it
 * hides the button. Objects missing from the scene are skipped.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class botonespremio : MonoBehaviour
{
    void Start()
    {
        ValidarBotonesPremios();
    }

    private void ValidarBotonesPremios()
    {
        int Medalla1 = PlayerPrefs.GetInt("Nicole", 0);
        int Medalla2 = PlayerPrefs.GetInt("Shima", 0);
        int Medalla3 = PlayerPrefs.GetInt("Ankha", 0);
        int Medalla4 = PlayerPrefs.GetInt("Momo", 0);

        GameObject PremioNicole1 = GameObject.Find("Nicole1");
        GameObject PremioShima1 = GameObject.Find("Shima1");
        GameObject PremioAnkha1 = GameObject.Find("Ankha1");
        GameObject PremioMomo1 = GameObject.Find("Momo1");
        
        Scene currentScene = SceneManager.GetActiveScene();

        // Example: in the first character's prize scene with medal 1, the button's flag is false
        // and it is hidden, because a page does not link to itself.
        bool ActivarNicole = currentScene.name != "PremiosNicole" && PremioNicole1 != null && Medalla1 > 0;
        bool ActivarShima = currentScene.name != "PremiosShima" && PremioShima1 != null && Medalla2 > 0;
        bool ActivarAnkha = currentScene.name != "PremiosAnkha" && PremioAnkha1 != null && Medalla3 > 0;
        bool ActivarMomo = currentScene.name != "PremiosMomo" && PremioMomo1 != null && Medalla4 > 0;

        // GameObject.Find gives null when no active object has that name, so each SetActive is
        // guarded.
        if (PremioNicole1 != null)
            PremioNicole1.SetActive(ActivarNicole);
        if (PremioShima1 != null)
            PremioShima1.SetActive(ActivarShima);
        if (PremioAnkha1 != null)
            PremioAnkha1.SetActive(ActivarAnkha);
        if (PremioMomo1 != null)
            PremioMomo1.SetActive(ActivarMomo);
    }

}
