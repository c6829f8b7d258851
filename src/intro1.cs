/*
 * Plays a random background animation on a DragonBones armature, choosing among unlocked
 * characters. Start builds each name by appending the stored key to its base, so "NicoleFondo"
 * with Nicole 2 becomes "NicoleFondo2", and raises cantidad to 4 once the first three are
 * unlocked.
 */
using UnityEngine;
using DragonBones;

public class intro1 : MonoBehaviour
{
    public string[] nombres = { "NicoleFondo", "ShimaFondo", "AnkhaFondo","MomoFondo" };
    public UnityArmatureComponent anim;
    public int cantidad = 3;
    public int gata = -1;
    private int gatanicole;
    private int gatashima;
    private int gataankha;
    private int gatamomo;

    /// <summary>
    /// Same defaults as intro: first three default to 1, Momo to 0; the fourth counts only saved
    /// progress.
    /// </summary>
    void Start()
    {
        gatanicole = PlayerPrefs.GetInt("Nicole",1);
        gatashima = PlayerPrefs.GetInt("Shima",1);
        gataankha = PlayerPrefs.GetInt("Ankha", 1);
        gatamomo = PlayerPrefs.GetInt("Momo", 0);

        Debug.Log(gatanicole+","+gatashima + "," + gataankha+ "," + gatamomo);

        if (PlayerPrefs.GetInt("Nicole", 0) > 0 && PlayerPrefs.GetInt("Shima", 0) > 0 && PlayerPrefs.GetInt("Ankha", 0) > 0)
        {
            cantidad = 4;
        }

        nombres[0] += gatanicole;
        nombres[1] += gatashima;
        nombres[2] += gataankha;
        nombres[3] += gatamomo;

        Cambiar();
    }

    public void Cambiar()
    {
        // Rerolls until the pick differs from the last one; gata starts at -1, so the first pick
        // may be any index.
        int a;
        do
        {
            a = Random.Range(0, cantidad);
        } while (a == gata);
        gata = a;

        anim.animation.Play(nombres[gata],-1);
    }
}
