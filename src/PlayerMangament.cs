/*
 * Drives one of two fighters from the keyboard. IsPrimaryPlayer picks the key set, the starting
 * facing and the life slider the fighter owns: hero for the primary, boss for the other. Each
 * frame until GameEnd is set, Update runs MoveHero and ActionHero unless an attack flag is raised,
 * then AnimateHero. Attack flags are set here and cleared on state exit by the DistantAttack and
 * MeleeAtack behaviours, so input stays locked for the length of an attack animation. Trigger
 * contacts handle pickups, contact damage and ground state, and the ground state gates the double
 * jump.
 */
using UnityEngine;
using UnityEngine.Animations;

public class PlayerMangament : MonoBehaviour
{
    public GameObject DistantWeaponPrefab;

    private Vector2 velocity;
    private Rigidbody2D rb2D;
    /// <summary>
    /// Set on entering a GroundSurface trigger and cleared on leaving it; a jump pressed while this
    /// is false counts as the double jump.
    /// </summary>
    private bool _isOnGround;
    /// <summary>
    /// Blocks further jumps once set; only landing on a GroundSurface clears it.
    /// </summary>
    private bool _isDoubleJumped;
    private bool _isGoingRight;
    private bool _isGoingLeft;
    private Animator _animator;
    private GameManager _gameManager;
    public bool IsPrimaryPlayer;

