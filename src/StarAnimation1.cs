/*
 * Declares the Tema enum and a variant of StarAnimation that plays OnMouse at startup. If no
 * armature component is assigned, it uses the one on its own GameObject. OnActive logs and replays
 * the same animation.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Values 0 to 3 are the four characters, clasico is 4 and pool is 5; tema casts ints to this enum
/// and uses it as an array index.
/// </summary>
public enum Tema { Nicole, Shima, Anka, Momo, clasico, pool };

public class StarAnimation1 : MonoBehaviour
{
    private const string normalanimationn = "normal";
    public string OnMouse = "squat";
    
    public UnityArmatureComponent animacionn;

    Armature armature;
    [SerializeField, HideInInspector]
    UnityDragonBonesData data = null;
    [HideInInspector]
    public string factory = null;

    // Use this for initialization
    void Start()
    {
        if (animacionn == null)
        {
            animacionn = GetComponent<UnityArmatureComponent>();
        }
        animacionn.animation.Play(OnMouse);
       
    }

    void OnActive()
    {
        Debug.Log("activado");
        animacionn.animation.Play(OnMouse);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
