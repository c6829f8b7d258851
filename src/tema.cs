/*
 * Applies the chosen character (static T) and theme (static T2, copied into tm) to a game scene.
 * Awake sets up the character's animations on the shared Entity, and Cambio swaps the background,
 * button sprites, ground look and character armature for the theme. Cambiar, Cambiar2 and
 * CambiarPool are the entry points for theme buttons. The static GuargarProgreso methods write
 * per-character levels and NEW flags to PlayerPrefs, which premios and premio4 read, and then call
 * GameController.ActualizarDificultad. FinBikini picks the pool ending and schedules its
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using UnityEngine.UI;

public class tema : MonoBehaviour
{
    //Yo
    public UnityArmatureComponent anim;
    public GameObject gmnormal;
    public GameObject gmbikini;

    //animaciones de los personajes
    private string[] nombre = new string[] { "Nicole", "Shima", "Ankha", "Momo" };//puse esto porque no logre cambiar los numeros a nombres en el unity
    /// <summary>
    /// Ending animation name chosen by FinBikini and played by ElBikini.
    /// </summary>
    private string nombikini = "";

    public StarAnimation animfin;
    public StarAnimation animfin2;
    public StarAnimation animGameover;
    public StarAnimation animGameover2;


    /////////////
    //variables//
    /////////////
    public static tema t;
    /// <summary>
    /// T is the selected character and T2 the selected theme. They are static, so they outlive this
    /// instance and the static save methods can read them.
    /// </summary>
    public static Tema T;
    public static Tema T2;
    public static int dificultad;

    /// <summary>
    /// Per-instance theme that Cambio copies back into T2 and uses as its array index.
    /// </summary>
    public Tema tm;
    public Entity ent;

    //fondo
    [Header("Background")]
    public Sprite[] fondo;
    public SpriteRenderer sprBG;

    //back al menu
    [Header("Button Back")]
    public Sprite[] backmenu;
    public Image imgbkmn;
    public Image imgbkmn2;

    //reiniciar
    [Header("Button Reset")]
    public Sprite[] resetmenu;
    public Image imgrst;

    //color del ground...
    [Header("Colors Ground")]
    public Color[] colores;
    public Sprite[] sprground;

    //flecha al lado del ground
    [Header("List Themes")]
    public Sprite[] sprbttema;
    public Image imglisttema;

    //finales como las nuevas gatas
    [Header("Endings")]
    public GameObject endnormal;
    public GameObject endbikini;

    public bool actualizate;
    /// <summary>
    /// Set in Awake so the static save methods can reach objetopiscina; they check it for null
    /// first.
    /// </summary>
    public static tema tem;
    public GameObject objetopiscina;

    //recibe el fondo del tema y gata
    void Awake()
    {
        // Awake runs before the StarAnimation components' Start, so the OnMouse names set here are
        // the ones they play. Example: T Shima gives "ShimaIntro", "S1" and characterNumber 1.
        tem = this;
        if (T == Tema.Nicole)
        {
            animGameover.OnMouse = animGameover2.OnMouse = "NicoleIntro";
            animfin.OnMouse = animfin2.OnMouse = "N1";

            ent.characterNumber = 0;
        }

        if (T == Tema.Shima)
        {
            animGameover.OnMouse = animGameover2.OnMouse = "ShimaIntro";
            animfin.OnMouse = animfin2.OnMouse = "S1";

            ent.characterNumber = 1;
        }

        if (T == Tema.Anka)
        {
            animGameover.OnMouse = animGameover2.OnMouse = "AnkhaIntro";
            animfin.OnMouse = animfin2.OnMouse = "A1";

            ent.characterNumber = 2;
        }

        if (T == Tema.Momo)
        {
            animGameover.OnMouse = animGameover2.OnMouse = "MomoIntro";
            animfin.OnMouse = animfin2.OnMouse = "M1";

            ent.characterNumber = 3;
        }

        // In the pool theme, the second game-over animation object is placed in the Entity's
        // activarUno slot 0.
        if (T2 == Tema.pool)
        {
            ent.activarUno[0] = animGameover2.gameObject;
        }

        // characterNumber must be 0 to 3 to index nombre. When T is clasico or pool, it keeps
        // whatever value the Entity already had.
        ent.characterName = nombre[ent.characterNumber];

        // tm takes the saved theme before Cambio, because Cambio writes tm back into T2 and
        // indexes everything by it.
        tm = T2;

        t = this;

        // In DragonBones, a play count of 0 loops the animation.
        anim.animation.Play(ent.characterName + "Stading", 0);

        Cambio();

        gmnormal.GetComponent<UnityArmatureComponent>().animation.Play(nombre[ent.characterNumber]+ "Stading", 0);
        // The Entity scale is set to 0.47 after Cambio, whatever the theme.
        ent.scale = Vector3.one*0.47f;
    }

    /// <summary>
    /// Waits two seconds, then re-applies the current theme through Cambio.
    /// </summary>
    IEnumerator ActualizarPool()
    {
        yield return new WaitForSeconds(2f);
        Cambio();
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Cambio plays the standing animation once and raises this flag. On the next frame, the
        // standing animation restarts looping on both the normal armature and anim.
        if (actualizate)
        {
            actualizate = false;
            gmnormal.GetComponent<UnityArmatureComponent>().animation.Play(nombre[ent.characterNumber] + "Stading", 0);
            anim.animation.Play(ent.characterName + "Stading", 0);
           
        }
    }

    //cambio al tocar el boton
    public void Cambio()
    {
        // T2 follows tm here, so the static theme matches the last theme applied.
        T2 = tm;

        // Every sprite and colour array here is indexed by (int)tm, so each needs entries for all
        // six Tema values, 0 to 5.
        sprBG.sprite = fondo[(int)tm];

        imgbkmn.sprite = backmenu[(int)tm];
        imgbkmn2.sprite = backmenu[(int)tm];

        imgrst.sprite = resetmenu[(int)tm];

        imglisttema.sprite = sprbttema[(int)tm];

        Vector3 escala = Vector3.one;

        string tipo = "ficha";

        // Pool shows the bikini armature and shrinks grounds to 0.47 in x and y; other themes keep
        // x at 1 and set y to 0.9. anim and the Entity's armature are rebound to the visible
        // armature, so later Play calls, including ElBikini, target it.
        if (tm == Tema.pool)
        {
            tipo = "salvavidas1";
            escala.x = 0.47f;
            escala.y = 0.47f;

            gmnormal.SetActive(false);
            gmbikini.SetActive(true);
            anim = ent.armature = gmbikini.GetComponent<UnityArmatureComponent>();
            // Starting from the base name avoids stacking "Bikini" on repeated pool switches.
            ent.characterName = nombre[ent.characterNumber]+"Bikini";
        }
        else
        {
            gmnormal.SetActive(true);
            gmbikini.SetActive(false);
            anim = ent.armature = gmnormal.GetComponent<UnityArmatureComponent>();
            ent.characterName = nombre[ent.characterNumber];
            escala.y = 0.9f;
        }

        // Classic only overrides the ground animation name; the armature choice above still
        // applies.
        if (tm == Tema.clasico)
        {
            tipo = "clasico";
        }

        for (int a = 0; a < ent.allGrounds.Count; a++)
        {
            ent.allGrounds[a].gameObject.GetComponent<SpriteRenderer>().color = colores[(int)tm];
            ent.allGrounds[a].gameObject.GetComponent<SpriteRenderer>().sprite = sprground[(int)tm];
            // Blocked grounds get their pressed look through GroundTocado, and the rest play the
            // theme's state. Both then take the scale computed in this method.
            if (ent.allGrounds[a].gameObject.GetComponent<Ground>().blocked)
            {
                GroundTocado(ent.allGrounds[a].gameObject);
            }
            else
            {
                ent.allGrounds[a].GetComponent<Animator>().Play(tipo);
            }

            
            ent.allGrounds[a].transform.localScale = escala;            
        }

        // Played once here; Update replays it looping on the next frame through actualizate.
        anim.animation.Play(ent.characterName + "Stading", 1);
        actualizate = true;

        // Invoke with delay 0 schedules the Entity's Actualizar by name instead of calling it
        // inline.
        ent.Invoke("Actualizar",0);
    }

    public void Cambiar(int n)
    {
        // n must be a valid Tema value, 0 to 5, since Cambio indexes its arrays with it.
        tm = (Tema)n;
        Cambio();
    }

    public void Cambiar2(int n)
    {
        // Stores the theme without touching any visuals; the next Cambio, or Awake in a later
        // instance, applies it.
        T2 = tm = (Tema)n;
    }

    public void CambiarPool(int n)
    {
        // Cambio copies tm into T2, so after this call T2 ends up as (Tema)n, which is pool only
        // when n is 5.
        T2 = Tema.pool;
        tm = (Tema)n;
        Cambio();
    }

    //esta funcion cambia la petición de cual ground debe presentar al tocarlo y no hay corrutina de por medio
    public void GroundTocado(GameObject gr)
    {
        Vector3 escala = Vector3.one;

        string tipo = "ficha";

        // Values 0 to 3 are the character themes and use "ficha2"; clasico and pool override the
        // name below.
        if (tm < Tema.clasico)
        {
            tipo = "ficha2";
        }

        if (tm == Tema.clasico)
        {
            tipo = "clasico";
            // colores needs a seventh entry, index 6, for pressed classic grounds.
            gr.GetComponent<SpriteRenderer>().color = colores[6];
        }

        if (tm == Tema.pool)
        {
            tipo = "salvavidas2";
            escala.x = 0.47f;
            escala.y = 0.47f;
        }
        else
        {
            escala.y = 0.9f;
        }

        gr.GetComponent<Animator>().Play(tipo);
    }

    //Guardan el progreso en los documentos, consultables independientemente del
    //mundo en el que esté
    public static void GuargarProgreso()
    {
        // "ultimo" records 1 to 4 for the character just played, but only while its level is still
        // 0. These checks run before the level is raised below.
        if (PlayerPrefs.GetInt("Nicole", 0) == 0 && T == Tema.Nicole)
        {
            PlayerPrefs.SetInt("ultimo", 1);
        }
        if (PlayerPrefs.GetInt("Shima", 0) == 0 && T == Tema.Shima)
        {
            PlayerPrefs.SetInt("ultimo", 2);
        }
        if (PlayerPrefs.GetInt("Ankha", 0) == 0 && T == Tema.Anka)
        {
            PlayerPrefs.SetInt("ultimo", 3);
        }
        if (PlayerPrefs.GetInt("Momo", 0) == 0 && T == Tema.Momo)
        {
            PlayerPrefs.SetInt("ultimo", 4);
        }

        // In the pool theme, a character at exactly level 1 goes to 2. Its NEW flag is set to 1
        // for premios.VerificarGata, NEW2 is set once, and the scene's objetopiscina is shown. A
        // character at level 0 does not advance here. Example: T Anka with Ankha 1 gives Ankha 2
        // and AnkhaNEW 1.
        if (T2 == Tema.pool)
        {
            if (PlayerPrefs.GetInt("Nicole", 0) == 1 && T == Tema.Nicole)
            {
                PlayerPrefs.SetInt("Nicole", 2);

                PlayerPrefs.SetInt("NicoleNEW", 1);

                if (PlayerPrefs.GetInt("NicoleNEW2", 0) == 0)
                {
                    PlayerPrefs.SetInt("NicoleNEW2", 1);
                }

                if (tem != null)
                {
                    if (tem.objetopiscina != null)
                    {
                        tem.objetopiscina.SetActive(true);
                    }
                }
            }
            if (PlayerPrefs.GetInt("Shima", 0) == 1 && T == Tema.Shima)
            {
                PlayerPrefs.SetInt("Shima", 2);

                PlayerPrefs.SetInt("ShimaNEW", 1);

                if (PlayerPrefs.GetInt("ShimaNEW2", 0) == 0)
                {
                    PlayerPrefs.SetInt("ShimaNEW2", 1);
                }

                if (tem != null)
                {
                    if (tem.objetopiscina != null)
                    {
                        tem.objetopiscina.SetActive(true);
                    }
                }
            }
            if (PlayerPrefs.GetInt("Ankha", 0) == 1 && T == Tema.Anka)
            {
                PlayerPrefs.SetInt("Ankha", 2);

                PlayerPrefs.SetInt("AnkhaNEW", 1);

                if (PlayerPrefs.GetInt("AnkhaNEW2", 0) == 0)
                {
                    PlayerPrefs.SetInt("AnkhaNEW2", 1);
                }

                if (tem != null)
                {
                    if (tem.objetopiscina != null)
                    {
                        tem.objetopiscina.SetActive(true);
                    }
                }
            }
            if (PlayerPrefs.GetInt("Momo", 0) == 1 && T == Tema.Momo)
            {
                PlayerPrefs.SetInt("Momo", 2);

                PlayerPrefs.SetInt("MomoNEW", 1);

                if (PlayerPrefs.GetInt("MomoNEW2", 0) == 0)
                {
                    PlayerPrefs.SetInt("MomoNEW2", 1);
                }

                if (tem != null)
                {
                    if (tem.objetopiscina != null)
                    {
                        tem.objetopiscina.SetActive(true);
                    }
                }
            }

            Debug.Log("piscina");
        }
        else
        {
            // Other themes only raise a character from 0 to 1. Momo's first unlock also sets
            // premio4gatas to 1 for premio4 to show.
            if (PlayerPrefs.GetInt("Nicole", 0) == 0 && T == Tema.Nicole)
            {
                PlayerPrefs.SetInt("Nicole", 1);
                PlayerPrefs.SetInt("NicoleNEW", 1);
            }
            if (PlayerPrefs.GetInt("Shima", 0) == 0 && T == Tema.Shima)
            {
                PlayerPrefs.SetInt("Shima", 1);
                PlayerPrefs.SetInt("ShimaNEW", 1);
            }
            if (PlayerPrefs.GetInt("Ankha", 0) == 0 && T == Tema.Anka)
            {
                PlayerPrefs.SetInt("Ankha", 1);
                PlayerPrefs.SetInt("AnkhaNEW", 1);
            }
            if (PlayerPrefs.GetInt("Momo", 0) == 0 && T == Tema.Momo)
            {
                PlayerPrefs.SetInt("Momo", 1);
                PlayerPrefs.SetInt("MomoNEW", 1);
                PlayerPrefs.SetInt("premio4gatas", 1);
            }
        }

        // Runs after both branches, whatever the theme.
        GameController.ActualizarDificultad((int)T);
        Debug.Log("Progreso Guardado");
    }

    /// <summary>
    /// In pool, any level above 0 becomes 3; then a level still at 0 becomes 1 in every theme. No
    /// NEW flags are set. Example: Momo at 0 in pool fails the first check and ends at 1.
    /// </summary>
    public static void GuargarProgreso3()
    {
        if (PlayerPrefs.GetInt("Nicole", 0) == 0 && T == Tema.Nicole)
        {
            PlayerPrefs.SetInt("ultimo", 1);
        }
        if (PlayerPrefs.GetInt("Shima", 0) == 0 && T == Tema.Shima)
        {
            PlayerPrefs.SetInt("ultimo", 2);
        }
        if (PlayerPrefs.GetInt("Ankha", 0) == 0 && T == Tema.Anka)
        {
            PlayerPrefs.SetInt("ultimo", 3);
        }
        if (PlayerPrefs.GetInt("Momo", 0) == 0 && T == Tema.Momo)
        {
            PlayerPrefs.SetInt("ultimo", 4);
        }
        if (T2 == Tema.pool)
        {
            if (PlayerPrefs.GetInt("Nicole", 0) > 0 && T == Tema.Nicole)
            {
                PlayerPrefs.SetInt("Nicole", 3);
            }
            if (PlayerPrefs.GetInt("Shima", 0) > 0 && T == Tema.Shima)
            {
                PlayerPrefs.SetInt("Shima", 3);
            }
            if (PlayerPrefs.GetInt("Ankha", 0) > 0 && T == Tema.Anka)
            {
                PlayerPrefs.SetInt("Ankha", 3);
            }
            if (PlayerPrefs.GetInt("Momo", 0) > 0 && T == Tema.Momo)
            {
                PlayerPrefs.SetInt("Momo", 3);
            }
        }
        if (PlayerPrefs.GetInt("Nicole", 0) == 0 && T == Tema.Nicole)
        {
            PlayerPrefs.SetInt("Nicole", 1);
        }
        if (PlayerPrefs.GetInt("Shima", 0) == 0 && T == Tema.Shima)
        {
            PlayerPrefs.SetInt("Shima", 1);
        }
        if (PlayerPrefs.GetInt("Ankha", 0) == 0 && T == Tema.Anka)
        {
            PlayerPrefs.SetInt("Ankha", 1);
        }
        if (PlayerPrefs.GetInt("Momo", 0) == 0 && T == Tema.Momo)
        {
            PlayerPrefs.SetInt("Momo", 1);
        }
        Debug.Log("GuargarProgreso");
        GameController.ActualizarDificultad((int)T);
    }

    public void FinBikini()
    {
        // Only the pool theme switches to the bikini ending; otherwise nothing changes.
        if (T2 == Tema.pool)
        {
            endnormal.SetActive(false);
            endbikini.SetActive(true);

            // These are the same first-letter names premios plays for the second reward view.
            if (T == Tema.Nicole)
            {
                nombikini = "N1";
            }
            if (T == Tema.Shima)
            {
                nombikini = "S1";
            }
            if (T == Tema.Anka)
            {
                nombikini = "A1";
            }
            if (T == Tema.Momo)
            {
                nombikini = "M1";
            }

            // Deferred by name through Invoke rather than played inline.
            Invoke("ElBikini", 0);
        }
    }

    public void ElBikini()
    {
        // After Cambio in pool, anim points at the bikini armature, and a play count of 0 loops
        // the ending.
        anim.animation.Play(nombikini, 0);
    }
}
