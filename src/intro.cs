using UnityEngine;
using DragonBones;

public class intro : MonoBehaviour
{
    public string[] nombres = { "NicoleIntro", "ShimaIntro", "AnkhaIntro","MomoIntro" };
    public UnityArmatureComponent anim;
    public int cantidad = 3;
    public int gata = -1;
    private int gatanicole;
    private int gatashima;
    private int gataankha;
    private int gatamomo;

    /// <summary>
    /// Names use defaults of 1 for Nicole, Shima and Ankha but 0 for Momo; the fourth counts only
    /// saved progress, so a new save shows the first three.
    /// </summary>
    void Start()
    {
        gatanicole = PlayerPrefs.GetInt("Nicole",1);
        gatashima = PlayerPrefs.GetInt("Shima",1);
        gataankha = PlayerPrefs.GetInt("Ankha", 1);
        gatamomo = PlayerPrefs.GetInt("Momo", 0);

        Debug.Log(gatanicole+","+gatashima + "," + gataankha+ "," + gatamomo);

        // The fourth animation is offered only once the first three are unlocked.
        if (PlayerPrefs.GetInt("Nicole", 0) > 0 && PlayerPrefs.GetInt("Shima", 0) > 0 && PlayerPrefs.GetInt("Ankha", 0) > 0)
        {
            cantidad = 4;
        }

        // The saved value is appended to the animation name, e.g. "NicoleIntro" with progress 2
        // plays "NicoleIntro2".
        nombres[0] += gatanicole;
        nombres[1] += gatashima;
        nombres[2] += gataankha;
        nombres[3] += gatamomo;

        Cambiar();
    }

    /// <summary>
    /// Chooses an index different from the last one; with cantidad 1 this would never end.
    /// </summary>
    public void Cambiar()
    {
        int a;
        do
        {
            a = Random.Range(0, cantidad);
        } while (a == gata);
        gata = a;

        anim.animation.Play(nombres[gata],-1);
    }
}
