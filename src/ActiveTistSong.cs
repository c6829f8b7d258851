using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ActiveTistSong : MonoBehaviour
{
    public float TimeSongTist;
    public AudioSource Audio;
    

    // Use this for initialization
    void Start()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each click starts its own coroutine, so several quick clicks play the clip several times,
    /// each TimeSongTist seconds after its click.
    /// </summary>
    public void OnMouseDown()
    {
        StartCoroutine(coroutineA());
        

    }
    //Corrutian para ejecutar codigos despues de unos segundos
    IEnumerator coroutineA()
    {

        yield return new WaitForSeconds(TimeSongTist);
        Audio.Play();
        yield return new WaitForSeconds(TimeSongTist);
    }
}