    // Start is called before the first frame update
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
        // Arrows are parented to this same parent, which is also how ArrowManagementScript finds
        // the GameManager.
        _gameManager = transform.parent.GetComponent<GameManager>();
        _isOnGround = false;
        _isDoubleJumped = false;
        _isGoingRight = false;
        _isGoingLeft = false;
        if (IsPrimaryPlayer)
        {
            _isGoingRight = true;
        }
        else
        {
            _isGoingLeft = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!_gameManager.GameEnd)
        {
                if (!IsAttacking())
                {
                    MoveHero();
                    ActionHero();
                }
                
                AnimateHero();
            
        }
    }

    private bool IsAttacking()
    {
        if (_animator.GetBool("IsAttackMelee") || _animator.GetBool("IsAttackDistant"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool CheckIsCanDash()
    {
        bool isCanDash = true;
        // The probe points 5 units right; when facing left, x becomes 5 - 10 = -5.
        Vector3 rayonSend = new Vector3(5.00f,0.00f);
        if(_isGoingLeft)
        {
            rayonSend.x -= rayonSend.x * 2;
        }
        // RaycastAll uses the vector only as a direction, so 2.95 sets the reach; any collider
        // tagged Wall within that reach cancels the dash.
        RaycastHit2D[] hit = Physics2D.RaycastAll(transform.position, rayonSend, 2.95f);
        Debug.DrawRay(transform.position, rayonSend, Color.magenta);
        for (int i = 0; i < hit.Length; i++)
        {
           
            if (hit[i].collider.tag == "Wall")
            {
                Debug.Log("You can't dash");
                isCanDash = false;
            }
        }
        return isCanDash;
    }
    
    private void AnimateHero()
    {
        // Only while Run plays: releasing one of this player's horizontal keys returns to Idle,
        // and the body turns to match the facing flag.
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
        {
            if(!IsPrimaryPlayer && Input.GetKeyUp(KeyCode.LeftArrow) || !IsPrimaryPlayer && Input.GetKeyUp(KeyCode.RightArrow) ||
                IsPrimaryPlayer && Input.GetKeyUp(KeyCode.D) || IsPrimaryPlayer && Input.GetKeyUp(KeyCode.Q))
            {
                _animator.Play("Idle");
            }
            
            // Identity faces right; the quaternion with only a y component is a half turn about y,
            // which mirrors the body to face left.
            if(_isGoingRight && transform.rotation.y != 0)
            {
                transform.rotation = Quaternion.identity;
            }
            else if(_isGoingLeft && transform.rotation.y != 180)
            {
                transform.rotation = new Quaternion(0.00f, 180.00f, 0.00f, 0.00f);
            }
        }
    }

    private void ActionHero()
    {
        // SAUT
        if (Input.GetKeyDown(KeyCode.UpArrow) && !_isDoubleJumped && !IsPrimaryPlayer || Input.GetKeyDown(KeyCode.Z) && !_isDoubleJumped && IsPrimaryPlayer)
        {
            // A press in the air marks the double jump. A second press while still on the ground
            // finds Jump playing with no flag set, so it does nothing.
            if(!_isOnGround)
            {
                _isDoubleJumped = true;
            }
            
            //Animation saut
            if(!_animator.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
            {
                _animator.Play("Jump");
            }
            else if(_isDoubleJumped)
            {
                // Restarts Jump from its start so the double jump lifts again.
                _animator.Play("Jump", 0, 0.00f);
            }
        }

        // DASH
        if (CheckIsCanDash()) 
        {
            if (Input.GetKeyDown("[9]") && !IsPrimaryPlayer || Input.GetKeyDown(KeyCode.LeftShift) && IsPrimaryPlayer)
            {
                if (_isGoingLeft)
                {
                    // The dash is an instant shift of 150 × fixedDeltaTime, for example 3 units at
                    // a 0.02 s fixed step.
                    rb2D.position += new Vector2(-150.00f, 0.00f) * Time.fixedDeltaTime;
                }
                else if (_isGoingRight)
                {
                    rb2D.position += new Vector2(150.00f, 0.00f) * Time.fixedDeltaTime;
                }
            }
        }

        // ATTAQUE DISTANCE
        if (Input.GetKeyDown(KeyCode.KeypadPlus) && !IsPrimaryPlayer || Input.GetKeyDown(KeyCode.E) && IsPrimaryPlayer)
        {
            Debug.Log("Attack from X button");
            if (_isGoingRight)
            {
                // The arrow starts 100 × fixedDeltaTime ahead (2 units at a 0.02 s step) and
                // shares this fighter's parent, so its Start finds the GameManager.
                var obj = Instantiate(DistantWeaponPrefab, transform.position + new Vector3(100.00f, 0.00f) * Time.fixedDeltaTime, DistantWeaponPrefab.transform.rotation, transform.parent);
                obj.GetComponent<ArrowManagementScript>().whereIsGoing = "IsGoingRight";
            }

            if (_isGoingLeft)
            {
                var obj = Instantiate(DistantWeaponPrefab, transform.position + new Vector3(-100.00f, 0.00f) * Time.fixedDeltaTime, DistantWeaponPrefab.transform.rotation, transform.parent);
                // For a rotation purely about z, negating z reverses its angle, which mirrors the
                // prefab's tilt for a leftward shot.
                obj.transform.rotation = new Quaternion(obj.transform.rotation.x, obj.transform.rotation.y, -obj.transform.rotation.z, obj.transform.rotation.w);
                obj.GetComponent<ArrowManagementScript>().whereIsGoing = "IsGoingLeft";
            }
            // The flag blocks input until DistantAttack's state exit clears it.
            _animator.SetBool("IsAttackDistant", true);
            _animator.Play("DistantAttack");
        }

        // ATTAQUE MELEE
        if (Input.GetKeyDown("[0]") && !IsPrimaryPlayer || Input.GetKeyDown(KeyCode.A) && IsPrimaryPlayer) 
        {
            Debug.Log("Attack from Y button");
            // The flag locks input through IsAttacking and makes contact triggers deal damage
            // until MeleeAtack clears it.
            _animator.SetBool("IsAttackMelee", true);
            _animator.Play("MeleeAttack");
        }
    }

    /// <summary>
    /// Raises the body 1.2 units in one step, not scaled by frame time.
    /// </summary>
    public void JumpAnim()
    {
        rb2D.position += new Vector2(0.00f, 1.2f);
    }

    private void MoveHero()
    {
        Vector2 moveInput = new Vector2(0.00f, 0.00f);

        // DROITE
        if (Input.GetKey(KeyCode.RightArrow) && !IsPrimaryPlayer)
        {
            // Moves 1 unit a second, whatever the frame rate.
            rb2D.position += new Vector2(1.00f, 0.00f) * Time.deltaTime;
            _isGoingLeft = false;
            _isGoingRight = true;

            //Animation course
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
            {
                // Run is not started over Jump, so moving in the air does not cut the jump
                // animation.
                if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
                {
                    _animator.Play("Run");
                }
            }
        }

        if (Input.GetKey(KeyCode.D) && IsPrimaryPlayer)
        {
            rb2D.position += new Vector2(1.00f, 0.00f) * Time.deltaTime;
            _isGoingLeft = false;
            _isGoingRight = true;

            //Animation course
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
            {
                if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
                {
                    _animator.Play("Run");
                }
            }
        }

        // GAUCHE
        if (Input.GetKey(KeyCode.LeftArrow) && !IsPrimaryPlayer)
        {
            rb2D.position += new Vector2(-1.00f, 0.00f) * Time.deltaTime;
            _isGoingLeft = true;
            _isGoingRight = false;

            //Animation course
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
            {
                if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
                {
                    _animator.Play("Run");
                }
            }
        }

        if (Input.GetKey(KeyCode.Q) && IsPrimaryPlayer)
        {
            rb2D.position += new Vector2(-1.00f, 0.00f) * Time.deltaTime;
            _isGoingLeft = true;
            _isGoingRight = false;

            //Animation course
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
            {
                if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
                {
                    _animator.Play("Run");
                }
            }
        }
        if (moveInput.x != 0 || moveInput.y != 0)
        {
            Debug.Log(moveInput);
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A pickup heals this fighter's own slider by 10, capped at 100. It then hides the item
        // and resets pelucheSpawned so GameManager spawns another on the next frame.
        if (collision.tag == "Peluche")
        {
            if (IsPrimaryPlayer)
            {
                _gameManager.UpdateHeroLife(10);
            }
            else
            {
                _gameManager.UpdateBossLife(10);
            }
            collision.GetComponent<SpriteRenderer>().enabled = false;
            collision.GetComponent<PolygonCollider2D>().enabled = false;
            _gameManager.pelucheSpawned = "Non";

        }
        // RECEVOIR DEGAT
        if (collision.name == "Heros_2" && IsAttacking() && IsPrimaryPlayer)
        {
            _gameManager.UpdateBossLife(-10);
        }
        if (collision.name == "Heros" && IsAttacking() && !IsPrimaryPlayer)
        {
            _gameManager.UpdateHeroLife(-10);
        }
        // The else-if chain below hangs off this test, so GroundSurface and BossAttack are checked
        // only when this branch is not taken.
        if (collision.tag == "BadGuy" && IsAttacking())
        {
            _gameManager.UpdateBossLife(-10);
        }

        //RESET SAUT
        else if (collision.tag == "GroundSurface")
        {
            _isOnGround = true;
            _isDoubleJumped = false;
            Debug.Log(collision.tag + " Double Jump reload");
        }
        else if(collision.tag == "BossAttack")
        {
            Debug.LogError("AIE");
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "GroundSurface")
        {
            // After walking off an edge, the first press in the air counts as the double jump,
            // which leaves a single air jump.
            _isOnGround = false;
        }
        Debug.Log(" Exit " + collision.name);
    }


}
