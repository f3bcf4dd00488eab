/*
 * Moves the player with a CharacterController from joystick input read through GameManager.
 * Direction comes from the camera's yaw, and speed, grounding and jump state are fed to the weapon
 * root's Animator. It sets running, which genericShooter reads every frame to allow or block
 * firing. Health is kept in two separate values: ApplyDamagetoPlayer drives the health UI and the
 * death sequence, while DamagePlayer only lowers hitpoints and sets IsDead.
 */
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class playercontroller : MonoBehaviour
{
    public Transform mycamera;
    private Transform reference;
    private float stepinterval;
    public AudioClip[] footSounds;
    public AudioClip[] Jumpsounds;
    public AudioClip[] Hurtsounds;

    private float moveAmount;
    private Vector3 right;
    public Transform weaponRoot;

    private float movespeed;

    public bool running;
    public AudioSource myAudioSource;
    public AudioSource Hurtsoundsource;
    /// <summary>
    /// When set, walking speed ramps up for the animator and footsteps. No Move call is made in
    /// that branch.
    /// </summary>
    public bool mb_AutoMove;
    public Virtualjoystick _Joystickinput;
    public static playercontroller _instance;

    public bool Finalbulletnow;
    public bool IsDead;   

    [Header("======== Particle Region ==========")]
    public GameObject[] mg_Particles;

    #region MyFields
    public GameObject Lookobj;
    public Animator Playercamanim;

    #region Controller_Fields
    public CharacterController controller;
    Animator animator;
    Vector3 targetDirection;
    float hor, ver;
    public float jumpHeight = 2;
    public float jumpinterval = 1.5f;
    float nextjump = 1.2f;
    public float hitpoints = 100.0f;
    //foot control
    float nextstep = 0.5f;
    public float gravity = 20.0f;
    public float rotatespeed = 4.0f;
    public float speed = 4f;
    public float runspeed = 8f;
    public float dampTime = 2f;
    public float smoothSpeed = 2f;
    Vector3 forward = Vector3.forward;
    Vector3 moveDirection = Vector3.zero;
    #endregion
    
    public bool canrun = true;
    public bool isenabled = true;
    
    [Header("======== Health Values ==========")]

    public float _fMaxHealth = 100;
    public float _fCurrentHealth;

    #endregion

    void Awake()
    {
        // An empty helper object that holds only the camera's yaw, so movement stays flat when the
        // camera pitches.
        reference = new GameObject().transform;
		controller = GetComponent<CharacterController>();
        _instance = this;
        _fCurrentHealth = _fMaxHealth;

        //Set Levels rain/snow
        if (SceneManager.GetActiveScene().name == "Snow_19")
        {
            // Index 0 is the snow effect and index 1 is rain. Both entries must be assigned for
            // the levels that use them.
            mg_Particles[0].SetActive(true);
        }
        else if (StaticVariables._iRainyLevels.Contains(StaticVariables.mi_CurrentLevel))
        {
            mg_Particles[1].SetActive(true);
        }
    }

    /// <summary>
    /// The starting auto-move speed, raised each physics step until it reaches 8.
    /// </summary>
    private float _walkspeed = 6;

    #region Methods
    public void ApplyDamagetoPlayer(int _val)
    {
        // Once health reaches zero, further damage is ignored, so the death sequence runs only
        // once.
        if (_fCurrentHealth <= 0)
        {
            return;
        }

        // For example, 10 health taking 25 damage drops to −15, is reported to the UI as −15, and
        // is then set to 0.
        _fCurrentHealth -= _val;
        InGameUIHandler._instance.Update_PlayerHealth((int)_fCurrentHealth);

        if (_fCurrentHealth <= 0)
        {
            _fCurrentHealth = 0;
            Debug.Log("---- Player Died");
            InGameUIHandler._instance.Show_Scratch();
            Camera.main.GetComponent<CameraFilterPack_Color_RGB>().enabled = true;
            // GameManager's Call_LF runs one second after death.
            GameManager._instance.Invoke("Call_LF", 1);
        }      
    }
    #endregion

    void FixedUpdate()
    {
        reference.eulerAngles = new Vector3(0, mycamera.eulerAngles.y, 0);
        forward = reference.forward;
        // This is forward rotated a quarter turn clockwise about Y: forward (0,0,1) gives right
        // (1,0,0).
        right = new Vector3(forward.z, 0, -forward.x);
        hor = GameManager._instance.scr_Joystick.Horizontal();
        ver = GameManager._instance.scr_Joystick.Vertical();
       
        animator = weaponRoot.GetComponent<Animator>();

        // At full stick on both axes this vector has length √2, so diagonal input moves faster.
        targetDirection= hor * right + ver * forward;

        if(isenabled)
        {
			// The auto-move branch below turns the controller off whenever mb_AutoMove is false,
			// so it is switched back on here every step before moving.
			controller.enabled = true;
			Vector3 temp = controller.velocity;
			Vector3 horvelocity = new Vector3(temp.x, 0, temp.z);
			float mag = horvelocity.magnitude;

			animator.SetBool ("grounded", controller.isGrounded);
			// Faster movement gives shorter gaps between steps: a speed of 6 gives 0.5 s. At zero
			// speed the interval is infinite, but footsteps need at least 0.25.
			stepinterval = 3.0f / mag;
			animator.SetFloat ("speed", mag, dampTime, 1);
			// Speed is forced to 4 every step, so the public value set in the Inspector has no
			// lasting effect.
			speed = 4;
			Vector3 tempDirection = targetDirection;
			//base movement on ground
			if (controller.isGrounded) {
				//jump 
				if (Input.GetButton ("Jump")) {
					nextjump = Time.time + jumpinterval;
					moveDirection.y = jumpHeight;
					animator.SetBool ("jump", true);
				} else {
					animator.SetBool ("jump", false);
					// On the ground the fall speed starts again from one step of gravity.
					moveDirection.y = -gravity * Time.deltaTime;
				}
				//footsteps;
				if (mag >= 0.25f && !myAudioSource.isPlaying && Time.time > nextstep) {
					
					// A new footstep plays only when the previous one has finished and the
					// interval has passed.
					nextstep = Time.time + stepinterval;
					myAudioSource.clip = footSounds [Random.Range (0, footSounds.Length)];
					myAudioSource.pitch = 0.98f + 0.1f * Random.value;
					myAudioSource.Play ();
				}
			} else {
				//add gravity on air
				moveDirection.y -= gravity * Time.deltaTime;
				nextjump = Time.time + jumpinterval;
			}
			tempDirection *= speed;


			running = false;
			moveDirection.z = tempDirection.z;
			moveDirection.x = tempDirection.x;
			if (controller.enabled) {
				// The extra factor of 5 makes full stick move 4 × 5 = 20 units per second
				// horizontally.
				controller.Move (moveDirection * 5f * Time.deltaTime);
			}
			// This uses the velocity left by the Move above. Any speed over 2 counts as running
			// and blocks firing in genericShooter.
			if (controller.velocity.magnitude > 2) {
					running = true;
			}
		}

		if(mb_AutoMove)
        {
            controller.enabled = true;
            if (_walkspeed < 8)
            {
                // The speed grows by 4.5 per second and may overshoot 8 by at most one step's
                // increase.
                _walkspeed += 4.5f * Time.deltaTime;
            }
            animator.SetFloat ("speed", _walkspeed, dampTime, 0.4f);
            
            //footstep 
            if(_walkspeed >= 0.5f && !myAudioSource.isPlaying && Time.time > nextstep)
            {
                stepinterval = 3.0f / _walkspeed;
                nextstep = Time.time + stepinterval;
                myAudioSource.clip = footSounds[Random.Range(0, footSounds.Length)];
                myAudioSource.pitch = 0.98f + 0.1f * Random.value;
                myAudioSource.Play();
            }
        }
        else
        {
            controller.enabled = false;
        }
    }

	public void DamagePlayer(float damage = 1)
	{
        // Damage here is ignored after death or once the final bullet is in progress.
        if (IsDead || Finalbulletnow)
        {
            return;
        }

		hitpoints = hitpoints - damage;
        if (hitpoints <= 0)
        {
            //player is dead
            IsDead = true;
            Debug.Log("Dead now...");
        }
    }

    public void Enablefinalbulletnow()
    {
       
    }
}
