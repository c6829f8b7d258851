/*
 * On scene start, reads four medal values from PlayerPrefs and uses them to set how many pooled
 * objects the random pick may reach and which hover animation names the star objects use. It then
 * activates exactly one pooled object at random. It also shows each title object whose "NEW2" flag
 * is 1 and moves that flag to 2, so the title shows on one load only. NewRandomObject repeats the
 * pick with the count worked out in Start, so Start must run first.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement; //new System Loadmanager

public class Aleatore : MonoBehaviour
{

    /// <summary>
    /// Candidates for display; after Start or NewRandomObject exactly one of them is active.
    /// </summary>
    public GameObject[] objectPool;
    /// <summary>
    /// Indices 0 to 3 follow the second, third, first and fourth medal keys, an order unlike
    /// titulos; when non-empty it needs at least four entries.
    /// </summary>
    public StarAnimation1[] anim;
    int currentIndex = 0;
    public bool Recargar;
    /// <summary>
    /// Exclusive upper bound for the random pool index.
    /// </summary>
    int cantidad;
    public GameObject[] titulos;

    public void Start()
    {
        int Medalla1 = PlayerPrefs.GetInt("Nicole", 0);
        int Medalla2 = PlayerPrefs.GetInt("Shima", 0);
        int Medalla3 = PlayerPrefs.GetInt("Ankha", 0);
        int Medalla4 = PlayerPrefs.GetInt("Momo", 0);


        // Integer Random.Range leaves out its upper bound, so the last pool entry stays out of
        // reach until the first three medals are all above 0. Example: 4 objects give cantidad 3
        // and indices 0 to 2; with those medals it becomes 4 and index 3 can appear.
        cantidad = objectPool.Length -1;

        if (Medalla1 > 0 && Medalla2 > 0 && Medalla3 > 0)
        {
            cantidad++;
        }

        if (anim.Length != 0)
        {

            // A medal value of exactly 2 swaps in the "Intro2" hover animation; 0 or 1 keeps the
            // assigned one.
            if (Medalla2 == 2)
            {
                anim[0].OnMouse = "ShimaIntro2";
            }
            if (Medalla3 == 2)
            {
                anim[1].OnMouse = "AnkhaIntro2";
            }
            if (Medalla1 == 2)
            {
                anim[2].OnMouse = "NicoleIntro2";
            }
            if (Medalla4 == 2)
            {
                anim[3].OnMouse = "MomoIntro2";
            }




        }


        // Everything is hidden first so that only the chosen object ends up visible.
        for (int i = 0; i < objectPool.Length; i++)
        {
            objectPool[i].SetActive(false);
        }

        
        currentIndex = UnityEngine.Random.Range(0, cantidad);
        objectPool[currentIndex].SetActive(true);


        // Titles follow the first to fourth medal keys in order, at indices 0 to 3.
        if (titulos != null)
        {
            if (titulos.Length != 0)
            {


                // Value 1 shows the title and stores 2 so later loads skip it; 0 or 2 leave it
                // hidden.
                if (PlayerPrefs.GetInt("NicoleNEW2", 0) == 1)
                {
                    PlayerPrefs.SetInt("NicoleNEW2", 2);
                    titulos[0].SetActive(true);
                }

                if (PlayerPrefs.GetInt("ShimaNEW2", 0) == 1)
                {
                    PlayerPrefs.SetInt("ShimaNEW2", 2);
                    titulos[1].SetActive(true);
                }

                if (PlayerPrefs.GetInt("AnkhaNEW2", 0) == 1)
                {
                    PlayerPrefs.SetInt("AnkhaNEW2", 2);
                    titulos[2].SetActive(true);
                }

                if (PlayerPrefs.GetInt("MomoNEW2", 0) == 1)
                {
                    PlayerPrefs.SetInt("MomoNEW2", 2);
                    titulos[3].SetActive(true);
                }




            }
        }
    }

    //Prueba reinicio
    private void Update()
    {
        // Nothing here clears Recargar, so while it stays true the active scene is loaded again on
        // every frame.
        if (Recargar == true)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name); //new System Loadmanager
        }
        
    }

    public void NewRandomObject()
    {

        


        for (int i = 0; i < objectPool.Length; i++)
        {
            objectPool[i].SetActive(false);
        }

        currentIndex = UnityEngine.Random.Range(0, cantidad);

        objectPool[currentIndex].SetActive(true);

    }
}
