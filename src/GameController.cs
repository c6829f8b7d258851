/*
 * Runs the board's play loop: Awake registers the instance in the static gameController, decides
 * how many tiles to pre-block from the stored difficulty or the pool-challenge check, and blocks
 * that many random free tiles. After a one-second start delay, each click on a free tile blocks it
 * and asks Entity to search a way; while Entity reports a way point, Update moves it instead. The
 * static methods read and write PlayerPrefs progress keys and set tema.dificultad, an index into
 * gradodificultad that Dificultad maps to a tile count.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct salvas
{
    public GameObject gam;
    public float tiempo;

    /// <summary>
    /// Sets tiempo to 2 for any object passed; a default-constructed salvas has tiempo 0 instead.
    /// </summary>
    public salvas(GameObject g)
    {
        gam = g;
        tiempo = 2f;
    }
}

public class GameController : MonoBehaviour
{
    public Color m_NewColor;
    public static GameController gameController;
    [Header("Ground Detection via Raycasting")]
    public LayerMask groundDetection = 0;
    public Sprite sprite2;
    [Header("Random Ground blocked")]
    public int number = 0;
    public Text lifeDisplay;
    public bool canStart;
    /// <summary>
    /// Labels indexed by tema.dificultad; its Length of 4 is the wrap point in AumentarDificultad.
    /// </summary>
    public static string[] gradodificultad = {"FACIL","NORMAL","MEDIO","DIFICIL"};

    public GameObject ventanita;

    public GameObject objetoreto;     

    /// <summary>
    /// Returns false only when the stored counter of the current tema.T is above 1; a counter of 0
    /// or 1, or any other theme, gives true.
    /// </summary>
    public bool RetoPool()
    {
        int nicole = PlayerPrefs.GetInt("Nicole", 0);
        int shima = PlayerPrefs.GetInt("Shima", 0);
        int ankha = PlayerPrefs.GetInt("Ankha", 0);
        int momo = PlayerPrefs.GetInt("Momo", 0);
        if (tema.T == Tema.Nicole)
        {
            if (nicole > 1)
                return false;
        }
        else if (tema.T == Tema.Shima)
        {
            if (shima > 1)
                return false;
        }
        else if (tema.T == Tema.Anka)
        {
            if (ankha > 1)
                return false;
        }
        else if (tema.T == Tema.Momo)
        {
            if (momo > 1)
                return false;
        }
        return true;
    }

    void Awake()
    {
        gameController = this;
        canStart = false;
        // Clicks are ignored until ActivateStart sets canStart one second later.
        Invoke("ActivateStart", 1.0f);
        if (tema.T2 == Tema.pool)
        {
            // With the challenge available, no tiles are pre-blocked, Lteme is hidden and
            // objetoreto shown; GameObject.Find returns only active objects, so Lteme has to be
            // active here.
            if (RetoPool())
            {
                number = 0;
                GameObject.Find("Lteme").SetActive(false);
                if(objetoreto)
                objetoreto.SetActive(true);
            }
            else
            {
                Dificultad();
            }
        }
        else
        {
            Dificultad();
        }

        // Pre-blocks number distinct random tiles.
        for (int e = 0; e < number; e++)
        {
            // Relies on Entity.entity and its allGrounds list being set before this Awake runs.
            int randomNumber = Random.Range(0, Entity.entity.allGrounds.Count);
            int contador = 0;
            // Retries up to about ten times to land on a free tile named "ground"; after that the
            // last pick is used even if its name differs.
            do
            {
                randomNumber = Random.Range(0, Entity.entity.allGrounds.Count);
                // contador++ compares before incrementing, so the break fires on the eleventh
                // pick.
                if (contador++ == 10)
                {
                    Debug.Log("Rompe Ciclo");
                    break;
                }
            } while (Entity.entity.allGrounds[randomNumber].name != "ground" || Entity.entity.allGrounds[randomNumber].blocked);

            // Past that, rerolls while the tile is blocked, holds the entity or is touched.
            while (Entity.entity.allGrounds[randomNumber].blocked || Entity.entity.allGrounds[randomNumber].inEntity || Entity.entity.allGrounds[randomNumber].touched == true)
            {
                randomNumber = Random.Range(0, Entity.entity.allGrounds.Count);
            }
            
            // Marking the tile blocked keeps later iterations off it; its GameObject goes to
            // tema.t.GroundTocado, as a click does in Update.
            Entity.entity.allGrounds[randomNumber].blocked = true;            
            tema.t.GroundTocado(Entity.entity.allGrounds[randomNumber].gameObject);
        }
    }

    void Update()
    {
        lifeDisplay.text = number.ToString();

        // A click counts only while the window object is inactive, no way point is pending, the
        // game is not over and the start delay has passed.
        if (ventanita.active == false && Input.GetButtonDown("Fire1") && !Entity.entity.wayAvailablePoint && !Entity.entity.gameOver && canStart)
        {
            // The ray is cast up to 100 units against groundDetection only; the hit collider is
            // expected to carry a Ground component.
            RaycastHit2D hit = Physics2D.GetRayIntersection(Camera.main.ScreenPointToRay(Input.mousePosition), 100, groundDetection);
            if (hit.collider && !hit.collider.GetComponent<Ground>().blocked && !hit.collider.GetComponent<Ground>().inEntity)
            {
                hit.collider.GetComponent<Ground>().blocked = true;
                tema.t.GroundTocado(hit.collider.gameObject);
                // The tile is blocked before SearchWay so the search sees it as a wall.
                Entity.entity.SearchWay();
            }
        }
        else if (Entity.entity.wayAvailablePoint)
        {
            // Runs every frame while a way point is available, which also keeps clicks out until
            // it clears.
            Entity.entity.MovingEntity();
        }
    }

    void ActivateStart()
    {
        canStart = true;
    }

    void Dificultad()
    {
        // Integer Random.Range excludes the maximum: 0 gives 11 to 13 tiles, 1 gives 7 to 9, 2
        // gives 4 to 5, 3 gives 1 to 3; any other value leaves number unchanged.
        if (tema.dificultad == 0)
            number = Random.Range(11, 14);
        if (tema.dificultad == 1)
            number = Random.Range(7, 10);
        if (tema.dificultad == 2)
            number = Random.Range(4, 6);
        if (tema.dificultad == 3)
            number = Random.Range(1, 4);
    }

    public static void ActualizarDificultad(int Ngata)
    {
        int n = PlayerPrefs.GetInt("Normal", 0);
        int m = PlayerPrefs.GetInt("Mediano", 0);
        int d = PlayerPrefs.GetInt("Dificil", 0);

        // Fills the first empty slot of Normal, Mediano, Dificil with Ngata + 1, so a stored 0
        // always means empty, even for Ngata 0. Example: all at 0, ActualizarDificultad(2) stores
        // Normal = 3 and the next call goes to Mediano. Dificil is written only for Ngata 3, as 4.
        // Logs show the values read before the write.
        if (n == 0)
        {
            PlayerPrefs.SetInt("Normal", Ngata + 1);
            Debug.Log("Dificultad normal gata " + (Ngata)+" ---"+n+" ---"+m+" ---"+d);
        }
        else
        {
            if (m == 0)
            {
                PlayerPrefs.SetInt("Mediano", Ngata+1);
                Debug.Log("Dificultad Mediano gata " + Ngata + " ---" + n + " ---" + m + " ---" + d);
            }
            else
            {
                if (d == 0 && Ngata==3)
                {
                    PlayerPrefs.SetInt("Dificil", Ngata+1);
                    Debug.Log("Dificultad Dificil gata " + Ngata + " ---" + n + " ---" + m + " ---" + d);
                }

            }
        }
    }

    public static void LogDatos()
    {
        int n = PlayerPrefs.GetInt("Normal", 0);
        int m = PlayerPrefs.GetInt("Mediano", 0);
        int d = PlayerPrefs.GetInt("Dificil", 0);
        Debug.Log("Dificultad ---" + n + " ---" + m + " ---" + d);
    }

    //para aumentar la dificultad
    public static void AumentarDificultad()
    {
        // Each flag is 1 when its key is above 0.
        int nicole = PlayerPrefs.GetInt("Nicole", 0) > 0 ? 1 : 0;
        int shima = PlayerPrefs.GetInt("Shima", 0) > 0 ? 1 : 0;
        int ankha = PlayerPrefs.GetInt("Ankha", 0) > 0 ? 1 : 0;
        int momo = PlayerPrefs.GetInt("Momo", 0) > 0 ? 1 : 0;       

        // Only when the current theme is unlocked does dificultad step up, wrapping from 3 past 4
        // back to 0; otherwise it stays.
        if (tema.T == Tema.Nicole &&  nicole==1)
        {
            if ((tema.dificultad += 1) == gradodificultad.Length)
            {
                tema.dificultad = 0;
            }
        }
        else if (tema.T == Tema.Shima&& shima == 1)
        {
            if ((tema.dificultad += 1) == gradodificultad.Length)
            {
                tema.dificultad = 0;
            }
        }
        else if (tema.T == Tema.Anka&& ankha == 1)
        {
            if ((tema.dificultad += 1) == gradodificultad.Length)
            {
                tema.dificultad = 0;
            }
        }
        else if (tema.T == Tema.Momo&& momo == 1)
        {
            if ((tema.dificultad += 1) == gradodificultad.Length)
            {
                tema.dificultad = 0;
            }
        }
        // The lookup needs dificultad to be 0 to 3.
        Debug.Log("Aumento Dificultad a " + gradodificultad[tema.dificultad]);

    }

    public static void IniciarDificultad()
    {
        int nicole = PlayerPrefs.GetInt("Nicole", 0) > 0 ? 1 : 0;
        int shima = PlayerPrefs.GetInt("Shima", 0) > 0 ? 1 : 0;
        int ankha = PlayerPrefs.GetInt("Ankha", 0) > 0 ? 1 : 0;
        int momo = PlayerPrefs.GetInt("Momo", 0) > 0 ? 1 : 0;

        // Starts at the count of unlocked Nicole, Shima and Ankha keys, 0 to 3, with Momo not
        // counted, then resets to 0 if the current theme itself is unlocked. Example: Nicole and
        // Shima unlocked, playing Ankha gives 2, MEDIO; playing Nicole gives 0.
        tema.dificultad = nicole + shima + ankha ;

        if (tema.T == Tema.Nicole && nicole == 1)
        {
            tema.dificultad = 0;
        }
        else if (tema.T == Tema.Shima && shima == 1)
        {
            tema.dificultad = 0;
        }
        else if (tema.T == Tema.Anka && ankha == 1)
        {
            tema.dificultad = 0;
        }
        else if (tema.T == Tema.Momo && momo == 1)
        {
            tema.dificultad = 0;
        }
       Debug.Log("Iniciar Dificultad con " + gradodificultad[tema.dificultad]);
    }
}
