/*
 * Shows a character picker whose selected entry appears in img while the other buttons are laid
 * out in the slots of it. Start enables buttons from stored progress, selects tema.T's entry, or 5
 * in pool mode, and lays out the rest; Click toggles the menu animation and Cerrar records a new
 * selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class listeme : MonoBehaviour
{
    public Button[] bt;
    public Transform[] it;
    public Image[] imgbt;
    public Image img;
    public int select;
    public bool abierto;
    Animator anim;
    public GameObject salvavida;
    public GameObject uno;
    public Image image;
    public bool bandsalva;
    public bool desbloqueo;

    void Start()
    {
        anim = GetComponent<Animator>();
        CargarProgreso();
        if (tema.T == Tema.Nicole)
        {
            select = 0;
        }
        else if (tema.T == Tema.Shima)
        {
            select = 1;
        }
        else if (tema.T == Tema.Anka)
        {
            select = 2;
        }
        else if (tema.T == Tema.Momo)
        {
            select = 3;
        }
        // Pool mode overrides the character choice.
        if (tema.T2 == Tema.pool){
          select = 5;
        }
        img.sprite = imgbt[select].sprite;
        Actualizar();
    }

    public void Actualizar()
    {
        // Slots are filled in button order, skipping the selected one, so it needs at least
        // bt.Length - 1 entries. Example with select 1: bt[0] goes to it[0], bt[2] to it[1], bt[3]
        // to it[2].
        int a = 0;
        for (int i = 0; i < bt.Length; i++)
        {
            if (i != select)
            {
                bt[i].transform.parent = it[a];
                bt[i].gameObject.SetActive(true);
                a++;
            }
            else
            {
                bt[i].gameObject.SetActive(false);
            }
        }

    }

    public void CargarProgreso()
    {
        int nicole = PlayerPrefs.GetInt("Nicole", 0);
        int shima = PlayerPrefs.GetInt("Shima", 0);
        int ankha = PlayerPrefs.GetInt("Ankha", 0);
        int momo = PlayerPrefs.GetInt("Momo", 0);
        // A button is usable for the current theme even while its key is 0.
        if (tema.T == Tema.Nicole || nicole > 0)
        {
            bt[0].interactable = true;
        }
        if (tema.T == Tema.Shima || shima > 0)
        {
            bt[1].interactable = true;
        }
        if (tema.T == Tema.Anka || ankha > 0)
        {
            bt[2].interactable = true;
        }
        if (tema.T == Tema.Momo || momo > 0)
        {
            bt[3].interactable = true;
        }



        // Button 5 is shown and usable only when all four are unlocked and the current theme's key
        // is above 1; in pool mode bandsalva is set true afterwards without changing button 5.
        if (momo > 0 && shima > 0 && ankha > 0 && nicole > 0)
        {
            if (tema.T == Tema.Nicole && nicole > 1)
            {
                bandsalva = true;
            }
            else if (tema.T == Tema.Shima && shima > 1)
            {
                bandsalva = true;
            }
            else if (tema.T == Tema.Anka && ankha > 1)
            {
                bandsalva = true;
            }
            else if (tema.T == Tema.Momo && momo > 1)
            {
                bandsalva = true;
            }
            bt[5].gameObject.GetComponent<Image>().enabled = bandsalva;
            bt[5].interactable = bandsalva;
            if (tema.T2 == Tema.pool)
                bandsalva = true;
            desbloqueo = true;

        }
    }
    public void Click()
    {
        abierto = !abierto;

        if (abierto)
        {
            Actualizar();
            anim.Play("menuabierto");
        }
        else
        {
            anim.Play("menucerrado");
        }
    }

    public void Cerrar(int n)
    {
        select = n;
        abierto = false;
        anim.Play("menucerrado");
        // Only the sprite changes here; Actualizar lays the buttons out again on the next open.
        img.sprite = imgbt[select].sprite;
    }
}
