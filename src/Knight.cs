/*
 * Knight runs an auto-running player character. Each frame, Update reads touch and keyboard input
 * and applies dashes and jumps (ground, wall and extra air jumps) to a velocity vector. It then
 * adds gravity or wall glide and passes the velocity, scaled by frame time, to
 * CharacterController2D.move. Trigger callbacks from the controller decide deaths and enemy kills.
 * A kill made during the immunity window that a dash opens grows a combo, and Update turns the
 * combo into a score once comboTimer drops below zero. The state field picks Update's Dead,
 * Tutorial or Alive branch, and Respawn sets Alive or Tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Dallevex.Generic;

[RequireComponent (typeof (CircleCollider2D))]
public class Knight : Singleton<Knight> {

	/// <summary>
	/// Result of GetTouchAction: a touch on the right half of the screen is Right (dash), the left
	/// half is Left (jump).
	/// </summary>
	public enum TouchAction {
		None,
		Left,
		Right
	}

    public Animator spriteAnimator;
    public List<Animator> Skins;

    /// <summary>
    /// Combo multiplier, reset to 1 when cashed; each kill while comboCount is at least 1
    /// multiplies it by 1.15, as long as it is below 2.2.
    /// </summary>
    public float combo;
    public int comboCount = 0;
    /// <summary>
    /// Set to 0.9 on each kill; it counts down at full rate on the ground and at a quarter rate in
    /// the air.
    /// </summary>
    public float comboTimer;
    float lastComboTimer;

    public enum playerState {
		Alive,
		Dead,
		Tutorial
	};
	
	#region Public variables
	public float currentLerpTime = 0f;
	public float gravity = -40f;
	public float wallGlideGravity = -8f;
	public float wallJumpSpeed = -8f;
	public float runSpeed = 5f;
	public float groundDamping = 20f; // how fast do we change direction? higher means faster
	public float inAirDamping = 5f;
	public float jumpHeight = 3f;

    /// <summary>
    /// Jumps used since last grounded; grounded frames reset it to 0 and each enemy kill lowers it
    /// by one, refunding an air jump.
    /// </summary>
    public int jumpMultiMax = 2;
    public int jumpMultiCurrent = 0;

	/// <summary>
	/// Added to runSpeed as horizontal speed when a dash fires.
	/// </summary>
	public float attackLength = 100f;

    /// <summary>
    /// Reset to 0 on every grounded frame; a dash fires only while attackMultiCurrent is below
    /// attackMultiMax.
    /// </summary>
    public int attackMultiMax = 2;
    public int attackMultiCurrent = 0;

	[HideInInspector]
	float normalizedHorizontalSpeed = 0f;

	// Move Variables
	public bool autoRun = true;
	// Jump variables
	public bool wallJump = true;
	public bool wallGlide = true;
	public bool wallActionsRequiresWalkTowardsWall = true;
	#endregion

	// Other private variables
	private CharacterController2D _controller;
	private RaycastHit2D _lastControllerColliderHit;
	private Vector3 _velocity;
    private int deathImmunity;
    /// <summary>
    /// X position from the previous Alive frame, used to detect the character standing still.
    /// </summary>
    private float lastPosition;

    public playerState state;
    public Animator flash;

    public AudioSource audioDash;
    public AudioSource audioJump;
    public AudioSource audioKill;
    public AudioSource audioDeath;

    public AudioSource audioRun;

    playerState prevState;

    public Transform skinGO;

    public int amountDashes;
    public int amountJumps;

    public int lives;

    public bool immune = false;
    /// <summary>
    /// A dash sets this to 0.35 s; Update derives immune from it being positive, then subtracts
    /// frame time at the end of the frame.
    /// </summary>
    public float immuneTime = 0f;


	/// <summary>
	/// True only while the controller reports a wall, wall jump is on and, if required, horizontal
	/// input points the way the character faces.
	/// </summary>
	public bool CanWallJump {
		get {
			bool willWallJump = wallActionsRequiresWalkTowardsWall ? IsWalkingTowardsFacingDirection : true;
			return _controller.isWalled && wallJump && willWallJump;
		}
	}

	public bool CanWallGlide {
		get {
			bool willWallGlide = wallActionsRequiresWalkTowardsWall ? IsWalkingTowardsFacingDirection : true;
			return _controller.isWalled && wallGlide && willWallGlide;
		}
	}

    /// <summary>
    /// Swaps between existing skin objects by hiding the current animator and showing a random
    /// entry of Skins.
    /// </summary>
    public void equipSkin () {
        spriteAnimator.gameObject.SetActive(false);
        spriteAnimator = Skins.GetRandom();
        spriteAnimator.gameObject.SetActive(true);

    }

    /// <summary>
    /// Destroys the current skin object and instantiates the Skins entry at index under skinGO at
    /// local height 0.55; its AudioSource is muted when the audio setting is off.
    /// </summary>
    public void equipSkin (int index) {
        if (spriteAnimator != null) {
            Destroy(spriteAnimator.gameObject);
        }
        spriteAnimator = Instantiate(Skins.ElementAt(index), new Vector3(skinGO.position.x, 0.55f, skinGO.position.z), Quaternion.identity);
        spriteAnimator.transform.parent = skinGO;
        spriteAnimator.transform.localPosition = new Vector3(0f, 0.55f, 0f);
        spriteAnimator.GetComponent<AudioSource>().mute = !MainManager.Instance.audioSettingBool;
    }

	/// <summary>
	/// A positive x scale means facing right, so right input is needed; otherwise left input is
	/// needed. Zero input gives false either way.
	/// </summary>
	public bool IsWalkingTowardsFacingDirection {
		get {
			return transform.localScale.x > 0 ? Input.GetAxis("Horizontal") > 0 : Input.GetAxis("Horizontal") < 0;
		}
	}

	#region Standard Unity methods

	/// <summary>
	/// The trigger-stay event is routed to the enter handler, so its checks repeat every frame
	/// while overlapping, not just on first contact.
	/// </summary>
	void Awake(){
        if (spriteAnimator == null) {
            equipSkin(0);
        }
        _controller = GetComponent<CharacterController2D>();

		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerStayEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;
        state = playerState.Dead;
        lives = 1;


	}

	void Update() {
        immune = immuneTime > 0;
        lastComboTimer = comboTimer;

		// Starting from the controller's velocity keeps momentum between frames.
		_velocity = _controller.velocity;
	
		if (_controller.isGrounded){
            _velocity.y = 0;
            comboTimer -= Time.deltaTime;
            jumpMultiCurrent = 0;
            attackMultiCurrent = 0;
        }
        else {
            comboTimer -= Time.deltaTime / 4f;
        }

        if (comboTimer < 0) {

            // Example: three kills give combo 1, then 1.15, then 1.3225 with comboCount 3, so
            // score = (int)(0.3225*10*3) = 9. A single kill leaves combo at 1, so nothing is
            // reported.
            int score = (int)((combo - 1) * 10 * comboCount);

            if (score > 0) {
                UIManager.Instance.comboMeter.finalScore(score);
                SpawnManager.Instance.gotCombo(score);
            }
           


            combo = 1;
            comboCount = 0;
        }

        // Dead: no horizontal movement, only falling under gravity until grounded.
        if (state == playerState.Dead) {
            spriteAnimator.SetBool("Dead", true);

            if (!_controller.isGrounded) {
                _velocity.y += gravity * Time.deltaTime;
            }

            _velocity.x = 0;
        }
        else if (state == playerState.Tutorial) {
            spriteAnimator.SetBool("Dead", false);

            spriteAnimator.SetBool("Idle", true);
            _velocity.x = 0;
        }
        else if (state == playerState.Alive) { 
        if (transform.position.y < -20) {
            death();
        }
		spriteAnimator.SetBool("Dead", false);
        spriteAnimator.SetBool("Idle", false);
        deathImmunity--;
        // Moving less than 0.001 on x since the last frame past x = 5 counts as being blocked,
        // which kills the auto-running character.
        if (transform.position.x - lastPosition < 0.001f && transform.position.x - lastPosition > -0.001f) {
            if (transform.position.x > 5) {
                death();
            }
        }
        lastPosition = transform.position.x;

        float hurl = 0f;
        TouchAction action = GetTouchAction();
		if (action == TouchAction.Right || Input.GetKeyDown(KeyCode.RightControl) ||  Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.F)){
            if (attackMultiCurrent < attackMultiMax) {
                immuneTime = 0.35f;
                hurl = attackLength;
                spriteAnimator.SetTrigger("Attack");
                audioDash.Play();
                amountDashes++;
                immune = true;
                currentLerpTime = 0.45f;
            }


        }

		// Checks run in order: ground jump, then wall jump, then extra air jump. A wall jump does
		// not use up a jump, and its negative hurl pushes the character backwards. Jump speed is
		// sqrt(2*3*40) ≈ 15.5 with the default values.
		if (action == TouchAction.Left || Input.GetKeyDown(KeyCode.Space)){
			
			if(_controller.isGrounded){
				_velocity.y = Mathf.Sqrt( 2f * jumpHeight * -gravity );
                jumpMultiCurrent++;
                 audioJump.Play();
                amountJumps++;

            }
            else if (CanWallJump) {
                _velocity.y = Mathf.Sqrt(2f * jumpHeight * -gravity);
                hurl = wallJumpSpeed;
                spriteAnimator.SetTrigger("DoubleJump");
                audioJump.Play();
            }
            else if (jumpMultiCurrent < jumpMultiMax) {
                _velocity.y = Mathf.Sqrt(2f * jumpHeight * -gravity);
                jumpMultiCurrent++;
                spriteAnimator.SetTrigger("DoubleJump");
                audioJump.Play();
                amountJumps++;

            }
		}
		

		normalizedHorizontalSpeed = 1;

        // On slow frames (over 0.035 s) a dash sets the speed outright; otherwise speed is held at
        // least at runSpeed, or it decays by 50 per second. The over-0.02 block below also runs on
        // these frames.
        if (Time.deltaTime > 0.035) {
            if (hurl > 0) {
                _velocity.x = runSpeed + hurl;
            }
            if (_velocity.x < runSpeed) {
                _velocity.x = runSpeed;
            }
            else {

                _velocity.x -= Time.deltaTime * 50;
            }
            

        }
        // On frames over 0.02 s the speed eases toward 1.5 times the target, and any excess above
        // runSpeed greater than 1 is cut by 110 per second.
        if (Time.deltaTime > 0.02) {
            if (hurl > 0) {
                _velocity.x = runSpeed + hurl;
            }
            else {
                _velocity.x = Mathf.Lerp(_velocity.x, (normalizedHorizontalSpeed + hurl) * runSpeed * 1.5f, Time.deltaTime * 5.5f);
            }


            if (_velocity.x > runSpeed) {
                if (_velocity.x - runSpeed > 1) {
                    _velocity.x -= Time.deltaTime * 110;
                }
            }

        }
        else { 
		    // On fast frames the speed eases toward (1 + hurl) * runSpeed; a dash with hurl 100
		    // targets 505 at rate 11 * deltaTime.
		    _velocity.x = Mathf.Lerp( _velocity.x, (normalizedHorizontalSpeed + hurl) * runSpeed, Time.deltaTime * 11f );
        }

        // While gliding on a wall, a fall is replaced by a small fixed downward speed; rising
        // still uses normal gravity.
        if (CanWallGlide) {
            
            if (_velocity.y < 0) {
                _velocity.y = wallGlideGravity * Time.deltaTime;
            }
            else {
                _velocity.y += gravity * Time.deltaTime;
            }
        }
        else {
            _velocity.y += gravity * Time.deltaTime;
        }


        
        }
        // This runs outside the state branches, so a dead character still falls onto the ground.
        _controller.move( _velocity * Time.deltaTime );

        spriteAnimator.SetFloat("Speed", Mathf.Abs(_velocity.x));
        spriteAnimator.SetBool("Grounded", _controller.isGrounded);

        prevState = state;

        immuneTime -= Time.deltaTime;

        UIManager.Instance.displayComboUi(combo, comboTimer, comboCount);
    }

    IEnumerator ImmuneCountdown(float time) {
        yield return new WaitForSeconds(time);
        immune = false;
    }

    /// <summary>
    /// The first touch that began this frame decides the action; later touches are ignored.
    /// </summary>
    TouchAction GetTouchAction() {
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				return (touch.position.x > Screen.width / 2) ? TouchAction.Right : TouchAction.Left;
			}
		}
		return TouchAction.None;
	}

    /// <summary>
    /// Returns to the local origin alive with one life, equipping skin 0 if none is set.
    /// </summary>
    public void Respawn () {

        if (spriteAnimator == null) {
            equipSkin(0);
        }

        state = playerState.Alive;
        transform.localPosition = Vector2.zero;
        deathImmunity = 2;
        lives = 1;

    }

    /// <summary>
    /// With played false, the character respawns in Tutorial, standing still; this overload does
    /// not equip a skin.
    /// </summary>
    public void Respawn(bool played) {

        if (played) {
            state = playerState.Alive;
        }
        else {
            state = playerState.Tutorial;
        }

        transform.localPosition = Vector2.zero;
        deathImmunity = 2;
        lives = 1;

    }

	#region Event Listeners

	void onControllerCollider( RaycastHit2D hit ) {
     
        }

	/// <summary>
	/// Freezes the game by busy-waiting 50 ms of real time with timeScale 0, which blocks the main
	/// thread; p is not read.
	/// </summary>
	void Pause(int p)
    {
        Debug.Log("TIME STOP");
        Time.timeScale = 0F;
        var pauseEndTime = Time.realtimeSinceStartup + 0.05f;
        while (Time.realtimeSinceStartup < pauseEndTime) {;}
        Time.timeScale = 1;
    }

    /// <summary>
    /// Only an Alive character reacts. Arrows are removed on contact even when immune. Touching an
    /// Enemy or EnemyKill object kills unless immune, while an EnemyHitbox touched during immunity
    /// is a kill.
    /// </summary>
    void onTriggerEnterEvent(Collider2D col){
        if (state == playerState.Alive)
        {
            if (col.CompareTag("Arrow"))
            {
                if (!immune)
                {
                    death();
                }
                col.gameObject.SetActive(false);
            }
            if (col.CompareTag("EnviromentKill"))
            {
                if (!immune)
                {
                    death();
                }
            }

            if (col.CompareTag("EnemyAttackTrigger")) {
                Debug.Log("ENTERERD ANIM TRIGGER");
                col.GetComponentInParent<EnemyMeleeAnimatorTrigger>().animateAttack();
            }

            if (col.CompareTag("Enemy"))
            {
                if (!immune)
                {
                    death();
                }
            }

            if (col.CompareTag("EnemyHitbox"))
            {
                if (immune)
                {
                    // The first kill only shows the meter inactive; the second kill starts growing
                    // the multiplier and activates the meter.
                    if (comboCount >= 1 && combo < 2.2f)
                    {
                        combo = combo * 1.15f;
                        if (comboCount == 1) {
                            UIManager.Instance.comboMeter.activate(true);
                        }
                    }
                    else if (comboCount < 1) {
                        UIManager.Instance.comboMeter.activate(false);
                    }
                    comboCount++;

                    comboTimer = 0.9f;
                    // Enemy.death returns an object that is destroyed after 1.5 s.
                    var clone = col.GetComponentInParent<Enemy>().death();
                    Destroy(clone, 1.5f);
                    audioKill.Play();
                    jumpMultiCurrent--;

                    SpawnManager.Instance.killedEnemy();
                    flash.SetTrigger("Flash");
                    
                }
             


            }
        }
    }



    void onTriggerStayEvent( Collider2D col ) {

    }

	void onTriggerExitEvent( Collider2D col ) {
	}

    /// <summary>
    /// Sets Dead with zero lives and tells SpawnManager the game is over.
    /// </summary>
    void death() {
        audioDeath.Play();
        state = playerState.Dead;
        lives = 0;
        Debug.Log("Died :(");
        SpawnManager.Instance.gameOver();


    }

    /// <summary>
    /// Same score formula as the timer-expiry branch in Update, letting other code cash the combo
    /// at once and reset it.
    /// </summary>
    public void getComboScore () {
        int score = (int)((combo - 1) * 10 * comboCount);
        if (score > 0) {
            UIManager.Instance.comboMeter.finalScore(score);
            SpawnManager.Instance.gotCombo(score);
        }
        combo = 1;
        comboCount = 0;
    }



	#endregion

	#endregion
}
