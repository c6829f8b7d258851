using UnityEngine;
using DragonBones;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour. Both callbacks are empty.
/// </summary>
public class AnimationCostante : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
}
