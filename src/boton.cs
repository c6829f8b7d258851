/*
 * Makes a DragonBones menu button that, when pressed, shows one to three child buttons and lays
 * them out by how many are visible. Animation names are Nombre plus a digit chosen by estado and
 * by pose: normal 1/5/3, hover 2/6/4 and opened 7/9/8 for estado 0/1/2. The static selecion holds
 * the opened button, and pressing another one resets it first, so at most one is open at a time.
 * Setting cambio to true resets the button on the next frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DragonBones;
using Transform = UnityEngine.Transform;

public class boton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
{
    DragonBones.UnityArmatureComponent anim;
    public string Nombre = "squat";
    public bool click;
    public int estado; // 0 = 1 boton | 1 = 2 botones | 2 = 3 botones 
    /// <summary>
    /// Children of the container, assigned in Start.
    /// </summary>
    GameObject b1, b2, b3;

    public bool cambio;

    [Header("Dimensiones")]
    public Vector2 dim1;
    public Vector2 dim2, dim3;
    [Header("posiciones")]
    public Vector2 pos2A;
    public Vector2 pos2B;
    public Vector2 pos3A, pos3B, pos3C;



    public static boton selecion;

    void Start()
    {

        anim = GetComponent<UnityArmatureComponent>();
        // Uses the last child of this object as the container, which needs at least three
        // children.
        Transform aux = anim.transform.GetChild(transform.childCount - 1);

        b1 = aux.GetChild(0).gameObject;
        b2 = aux.GetChild(1).gameObject;
        b3 = aux.GetChild(2).gameObject;

        
        ResetAnimation aux2 = aux.gameObject.GetComponent<ResetAnimation>();

        if (aux2 != null)
        {
            // Turns off the container's ResetAnimation so that its hover animations don't compete
            // with this button's.
            aux2.enabled = false;
        }

        Reset();
    }

    public void Update()
    {
        if (cambio)
        {
            cambio = false;
            Reset();
        }
    }

    /// <summary>
    /// Hides the child buttons, clears click and returns to the normal pose.
    /// </summary>
    public void Reset()
    {
        b1.SetActive(false);
        b2.SetActive(false);
        b3.SetActive(false);


        click = false;
        Normal();
    }
    public void OnPointerEnter(PointerEventData eventData)
    {

        // Hover and exit are ignored while the button is open, so the opened pose stays.
        if (!click)
        {
            Sobre();
        }

    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!click)
        {
            Normal();
        }

    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        if (!click)
        {
            // Closes the previously opened button before this one takes its place.
            if (selecion != null)
            {
                selecion.Reset();
            }
            selecion = this;

            click = true;
            Oculto();
        }
    }


    public void Normal()
    {
        if (estado == 0)
        {
            anim.animation.Play(Nombre + "1");
        }

        if (estado == 1)
        {
            anim.animation.Play(Nombre + "5");
        }

        if (estado == 2)
        {
            anim.animation.Play(Nombre + "3");
        }

    }

    public void Sobre()
    {
        if (estado == 0)
        {
            anim.animation.Play(Nombre + "2");
        }

        if (estado == 1)
        {
            anim.animation.Play(Nombre + "6");
        }

        if (estado == 2)
        {
            anim.animation.Play(Nombre + "4");
        }

    }



    public void Oculto()
    {
        if(estado == 0)
        {
            anim.animation.Play(Nombre + "7");
        }

        if (estado == 1)
        {
            anim.animation.Play(Nombre + "9");
        }

        if (estado == 2)
        {
            anim.animation.Play(Nombre + "8");
        }
        
        
        b1.SetActive(true);
        if (estado > 0)
        {
            b2.SetActive(true);
        }
        // The third child appears only when estado is above 0 and its object is named "pool".
        if (estado > 0 && b3.name == "pool")
        {
            b3.SetActive(true);
        }
        Cuadrar();
    }

    public void BotonesNiveles()
    {
    }

    /// <summary>
    /// Picks the layout from the visible children. If b3 is active while b2 is not, none of the
    /// three cases matches and the layout stays as it was.
    /// </summary>
    public void Cuadrar()
    {
        RectTransform rA = b1.transform as RectTransform;
        RectTransform rB = b2.transform as RectTransform;

        RectTransform rC = b3.transform as RectTransform;

        // With only b1 visible it is centred at size dim1.
        if (b2.activeSelf == false && b3.activeSelf == false)
        {
            
            rA.anchoredPosition = Vector2.zero;
            rA.sizeDelta = dim1;
        }
        if (b2.activeSelf == true && b3.activeSelf == false)
        {
            rA.anchoredPosition = pos2A;
            rB.anchoredPosition = pos2B;

            rA.sizeDelta = dim2;
            rB.sizeDelta = dim2;
        }
        if (b2.activeSelf == true && b3.activeSelf == true)
        {
            rA.anchoredPosition = pos3A;
            rB.anchoredPosition = pos3B;
            rC.anchoredPosition = pos3C;

            rA.sizeDelta = dim3;
            rB.sizeDelta = dim3;
            rC.sizeDelta = dim3;
        }
    }

    

}
