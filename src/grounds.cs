using UnityEngine;

/// <summary>
/// Holds a prefab and entity reference only; both Unity callbacks are empty.
/// </summary>
public class grounds : MonoBehaviour
{
    public GameObject prefab;
    public Entity ent;

    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
}
