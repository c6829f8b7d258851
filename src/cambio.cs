/*
 * Switches an end image among three sprites and plays one of two DragonBones animations on
 * animacionn. The counter cambios chooses which: sumar steps it forward, des sets it back to 3,
 * and Update keeps finaltres shown while it is 3 or more.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.UI;

public class cambio : MonoBehaviour
{
    private const string normalanimationn = "normal";
    public int cambios;
    public string OnMouse = "squat";
    public UnityArmatureComponent animacionn;
    public string DesMouse = "squat";
    private Armature armature;
    [SerializeField]
    [HideInInspector]
    private UnityDragonBonesData data;
    [HideInInspector]
    public string factory;
    public Sprite finaluno, finaldos, finaltres;
    public Image imgfinal;
    void Start()
    {
        // Starting at 3 makes Update show finaltres until the first sumar.
        cambios = 3;
    }

    /// <summary>
    /// The checks run in order and the later ones overwrite the earlier ones. Trace from 3: 4 ends
    /// at 0 with finaluno and OnMouse; then 1 gives finaldos and DesMouse; then 2 wraps to 0 with
    /// finaluno again. After the first call the counter only alternates between 0 and 1.
    /// </summary>
    public void sumar()
    {
        cambios += 1;
        if(cambios <= 0)
        {
            imgfinal.sprite = finaluno;
            animacionn.animation.Play(OnMouse);
        }
        if (cambios >= 1)
        {
            imgfinal.sprite = finaldos;
            animacionn.animation.Play(DesMouse);
        }
        if (cambios >= 3)
        {
            imgfinal.sprite = finaltres;
            animacionn.animation.Play(DesMouse);
        }
        if (cambios >= 2)
        {
            cambios = 0;
            imgfinal.sprite = finaluno;
            animacionn.animation.Play(OnMouse);
        }

       
    }

    /// <summary>
    /// While the counter is 3 or more, finaltres is shown and DesMouse is started unless it already
    /// plays.
    /// </summary>
    private void Update()
    {
        if(cambios >= 3)
        {
            imgfinal.sprite = finaltres;
            if (animacionn.animation.lastAnimationName != DesMouse)
                animacionn.animation.Play(DesMouse);
        }
    }

    
    /// <summary>
    /// Putting 3 back hands display to Update, which shows finaltres until sumar is called again.
    /// </summary>
    public void des()
    {
        cambios = 3;
    }
}
