/*
 * Moves an animated character from tile to tile over Ground objects, finding neighbours with 2D
 * circle casts. Start asks free neighbours to build the candidate routes bestWayList0 to
 * bestWayList5 and copies one of them into selectedBestWay. Each SearchWay call marks the nearby
 * tiles, decides whether a free "Final Grounds" tile is in reach, and picks the next tile from the
 * route or at random. It then turns the character through DetermineAngle and PlayAnim and
 * schedules MoveEntity after timeToResetAnim. MovingEntity slides toward the target, and
 * MoveEntity snaps onto it, moves occupancy and, if a free "Finish Grounds" tile touches it, sends
 * the character there and sets gameOver.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using UnityEngine.UI;
using UnityEngine.SceneManagement; //new System Loadmanager
using Transform = UnityEngine.Transform;

public class Entity : MonoBehaviour
{

    /// <summary>
    /// Points to the instance that ran Awake last.
    /// </summary>
    public static Entity entity;

    /// <summary>
    /// maloUno applies the "Uno" pair of arrays and maloDos applies the "Dos" pair; activation runs
    /// before deactivation.
    /// </summary>
    public GameObject[] desactivarUno;
    public GameObject[] activarUno;
    public GameObject[] desactivarDos;
    public GameObject[] activarDos;


    [Header("Detection Values")]
    public RaycastHit2D[] groundsCols;
    public LayerMask groundLayer;
    /// <summary>
    /// Radius of the cast, which decides which tiles count as neighbours.
    /// </summary>
    public float radius;

    [Header("Movement Values")]
    public float speed;
    /// <summary>
    /// Remaining distance to the target after the last MovingEntity call.
    /// </summary>
    public float pointDistance;
    /// <summary>
    /// Facing in whole degrees from DetermineAngle: 0 means the target is straight below, 90 to the
    /// left, -90 to the right, and about ±150 above.
    /// </summary>
    public float angle;

    [Header("Way Available")]
    public Transform wayAvailablePoint;
    /// <summary>
    /// Tile currently occupied; it starts at the object tagged "Initial Ground".
    /// </summary>
    Transform lastWay;
    /// <summary>
    /// True after SearchWay unless it saw a free "Final Grounds" tile; it switches routing to the
    /// random fallback and plays the Shake animation on arrival.
    /// </summary>
    public bool confinement;
    public Transform farGround;
    public List<Ground> allGrounds;
    /// <summary>
    /// Rebuilt by each SearchWay, and cleared by MoveEntity so that stale tiles never carry into
    /// the next search.
    /// </summary>
    public List<Ground> notBlockedGrounds;
    public List<Ground> notTouchedGrounds;

    [Header("Search best Way Available")]
    public int numberOfWay;
    /// <summary>
    /// Index of the list that was copied into selectedBestWay last.
    /// </summary>
    public int numberOfBestay;
    public int randomNumberOfBestay;
    public List<Transform> selectedBestWay;
    /// <summary>
    /// Candidate routes; SearchWay clears all six before asking free neighbours to run
    /// CheckingBestWayForEntity, then copies one of them.
    /// </summary>
    public List<Transform> bestWayList0;
    public List<Transform> bestWayList1;
    public List<Transform> bestWayList2;
    public List<Transform> bestWayList3;
    public List<Transform> bestWayList4;
    public List<Transform> bestWayList5;
    [Header("DragonBones Component")]
    public string characterName;
    public int characterNumber;

    public UnityArmatureComponent armature;

    /// <summary>
    /// Delay in seconds between choosing a target and the MoveEntity call that snaps onto it.
    /// </summary>
    public float timeToResetAnim;

    [Header("GameOver UI")]
    public GameObject gameOverObj;
    public Text gameOverText;
    /// <summary>
    /// Set when the character is sent to a finish tile; from then on MoveEntity plays "Fuera" and
    /// schedules maloUno.
    /// </summary>
    public bool gameOver;
    /// <summary>
    /// Local scale restored on the armature after each step, which undoes the mirroring from
    /// PlayAnim.
    /// </summary>
    public Vector3 scale;

    private void Awake()
    {

        MainMenu.VerificarEscena();

        // Needs an object tagged "Initial Ground" in the scene before the first move.
        lastWay = GameObject.FindGameObjectWithTag("Initial Ground").transform;

        entity = this;
        
    }

    public void maloUno()
    {
        foreach (GameObject act in activarUno)
        {
            act.SetActive(true);
        }

        foreach (GameObject des in desactivarUno)
        {
            des.SetActive(false);
        }
    }

    public void maloDos()
    {
        foreach (GameObject act in activarDos)
        {
            act.SetActive(true);
        }

        foreach (GameObject des in desactivarDos)
        {
            des.SetActive(false);
        }

        // The Dos arrays are applied before tema.t.FinBikini is called.
        tema.t.FinBikini();
    }
    void Actualizar()
    {
        armature.animation.Play(characterName + "Standing", 0);
    }
    // Start is called before the first frame update
    void Start()
    {
        armature.animation.Play(characterName + "Standing", 0);

        // A cast of distance 0 works as an overlap test at the current position, so the direction
        // does not matter.
        groundsCols = Physics2D.CircleCastAll(transform.position, radius, transform.forward, 0, groundLayer);
        
        foreach(RaycastHit2D col in groundsCols)
        {
            // Only tiles that are neither blocked nor occupied build candidate routes.
            if(col.transform.GetComponent<Ground>().blocked == false && col.transform.GetComponent<Ground>().inEntity == false)
            {
                col.transform.GetComponent<Ground>().CheckingBestWayForEntity();
            }
        }

        // Integer Random.Range(0, 5) yields 0 to 4, and the matching list is appended to
        // selectedBestWay.
        int randomNumber = Random.Range(0, 5);
        if(randomNumber == 0)
        {
            for (int i = 0; i < bestWayList0.Count; i++)
            {
                selectedBestWay.Add(bestWayList0[i]);
            }
        }

        if (randomNumber == 1)
        {
            for (int i = 0; i < bestWayList1.Count; i++)
            {
                selectedBestWay.Add(bestWayList1[i]);
            }
        }

        if (randomNumber == 2)
        {
            for (int i = 0; i < bestWayList2.Count; i++)
            {
                selectedBestWay.Add(bestWayList2[i]);
            }
        }

        if (randomNumber == 3)
        {
            for (int i = 0; i < bestWayList3.Count; i++)
            {
                selectedBestWay.Add(bestWayList3[i]);
            }
        }

        if (randomNumber == 4)
        {
            for (int i = 0; i < bestWayList4.Count; i++)
            {
                selectedBestWay.Add(bestWayList4[i]);
            }
        }

        if (randomNumber == 5)
        {
            for (int i = 0; i < bestWayList5.Count; i++)
            {
                selectedBestWay.Add(bestWayList5[i]);
            }
        }
    }

    public void MovingEntity()
    {
        if (wayAvailablePoint)
        {
            // Moves at most speed × deltaTime per call and never passes the target; for example
            // speed 2 at 0.016 s covers 0.032 units.
            transform.position = Vector3.MoveTowards(transform.position, wayAvailablePoint.position, Time.deltaTime * speed);

            pointDistance = Vector3.Distance(transform.position, wayAvailablePoint.position);
        }
    }

    //this function when the entity moves to the next tile
    void MoveEntity()
    {
        // This check runs before the finish branch below, so it fires on the second call. The
        // first call sets gameOver and schedules another MoveEntity, and that call schedules
        // maloUno 2 s later.
        if (gameOver) { Invoke("maloUno", 2); }

        
        
        notBlockedGrounds.Clear();
        notTouchedGrounds.Clear();
        // Snaps to the target because MovingEntity may not have reached it yet.
        transform.position = wayAvailablePoint.position;
        // The previous tile's inEntity was already cleared when this target was picked, so only
        // the new tile is marked.
        wayAvailablePoint.GetComponent<Ground>().inEntity = true;
        lastWay = wayAvailablePoint;
        wayAvailablePoint = null;
        armature.transform.localScale = scale;

        if (confinement)
        {
            armature.animation.Play(characterName + "Shake", 0); 
        }
        else
        {
            if (!gameOver)
            {
                armature.animation.Play(characterName + "Standing", 0);
            }
            else
            {
                armature.animation.Play("Fuera", 1);
                // After game over the whole entity is mirrored horizontally when it ends to the
                // right of x = 0.
                if(transform.position.x > 0)
                {
                    var escalaInicial = transform.localScale;
                    escalaInicial.x = -escalaInicial.x;
                    transform.localScale = escalaInicial;
                }
            }
        }

        // Clears every check flag so that marks from this step don't affect the next SearchWay.
        foreach (Ground all in allGrounds)
        {
            if (all.check == true)
            {
                all.check = false;
            }
        }

        groundsCols = Physics2D.CircleCastAll(transform.position, radius, transform.forward, 0, groundLayer);

        foreach (RaycastHit2D col in groundsCols)
        {
            // A free finish tile next to the character starts the final move; the gameOver test
            // lets this happen only once, and return stops the loop at the first match.
            if(col.transform.gameObject.tag == "Finish Grounds" && col.transform.GetComponent<Ground>().blocked == false && gameOver == false)
            {
                lastWay.GetComponent<Ground>().inEntity = false;
                wayAvailablePoint = col.transform;
                DetermineAngle();
                gameOver = true;
                Invoke("MoveEntity", timeToResetAnim);
                

                return;
            }
        }

        
       


    }

    public void SearchWay()
    {

        // The character counts as confined until a free "Final Grounds" tile turns up among the
        // hits.
        confinement = true;

        groundsCols = Physics2D.CircleCastAll(transform.position, radius, transform.forward, 0, groundLayer);
        foreach (RaycastHit2D col in groundsCols)
        {
            if (col.transform.GetComponent<Ground>().blocked == false)
            {
                if(col.transform.GetComponent<Ground>().tag == "Final Grounds")
                {
                    confinement = false;
                }
                    // Each free neighbour is marked and asked to check its own neighbours.
                    col.transform.GetComponent<Ground>().check = true;
                col.transform.GetComponent<Ground>().CheckNearbyGrouds();
            }                
        }

        // Second pass: notBlockedGrounds leaves out occupied tiles and notTouchedGrounds leaves
        // out tiles already visited.
        foreach (RaycastHit2D col in groundsCols)
        {
            if(col.transform.GetComponent<Ground>().blocked == false && col.transform.GetComponent<Ground>().inEntity == false)
            {
                notBlockedGrounds.Add(col.collider.GetComponent<Ground>());
            }

            if (col.transform.GetComponent<Ground>().blocked == false && col.transform.GetComponent<Ground>().touched == false)
            {
                notTouchedGrounds.Add(col.collider.GetComponent<Ground>());
            }
        }

        // Drops the route if any step from numberOfWay onward is now blocked. Example: a 5-step
        // route with numberOfWay 2 and step 3 blocked is cleared and planned again below.
        if(selectedBestWay.Count > 0 && confinement == false)
        {
            for (int i = numberOfWay; i < selectedBestWay.Count; i++)
            {
                if(selectedBestWay[i].GetComponent<Ground>().blocked == true)
                {
                    selectedBestWay.Clear();
                    break;
                }
            }
        }

        if(selectedBestWay.Count == 0 && confinement == false)
        {
            bestWayList0.Clear();
            bestWayList1.Clear();
            bestWayList2.Clear();
            bestWayList3.Clear();
            bestWayList4.Clear();
            bestWayList5.Clear();

            foreach (Ground all in allGrounds)
            {
                if (all.check == true)
                {
                    all.check = false;
                }
            }

            foreach (Ground not in notBlockedGrounds)
            {
                not.transform.GetComponent<Ground>().CheckingBestWayForEntity();
            }

            // A roll that lands on an empty list is rolled again. The checks run in order, so a
            // new roll to a higher empty list is caught by a later check, but one to a lower index
            // is not. Example: roll 3 with list 3 empty becomes 1; if list 1 is empty, its branch
            // copies bestWayList0 instead.
            randomNumberOfBestay = Random.Range(0, 5);

            if(randomNumberOfBestay == 1 && bestWayList1.Count == 0)
            {
                randomNumberOfBestay = Random.Range(1, 5);
            }
            if (randomNumberOfBestay == 2 && bestWayList2.Count == 0)
            {
                randomNumberOfBestay = Random.Range(0, 5);
            }
            if (randomNumberOfBestay == 3 && bestWayList3.Count == 0)
            {
                randomNumberOfBestay = Random.Range(0, 5);
            }
            if (randomNumberOfBestay == 4 && bestWayList4.Count == 0)
            {
                randomNumberOfBestay = Random.Range(0, 5);
            }
            if (randomNumberOfBestay == 5 && bestWayList5.Count == 0)
            {
                randomNumberOfBestay = Random.Range(0, 4);
            }


            // If list 0 itself is empty, selectedBestWay stays empty and the random fallback below
            // picks the tile.
            if (randomNumberOfBestay == 0)
            {
                for (int i = 0; i < bestWayList0.Count; i++)
                {
                    selectedBestWay.Add(bestWayList0[i]);
                }
                numberOfBestay = 0;
            }

            if (randomNumberOfBestay == 1)
            {
                for (int i = 0; i < bestWayList1.Count; i++)
                {
                    selectedBestWay.Add(bestWayList1[i]);
                }
                if(bestWayList1.Count == 0)
                {
                    for (int i = 0; i < bestWayList0.Count; i++)
                    {
                        selectedBestWay.Add(bestWayList0[i]);
                    }
                }
                numberOfBestay = 1;
            }

            if (randomNumberOfBestay == 2)
            {
                for (int i = 0; i < bestWayList2.Count; i++)
                {
                    selectedBestWay.Add(bestWayList2[i]);
                }
                if (bestWayList2.Count == 0)
                {
                    for (int i = 0; i < bestWayList0.Count; i++)
                    {
                        selectedBestWay.Add(bestWayList0[i]);
                    }
                }
                numberOfBestay = 2;
            }

            if (randomNumberOfBestay == 3)
            {
                for (int i = 0; i < bestWayList3.Count; i++)
                {
                    selectedBestWay.Add(bestWayList3[i]);
                }
                if (bestWayList3.Count == 0)
                {
                    for (int i = 0; i < bestWayList0.Count; i++)
                    {
                        selectedBestWay.Add(bestWayList0[i]);
                    }
                }
                numberOfBestay = 3;
            }

            if (randomNumberOfBestay == 4)
            {
                for (int i = 0; i < bestWayList4.Count; i++)
                {
                    selectedBestWay.Add(bestWayList4[i]);
                }
                if (bestWayList4.Count == 0)
                {
                    for (int i = 0; i < bestWayList0.Count; i++)
                    {
                        selectedBestWay.Add(bestWayList0[i]);
                    }
                }
                numberOfBestay = 4;
            }

            if (randomNumberOfBestay == 5)
            {
                for (int i = 0; i < bestWayList5.Count; i++)
                {
                    selectedBestWay.Add(bestWayList5[i]);
                }
                if (bestWayList5.Count == 0)
                {
                    for (int i = 0; i < bestWayList0.Count; i++)
                    {
                        selectedBestWay.Add(bestWayList0[i]);
                    }
                }
                numberOfBestay = 5;
            }
            numberOfWay = 0;

        }



        // Follows the route one step per call, but a free "Final Grounds" neighbour always wins
        // over the planned step.
        if (selectedBestWay.Count > 0 && confinement == false && numberOfWay < selectedBestWay.Count)
        {
            lastWay.GetComponent<Ground>().inEntity = false;
            wayAvailablePoint = selectedBestWay[numberOfWay];

            foreach (Ground not in notBlockedGrounds)
            {
                if (not.transform.tag == "Final Grounds")
                {
                    wayAvailablePoint = not.transform;
                }
            }

            wayAvailablePoint.GetComponent<Ground>().touched = true;
            DetermineAngle();
            Invoke("MoveEntity", timeToResetAnim);
            // Moves the index forward only after the step is taken, so the blocked-route check
            // above starts from the next unused step.
            numberOfWay++;
        }
        else
        {
            // No usable route: untouched free tiles are preferred, and any free tile comes after
            // them.
            if(notBlockedGrounds.Count > 0)
            {
                if(notTouchedGrounds.Count > 0)
                {
                    lastWay.GetComponent<Ground>().inEntity = false;
                    wayAvailablePoint = notTouchedGrounds[Random.Range(0, notTouchedGrounds.Count)].transform;
                    
                    wayAvailablePoint.GetComponent<Ground>().touched = true;
                    DetermineAngle();
                    Invoke("MoveEntity", timeToResetAnim);
                }
                else
                {
                    if(notBlockedGrounds.Count > 0)
                    {
                        lastWay.GetComponent<Ground>().inEntity = false;
                        wayAvailablePoint = notBlockedGrounds[Random.Range(0, notBlockedGrounds.Count)].transform;

                        wayAvailablePoint.GetComponent<Ground>().touched = true;
                        DetermineAngle();
                        Invoke("MoveEntity", timeToResetAnim);

                    }
                }
            }else
            {
                // No free neighbour remains: the Dos swap is scheduled with zero delay and
                // progress is saved.
                Invoke("maloDos", 0);
                tema.GuargarProgreso();
            }
        }
    }

    public void DetermineAngle()
    {
        // Vector from the target to the character, so Atan2(x, y) measures from straight down.
        // Example: a target directly left gives dir (1, 0) and an angle of 90.
        Vector2 dir = (transform.position - wayAvailablePoint.position);
        dir.Normalize();
        angle = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg;
        // Whole degrees let PlayAnim test narrow windows such as 88 to 92.
        angle = Mathf.Round(angle);
        PlayAnim();
    }


    /// <summary>
    /// Only six angle windows play a turn animation; any other angle leaves the current animation
    /// and scale as they are. Each side pair shares one animation, and a negative x scale mirrors
    /// it for the other side. Example: a target to the right gives -90, scale +0.47 and
    /// "LadoDerecha"; a target to the left gives 90 and the mirrored version.
    /// </summary>
    public void PlayAnim()
    {
        float size = .47f;
        float size2 = .47f;

        if(angle > 88 && angle < 92)
        {
            armature.transform.localScale = new Vector3(-size, size2, size);
            armature.animation.Play(characterName + "LadoDerecha", 1);
            return;
        }
        if (angle < -88 && angle > -92)
        {
            armature.transform.localScale = new Vector3(size, size2, size);
            armature.animation.Play(characterName + "LadoDerecha", 1);
            return;
        }
        if (angle > 24 && angle < 33)
        {
            armature.transform.localScale = new Vector3(size, size2, size);
            armature.animation.Play(characterName + "AbajoIzquierda", 1);
            return;
        }
        if (angle < -24 && angle > -33)
        {
            armature.transform.localScale = new Vector3(-size, size2, size);
            armature.animation.Play(characterName + "AbajoIzquierda", 1);
            return;
        }
        if (angle > 147 && angle < 155)
        {
            armature.transform.localScale = new Vector3(size, size2, size);
            armature.animation.Play(characterName + "ArribaIzquierda", 1);
            return;
        }
        if (angle < -147 && angle > -155)
        {
            armature.transform.localScale = new Vector3(-size, size2, size);
            armature.animation.Play(characterName + "ArribaIzquierda", 1);
            return;
        }
    }

    public void ChangeScene(int valor)
    {
        // Loads by build index, not by scene name.
        SceneManager.LoadScene(valor); //new System Loadmanager
    }

    public void ReloadScene()
    {

        // Difficulty is raised before the current scene is reloaded by its build index.
        GameController.AumentarDificultad();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex); //new System Loadmanager
        
    }
}
