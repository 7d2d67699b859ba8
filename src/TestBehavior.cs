/*
 * Runs the boss pattern for the current phase, chosen each frame from the GameManager's boss life.
 * Phase one spawns a spray object and steps its child animator through a queue of animation names.
 * Phase two builds five platforms once, then fires tissue attacks at three rotating heights. The
 * attaquelancee flag, shared by both phases and the delay coroutine, keeps one attack alive at a
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestBehavior : MonoBehaviour
{
    private int _bossPhase;
    private int choix;
    private float x;
    private float y;
    private float _bossLife;
    private GameManager _gameManager;
    public GameObject waterSpray;
    public GameObject waterLine;
    public GameObject plateformPhase2;
    public GameObject attackTissu;
    private GameObject waterSprayObject;
    private GameObject plateformPhase21;
    private GameObject plateformPhase22;
    private GameObject plateformPhase23;
    private GameObject plateformPhase24;
    private GameObject plateformPhase25;
    private GameObject attackTissu1;
    private GameObject attackTissu2;
    /// <summary>
    /// Becomes Plateform created on the first phase-two entry and is never reset, so the platforms
    /// are built once.
    /// </summary>
    private string plateformCreated;
    /// <summary>
    /// Oui while an attack object is alive; Non lets the current phase launch the next one.
    /// </summary>
    private string attaquelancee;
    private List<string> _animationsToPlay;

    // Start is called before the first frame update
    void Start()
    {
        // The GameManager sits two levels up, on the parent of this object's parent.
        _gameManager = transform.parent.parent.GetComponent<GameManager>();
        _bossLife = _gameManager.GetBossLife();
        plateformCreated = "Not created";
        attaquelancee = "Non";
        choix = 1;
        _animationsToPlay = new List<string>();
    }

    // Update is called once per frame
    void Update()
    {
        UpdatePhase();
        if (_bossPhase == 1)
        {
            BossPhaseOne();
        }
        if (_bossPhase == 2)
        {
            BossPhaseTwo(); 
        }
        if (_bossPhase == 3)
        {
            BossPhaseThree();
        }
    }

    void BossPhaseOne()
    {
        if (attaquelancee == "Non")
        {
            Debug.Log(choix);
            choix = 1;
            if (choix == 1)
            {
                // The spray is parented to the GameManager object, and its z is then forced to 1
                // whatever the boss's depth.
                waterSprayObject = Instantiate(waterSpray, transform.position + new Vector3(-3.00f, 1.00f, 0.00f), waterSpray.transform.rotation, transform.parent.parent);
                waterSprayObject.transform.position = new Vector3(waterSprayObject.transform.position.x, waterSprayObject.transform.position.y, 1.00f);
                Debug.Log("Spray créé");
                attaquelancee = "Oui";
                choix = 2;
                // Eight names are queued for the spray's child animator and consumed one at a time
                // in the else branch below.
                _animationsToPlay.AddRange(new List<string> { "SpawningFromBottom", "SpawningFromHigh", "SpawningFromBottom", "Wait", "Wait", "SpawningFromHigh", "SpawningFromBottom", "SpawningFromBottom" });
            }
            else if (choix == 2)
            {
                waterSprayObject = Instantiate(waterLine, transform.position + new Vector3(-8.00f, -1.00f, 0.00f), waterLine.transform.rotation, transform.parent.parent);
                waterSprayObject.transform.position = new Vector3(waterSprayObject.transform.position.x, waterSprayObject.transform.position.y, -3.00f);
                Debug.Log("Ligne créée");
                attaquelancee = "Oui";
                choix = 1;
            }
        }
        else
        {
           
            var animator = waterSprayObject.transform.GetChild(0).GetComponent<Animator>();
            // Each time the child animator is back in Wait, the next name is played and
            // IsAttacking is raised, which SpawningEnd then lowers. Once the queue is empty, the
            // spray is removed and a new one starts on the next frame with a fresh queue.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Wait"))
            {
                if (_animationsToPlay.Count != 0)
                {
                    animator.Play(_animationsToPlay[0]);
                    _animationsToPlay.RemoveAt(0);
                    animator.SetBool("IsAttacking", true);
                }
                else
                {
                    Destroy(waterSprayObject);
                    attaquelancee = "Non";
                }
            }
        }
    }
    void BossPhaseTwo()
    {
        Debug.Log(choix);
        if(plateformCreated == "Not created")
        {
            // Three low platforms sit at x -5, 0 and 5, and two higher ones at x -2 and 2, placed
            // in world space as children of the boss.
            plateformPhase21 = Instantiate(plateformPhase2, new Vector3(-5,-1.4f), plateformPhase2.transform.rotation, this.transform);
            plateformPhase22 = Instantiate(plateformPhase2, new Vector3(0, -1.4f), plateformPhase2.transform.rotation, this.transform);
            plateformPhase23 = Instantiate(plateformPhase2, new Vector3(5, -1.4f), plateformPhase2.transform.rotation, this.transform);
            plateformPhase24 = Instantiate(plateformPhase2, new Vector3(2, 1.1f), plateformPhase2.transform.rotation, this.transform);
            plateformPhase25 = Instantiate(plateformPhase2, new Vector3(-2, 1.1f), plateformPhase2.transform.rotation, this.transform);
            plateformCreated = "Plateform created";
            // Restarts the height cycle at the lowest row, and ends the phase-one spray under way.
            choix = 1;
            Destroy(waterSprayObject);
            attaquelancee = "Non";
        }
        if (attaquelancee == "Non")
        {
            attaquelancee = "Oui";
            // Heights cycle through -2.6, -0.1 and 2.3 at x 0, then repeat.
            if (choix == 1)
            {
                x = 0.0f;
                y = -2.6f;
                choix = 2;
            }
            else if (choix == 2)
            {
                x = 0.0f;
                y = -0.1f;
                choix = 3;
            }
            else if (choix == 3)
            {
                x = 0.0f;
                y = 2.3f;
                choix = 1;
            }
            attackTissu1 = Instantiate(attackTissu, new Vector3(x, y), attackTissu.transform.rotation, this.transform);
            // The tissue lives 2 s and the flag clears 1 s after that, so a new tissue starts
            // every 3 s: y -2.6 at 0 s, -0.1 at 3 s, 2.3 at 6 s.
            StartCoroutine(delayBeforeDestruction(2.0f, 1.0f, attackTissu1));
            Debug.Log("Objet créé");
        }
    }
    void BossPhaseThree()
    {

    }

    IEnumerator delayBeforeDestruction(float delayattack, float delayattackbefore,GameObject objectToDestroy)
    {
            yield return new WaitForSeconds(delayattack);
            Destroy(objectToDestroy);
            Debug.Log("Objet détruit");
            yield return new WaitForSeconds(delayattackbefore);
            attaquelancee = "Non";
    }

    /// <summary>
    /// Life from 100 down to 70 is phase 1, below 70 down to 40 is phase 2, and below 40 down to 1
    /// is phase 3. Below 1 is phase 4, for which Update runs no pattern. For example, life 60 gives
    /// phase 2.
    /// </summary>
    private void UpdatePhase()
    {
        _bossLife = _gameManager.GetBossLife();
        if (_bossLife <= 100.00f && _bossLife >= 70.00f)
        {
            _bossPhase = 1;
        }
        if (_bossLife < 70.00f && _bossLife >= 40.00f)
        {
            _bossPhase = 2;
        }
        if (_bossLife < 40.00f && _bossLife >= 1.00f)
        {
            _bossPhase = 3;
        }
        if (_bossLife < 1.00f)
        {
            _bossPhase = 4;
        }
    }
}
