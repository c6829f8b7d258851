/*
 * Drives the reward gallery. Start reads each character's saved level from PlayerPrefs into
 * ptosgata, shows a button for every character above level 0, and opens the character stored in
 * gatamostrar. MostrarPremios, MostrarIntros and MostrarPremiofinal toggle between two animations
 * when the same button is pressed twice. ngat holds the last character shown and is shared by
 * MostrarPremios and MostrarIntros; both reset prefin to 0. VerificarGata consumes the
 * per-character "NEW" flags that tema.GuargarProgreso sets, opening the second reward view once
 * after a new level.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.UI;

public class premios : MonoBehaviour
{
    //intros
    public GameObject intros;
    public UnityArmatureComponent animintro;
    string[] nombres = new string[] { "NicoleIntro", "ShimaIntro", "AnkhaIntro", "MomoIntro" };

    //premios normales
    public GameObject lospremios;
    public GameObject[] gampremios;
    public bool[] gatas = new bool[4];

    //premios bikini
    public GameObject gambikini;
    public UnityArmatureComponent animbikini;

    //premios final
    public GameObject premiosfinal;
    public UnityArmatureComponent animfinal;

    //botones normales
    public GameObject[] botonnormal;
    public GameObject[] botintro;
    public Image[] imgbot;
    public Sprite[] sprnor;
    public Sprite[] sprvik;

    //boton final
    public GameObject botfinal;

    //variables utiles para animar los premios y botones
    private int ngat;
    /// <summary>
    /// Saved level per character in Nicole, Shima, Ankha, Momo order; 0 means locked, and only
    /// exactly 2 allows the second reward view.
    /// </summary>
    private int[] ptosgata = new int[4];
    private int prefin;
    private int cantidad = 3;
    private int nintro = 2;
    private int tpremio = 1;

    private bool actualizar;
    private bool bikiniintro;

    /// <summary>
    /// Set through MostrarPremioGata and read in Start, so it must be set before this component
    /// starts in order to choose the opened character.
    /// </summary>
    public static int gatamostrar;

    void Start()
    {
        //Revisa los archivos con los datos de las gatas
        int nicole = PlayerPrefs.GetInt("Nicole", 1);
        int shima = PlayerPrefs.GetInt("Shima", 1);
        int ankha = PlayerPrefs.GetInt("Ankha", 1);
        int momo = PlayerPrefs.GetInt("Momo", 0);

        Debug.Log(nicole.ToString() + "," + shima.ToString() + "," + ankha.ToString() + "," + momo.ToString());

        // These first reads default the first three characters to 1, so on an empty save cantidad
        // becomes 4.
        if (nicole > 0 && shima > 0 && ankha > 0)
        {
            cantidad = 4;
        }

        // bikiniintro enables the intro buttons and the second intro animation, and it needs all
        // four characters at exactly 2.
        if (nicole == 2 && shima == 2 && ankha == 2 && momo == 2)
        {
            bikiniintro = true;
        }
        else
        {
            bikiniintro = false;
        }

        //Guarda en un array los nivels de las gatas
        nicole = PlayerPrefs.GetInt("Nicole", 0);
        shima = PlayerPrefs.GetInt("Shima", 0);
        ankha = PlayerPrefs.GetInt("Ankha", 0);
        momo = PlayerPrefs.GetInt("Momo", 0);

        // The values were re-read just above with default 0, so a missing key counts as locked
        // here.
        ptosgata[0] = nicole;
        ptosgata[1] = shima;
        ptosgata[2] = ankha;
        ptosgata[3] = momo;

        for (int a = 0; a < 4; a++)
        {
            gatas[a] = ptosgata[a] > 0;
        }

        // -1 matches no button, so the first MostrarPremios call starts at the normal view.
        ngat = -1;

        MostrarPremios(gatamostrar);
        intros.SetActive(false);
        VerificarGata(gatamostrar);

        for (int b = 0; b < 4; b++)
        {
            botonnormal[b].SetActive(gatas[b]);
        }

        for (int c = 0; c < 4; c++)
        {
            botintro[c].SetActive(bikiniintro);
        }

        // The final-reward button needs all four characters above level 0.
        if (nicole > 0 && shima > 0 && ankha > 0 && momo > 0)
        {
            botfinal.SetActive(true);
        }
        else
        {
            botfinal.SetActive(false);
        }
    }

    public static void MostrarPremioGata(int n)
    {
        gatamostrar = n;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //una función que muestra los premios que se han ganado, para mostrarle
    //al jugador que ya completo todas las dificultades de una gata en especial
    private void VerificarGata(int ngt)
    {
        if (ngt == 0 && PlayerPrefs.GetInt("NicoleNEW",0) == 1)
        {
            // The flag must move to 2 before MostrarPremios is called, because MostrarPremios
            // calls VerificarGata again and the consumed flag ends that loop. Since ngat already
            // equals ngt, this second call flips tpremio to 2 and opens the second view.
            PlayerPrefs.SetInt("NicoleNEW",2);

            if (ptosgata[ngt] == 2)
            {
                MostrarPremios(ngt);
            }
        }

        if (ngt == 1 && PlayerPrefs.GetInt("ShimaNEW", 0) == 1)
        {
            PlayerPrefs.SetInt("ShimaNEW",2);
            if (ptosgata[ngt] == 2)
            {
                MostrarPremios(ngt);
            }
        }

        if (ngt == 2 && PlayerPrefs.GetInt("AnkhaNEW", 0) == 1)
        {
            PlayerPrefs.SetInt("AnkhaNEW",2);
            if (ptosgata[ngt] == 2)
            {
                MostrarPremios(ngt);
            }
        }


        if (ngt == 3 && PlayerPrefs.GetInt("MomoNEW", 0) == 1)
        {
            PlayerPrefs.SetInt("MomoNEW",2);
            if (ptosgata[ngt] == 2)
            {
                MostrarPremios(ngt);
            }
        }
    }

    //Ya están acomodados en orden los botones de wonsan, shima, ankha, momo
    public void MostrarPremios2(int nbot)
    {
        // Resetting ngat makes the chosen character open at the normal view. If nbot is locked,
        // the first unlocked character is shown instead; if none are unlocked, nothing changes.
        ngat = -1;

        if (gatas[nbot])
        {
            MostrarPremios(nbot);
        }
        else
        {
            for (int a = 0; a < 4; a++)
            {
                if (gatas[a])
                {
                    MostrarPremios(a);
                    break;
                }
            }
        }
    }

    public void MostrarPremios(int nbot)
    {
        premiosfinal.SetActive(false);
        intros.SetActive(false);

        // A second press on the same character toggles tpremio. Example: ngat 2, nbot 2 and
        // ptosgata[2] 2 give tpremio 2 and play "A1"; a third press returns to 1.
        if (ngat != nbot)
        {
            ngat = nbot;
            tpremio = 1;
        }
        else
        {
            tpremio = tpremio == 1 ? 2 : 1;
        }

        // Characters not at exactly level 2 stay on the normal view.
        if (ptosgata[nbot] != 2)
        {
            tpremio = 1;
        }

        // All button sprites are reset first. Only in the normal view does the shown character's
        // button then get its sprvik sprite.
        for (int a = 0; a < 4; a++)
        {
            imgbot[a].sprite = sprnor[a];
        }

        if (tpremio==1)
        {
            lospremios.SetActive(true);
            gambikini.SetActive(false);

            // All panels are hidden so that only gampremios[nbot] can be visible; that index must
            // exist.
            for (int a = 0; a < gampremios.Length; a++)
            {
                gampremios[a].SetActive(false);
            }

            gampremios[nbot].SetActive(gatas[nbot]);

            imgbot[nbot].sprite = sprvik[nbot];
        }
        else
        {
            lospremios.SetActive(false);
            gambikini.SetActive(true);
            string nms = "NSAM";
            // A char plus a string concatenates, so index 0 plays "N1", the same names
            // tema.FinBikini uses.
            animbikini.animation.Play(nms[nbot] + "1");
            imgbot[nbot].sprite = sprnor[nbot];
        }

        if (ptosgata[nbot] != 2)
        {
            imgbot[nbot].sprite = sprnor[nbot];
        }

        VerificarGata(nbot);

        // Resetting prefin makes the next MostrarPremiofinal start at animation "1".
        prefin = 0;
    }

    public void MostrarPremiofinal()
    {
        premiosfinal.SetActive(true);
        lospremios.SetActive(false);
        gambikini.SetActive(false);
        intros.SetActive(false);

        // prefin goes from 0 to 1 on the first press, then alternates between 1 and 2; the number
        // itself is the animation name.
        if (prefin == 0)
        {
            prefin = 1;
        }
        else
        {
            prefin = prefin == 1 ? 2 : 1;
        }

        animfinal.animation.Play(prefin+"");

        for (int a = 0; a < 4; a++)
        {
            imgbot[a].sprite = sprnor[a];
        }
    }

    public void MostrarIntros(int nbot)
    {
        premiosfinal.SetActive(false);
        lospremios.SetActive(false);
        gambikini.SetActive(false);
        intros.SetActive(true);

        animintro.gameObject.SetActive(false);

        // ngat is shared with MostrarPremios, so opening the intro of the character whose rewards
        // are shown toggles nintro instead of starting at 1. Without bikiniintro only the first
        // intro plays. Example: nbot 1 with nintro 2 plays "ShimaIntro2".
        if (ngat != nbot)
        {
            ngat = nbot;
            nintro = 1;
        }
        else
        {
            nintro = nintro == 1 ? 2 : 1;
        }

        if (!bikiniintro)
        {
            nintro = 1;
        }

        animintro.gameObject.SetActive(true);

        animintro.animation.Play(nombres[nbot] + nintro);

        prefin = 0;
    }
}
