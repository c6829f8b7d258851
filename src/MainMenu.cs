/*
 * Drives the main menu from progress in PlayerPrefs: each character key, Nicole, Shima, Ankha or
 * Momo, is 0 while locked, 1 after its first unlock and 2 after a repeat, and a matching NEW key
 * tracks whether the unlock has been seen. CargarProgreso turns these keys into button states and
 * layout on Start. Update applies a wipe or the unlock chosen by posdesblo, then reloads MainMenu
 * so CargarProgreso runs again. The static methods update the keys from game and prize scenes, and
 * Jugar and JugarPool set tema before loading the game scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [System.Serializable]
    public class MenuCharacter
    {
        public string charactersName;
        public DragonBones.UnityArmatureComponent charaterShow;
        public string[] characterShowStates;
        public ResetAnimation resetAnimacion0;
        public string[] resets0;
        public DragonBones.UnityArmatureComponent selectionCharaterShow;
        public string[] selectionCharaterShowStates;
        public ResetAnimation resetAnimacion1;
        public string[] resets1;
        public GameObject prize;
    }

    /// <summary>
    /// One button per character in the order Nicole, Shima, Ankha, Momo; CargarProgreso indexes 0
    /// to 3.
    /// </summary>
    public List<boton> bot = new List<boton>();
    public GameObject progressPrefab;
    public bool specialLevelUnlocked;
    /// <summary>
    /// -1 means nothing pending; 0 to 3 picks the character Update unlocks.
    /// </summary>
    public int posdesblo = -1;
    public bool reiniciardatos;
    public string escenagracias = "thanks";
    public static MainMenu MM;
    private int gatamomo2;
    public List<GameObject> botsalva = new List<GameObject>();
    public GameObject botongracias;

    void Start()
    {
        CargarProgreso();
        MM = this;
    }

    public void ReiniciarDatos()
    {
        PlayerPrefs.DeleteAll();
    }

    public void Update()
    {
        if (reiniciardatos)
        {
            // Cleared first so the wipe runs once before MainMenu reloads.
            reiniciardatos = false;
            PlayerPrefs.DeleteAll();
            SceneManager.LoadScene("MainMenu");
        }

        if(posdesblo!=-1){

            if (posdesblo == 0)
            {
                // Records the unlock in the next free difficulty slot, then moves the key from 0
                // to 1 on a first unlock or to 2 otherwise, with its NEW key matching; the same
                // pattern holds for indices 1 to 3.
                GameController.ActualizarDificultad(0);
				if (PlayerPrefs.GetInt("Nicole", 0) == 0){
					PlayerPrefs.SetInt("Nicole", 1);
                    PlayerPrefs.SetInt("NicoleNEW", 1);
				}
                    
                else{
                    PlayerPrefs.SetInt("Nicole", 2);
                    PlayerPrefs.SetInt("NicoleNEW", 2);
				}
                
            }
            if (posdesblo == 1)
            {
                GameController.ActualizarDificultad(1);
				if (PlayerPrefs.GetInt("Shima", 0) == 0){
					PlayerPrefs.SetInt("Shima", 1);
                    PlayerPrefs.SetInt("ShimaNEW", 1);
				}

                else{
                    PlayerPrefs.SetInt("Shima", 2);
                    PlayerPrefs.SetInt("ShimaNEW", 2);
				}
            }
            if (posdesblo == 2)
            {
                GameController.ActualizarDificultad(2);
				if (PlayerPrefs.GetInt("Ankha", 0) == 0){
					PlayerPrefs.SetInt("Ankha", 1);
                    PlayerPrefs.SetInt("AnkhaNEW", 1);
				}

                else{
                    PlayerPrefs.SetInt("Ankha", 2);
                    PlayerPrefs.SetInt("AnkhaNEW", 2);
				}
            }
            if (posdesblo == 3)
            {
                GameController.ActualizarDificultad(3);
				if (PlayerPrefs.GetInt("Momo", 0) == 0){
					PlayerPrefs.SetInt("Momo", 1);
                    PlayerPrefs.SetInt("MomoNEW", 1);
				}

                else{
                    PlayerPrefs.SetInt("Momo", 2);
                    PlayerPrefs.SetInt("MomoNEW", 2);
				}
            }           
            // The reload runs Start again, so CargarProgreso reads the new keys.
            SceneManager.LoadScene("MainMenu");
        }
    }
       
    public void CargarProgreso()
    {
        int nicole = PlayerPrefs.GetInt("Nicole", 0);
        int shima = PlayerPrefs.GetInt("Shima", 0);
        int ankha = PlayerPrefs.GetInt("Ankha", 0);
        int momo = PlayerPrefs.GetInt("Momo", 0);

        int nicolenuevo = PlayerPrefs.GetInt("NicoleNEW", 0);
        int shimanuevo = PlayerPrefs.GetInt("ShimaNEW", 0);
        int ankhanuevo = PlayerPrefs.GetInt("AnkhaNEW", 0);
        int momonuevo = PlayerPrefs.GetInt("MomoNEW", 0);
        gatamomo2 = momonuevo;

        Debug.Log(nicole+","+shima+","+ankha+","+momo+"   "+nicolenuevo + "," + shimanuevo + "," + ankhanuevo+ "," + momonuevo);

        // estado is 1 for an unseen new unlock, 2 for any other unlock, 0 when locked. Example:
        // Shima 2 with ShimaNEW 2 gives 2; Shima 1 with ShimaNEW 1 gives 1.
        bot[0].estado = nicolenuevo == 1 ? 1 : nicole > 0 ? 2 : 0;
        bot[1].estado =  shimanuevo == 1 ? 1 : shima > 0 ? 2 : 0;
        bot[2].estado =  ankhanuevo == 1 ? 1 : ankha > 0 ? 2 : 0;
        bot[3].estado =  momonuevo == 1 ? 1 : momo > 0 ? 2 : 0;

        // Once the first three are unlocked, bot[2] moves to a fixed local position and Momo's
        // button stays visible; before that Momo's button is hidden.
        specialLevelUnlocked = nicole > 0 && shima > 0 && ankha > 0;
        if (specialLevelUnlocked)
        {
            bot[2].transform.localPosition = new Vector3(-132, -108, 0f);
        }
        else
        {
            bot[3].gameObject.SetActive(false);
        }
        for (int i = 0; i < bot.Count; i++)
        {
            bot[i].Reset();
        }

        // Shown only when every key is exactly 1, each character unlocked once and none twice.
        botongracias.SetActive(nicole == 1 && shima == 1 && ankha == 1 && momo== 1);

        // With all four unlocked, the buttons of characters unlocked only once are renamed "pool".
        if(momo>0 && shima>0 && ankha>0 && nicole>0){
            if(nicole==1){
                botsalva[0].name = "pool";
            }
            if(shima==1){
                botsalva[1].name = "pool";
            }
            if(ankha==1){
                botsalva[2].name = "pool";
            }
            if(momo==1){
                botsalva[3].name = "pool";
            }

        }
 
    }
	
	/// <summary>
	/// Marks the active scene's character as unlocked and records it in ultimo as 1 to 4. The
	/// ultimo writes must come first: both groups test for a key of 0, so writing the key first
	/// would skip ultimo.
	/// </summary>
	public static void GuargarProgreso(){

        Scene escenaActual = SceneManager.GetActiveScene();

        if (escenaActual.name == "Nicole" && PlayerPrefs.GetInt("Nicole", 0) == 0)
            PlayerPrefs.SetInt("ultimo", 1);
        if (escenaActual.name == "Shima" && PlayerPrefs.GetInt("Shima", 0) == 0)
            PlayerPrefs.SetInt("ultimo", 2);
        if (escenaActual.name == "Ankha" && PlayerPrefs.GetInt("Ankha", 0) == 0)
            PlayerPrefs.SetInt("ultimo", 3);
        if (escenaActual.name == "Momo" && PlayerPrefs.GetInt("Momo", 0) == 0)
            PlayerPrefs.SetInt("ultimo", 4);
            
        if (escenaActual.name == "Nicole" && PlayerPrefs.GetInt("Nicole", 0) == 0)
            PlayerPrefs.SetInt("Nicole", 1);
        if (escenaActual.name == "Shima" && PlayerPrefs.GetInt("Shima", 0) == 0)
            PlayerPrefs.SetInt("Shima", 1);
        if (escenaActual.name == "Ankha" && PlayerPrefs.GetInt("Ankha", 0) == 0)
            PlayerPrefs.SetInt("Ankha", 1);
        if (escenaActual.name == "Momo" && PlayerPrefs.GetInt("Momo", 0) == 0)
            PlayerPrefs.SetInt("Momo", 1);
   
        }

    public void EscenaAgradecimientos(){
        SceneManager.LoadScene(escenagracias);
    }

        public void ChangeScene(int valor)
    {
        SceneManager.LoadScene(valor);
    }



    public void ChangeScene2(string nombre)
    {
        SceneManager.LoadScene(nombre);
    }

    public void ChangePremio(int ngat)
    {
        // Stored in a static field, which keeps its value across the scene load.
        premios.gatamostrar = ngat;
        SceneManager.LoadScene("Premios");        
    }

    public void Jugar(int valor)
    {
        // tema.T must be set before IniciarDificultad, which reads it.
        tema.T2 = (Tema)valor;
        tema.T = (Tema)valor;
        GameController.IniciarDificultad();
        SceneManager.LoadScene("juego");
    }

    public void JugarPool(int valor)
    {
        tema.T = (Tema)valor;
        // T keeps the character for difficulty and keys, while T2 marks pool mode, which
        // GameController and listeme check.
        tema.T2 = Tema.pool;
        GameController.IniciarDificultad();
        SceneManager.LoadScene("juego");
    }

    public static void VerificarEscena(){
 
        Scene escenaActual = SceneManager.GetActiveScene();        
        if (escenaActual.name.Contains("Premio"))
        {
            // Visiting a character's prize scene moves its NEW key from 1 to 2, so CargarProgreso
            // then shows estado 2.
            if (escenaActual.name == "PremiosNicole" && PlayerPrefs.GetInt("NicoleNEW",0) == 1)
                PlayerPrefs.SetInt("NicoleNEW",2);
            if (escenaActual.name == "PremiosShima" && PlayerPrefs.GetInt("ShimaNEW",0) == 1)
                PlayerPrefs.SetInt("ShimaNEW",2);
            if (escenaActual.name == "PremiosAnkha" && PlayerPrefs.GetInt("AnkhaNEW",0) == 1)
                PlayerPrefs.SetInt("AnkhaNEW",2);
            if (escenaActual.name == "PremiosMomo" && PlayerPrefs.GetInt("MomoNEW", 0) == 1)
                PlayerPrefs.SetInt("MomoNEW",2);
                
            Debug.Log("VerificandoPremio: "+escenaActual.name);
        }
    }
}
