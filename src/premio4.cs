/*
 * Shows a one-time reward. Awake keeps the object only when the "premio4gatas" flag is 1 and moves
 * the flag to 2, so later loads hide it. Click first plays "Transicion", then hides the object on
 * the next click.
 */
using UnityEngine;
using DragonBones;

public class premio4 : MonoBehaviour
{
    public UnityArmatureComponent anim;
    public int estado;

    void Awake()
    {
        if(PlayerPrefs.GetInt("premio4gatas",0)==1)
        {
            PlayerPrefs.SetInt("premio4gatas", 2);
            estado = 1;
        }else
        {
            gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start()
    {
            
    }

    // Update is called once per frame
    void Update()
    {
            
    }

    public void Click()
    {
        if (estado==1)
        {
            estado = 2;
            anim.animation.Play("Transicion");
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
