/*
 * Plays the DragonBones animation named by OnMouse once at startup. tema.Awake rewrites OnMouse on
 * its instances, and because Awake runs before Start, the name it sets is the one played.
 */
using DragonBones;
using UnityEngine;

public class StarAnimation : MonoBehaviour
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

        animacionn.animation.Play(OnMouse);

    }

    // Update is called once per frame
    void Update()
    {
            
    }
}
