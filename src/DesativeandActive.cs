using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Deactivates uno tiempo seconds after the scene starts.
/// </summary>
public class DesativeandActive : MonoBehaviour
{
    public float tiempo; //tiempo en que se desactiva
    public GameObject uno;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(coroutineA());
    }

    // Update is called once per frame
    void Update()
    {
        // Starts a new coroutine every frame. Each one deactivates uno tiempo seconds after it was
        // started.
        StartCoroutine(coroutineA());
    }

    //Corrutian para ejecutar codigos despues de unos segundos
    IEnumerator coroutineA()
    {

        
        yield return new WaitForSeconds(tiempo);
        uno.SetActive(false);
        yield return new WaitForSeconds(tiempo);
    }
}
