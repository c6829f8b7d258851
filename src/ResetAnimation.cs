/*
 * Plays DragonBones animations on animacionn in answer to UI pointer events: OnMouse when the
 * pointer enters, and ExitMouse both when it leaves and when it presses. boton disables this
 * component on its button container, which silences these handlers there.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.EventSystems;

public class ResetAnimation : MonoBehaviour , IPointerEnterHandler , IPointerExitHandler , IPointerDownHandler
{
    private const string normalanimationn = "normal";
    private const string normalanimationnn = "normal";
    /// <summary>
    /// "squat" is only a default; the inspector value is the one that plays.
    /// </summary>
    public string OnMouse = "squat";
    public string ExitMouse = "squat";
    public string DoMouse = "squat";
    public UnityArmatureComponent animacionn;
    public UnityArmatureComponent animacionnn;
    private Armature armature;
    [SerializeField]
    [HideInInspector]
    private UnityDragonBonesData data;
    [HideInInspector]
    public string factory;
    public bool animar;
    public GameObject[] desactivarUno;
    public GameObject[] activarUno;
    public GameObject[] desactivarDos;
    public GameObject[] activarDos;
    public float contador;

    // Start is called before the first frame update

    void Start()
    {
        AudioSource audioSource = GetComponent<AudioSource>(); //Fetch the audiosource component of this object
        // Sets autoSearch on the shared factory, so it affects every DragonBones load after this
        // point.
        UnityFactory.factory.autoSearch = true;
        GameObject prueba = gameObject;

        

    }

    private bool sas;
    public void OnPointerEnter(PointerEventData eventData)
    {
        animacionn.animation.Play(OnMouse);
        

    }
    public void OnPointerExit(PointerEventData eventData)
    {
        animacionn.animation.Play(ExitMouse);

    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        // A press plays the same animation as leaving, so the hover pose ends on click.
        animacionn.animation.Play(ExitMouse);
    }
}
