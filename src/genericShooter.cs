/*
 * Runs a first-person weapon. Each frame it reads the zoom slider, the player's running state and
 * the ammo counts, then moves the weapon between its rest, aim and retract positions, eases both
 * camera fields of view, and fires or reloads. Firing and reloading are both refused while any
 * legacy Animation clip plays, so the clips keep shots and reloads from overlapping. onstart
 * copies shot parameters to a raycastfire component, and fire() triggers that component by
 * message. CreateBullet cancels the pending OnShoot; until OnShoot runs again, the weapon shows
 * its meshes instead of the scope and skips automatic reloads.
 */
using UnityEngine;
using System.Collections;

public class genericShooter : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the most recently woken instance.
    /// </summary>
    public static genericShooter myScript;
    public Vector3 normalposition;
    public Vector3 aimposition;
    public float speed;
    public Transform player;
    public Transform weaponRoot;
    public bool twohanded;
    public AudioSource myAudioSource;
    public AudioSource fireAudioSource;
    public AudioClip emptySound;
    public AudioClip fireSound;
    public AudioClip readySound;
    public AudioClip reloadSound;
    public LayerMask mask;
    public AnimationClip fireAnim;
    public AnimationClip reloadAnim;
    public AnimationClip readyAnim;
    public GameObject shell;
    public Transform shellPos;
    public float shellejectdelay;
    public Transform muzzle;
    public GameObject SniperBullet;
    public Transform clipShell;
    public Vector3 retractPos;
    public Camera weaponcamera;
    /// <summary>
    /// Target fields of view for the main camera and the weapon camera. Update eases each camera
    /// toward its target instead of snapping to it.
    /// </summary>
    private float nextField;
    private float weaponnextfield;
    private bool retract;
    private bool isreloading;

    //auto fire 
    public Transform rayfirer;

    //control reload
    private float frame;
    /// <summary>
    /// frame (the reload clip's normalized time) and audioTime (the reload sound's position) are
    /// cached every Update. reload() can then resume an interrupted reload from the same point
    /// after onstart has stopped the animation.
    /// </summary>
    private float audioTime;

    //Variables Added
    public bool Is_Fire;
    /// <summary>
    /// fire() clears this flag and OnShoot sets it again DelayForShoot seconds later, which spaces
    /// out automatic shots.
    /// </summary>
    public bool Is_ReadyShoot;
    public float DelayForShoot;
    public GameObject Gun;
    public GameObject Scope;
    public GameObject Hands;
    public GameObject[] GunMesh;
    public bool Is_ZoomMode;
    public float ZoomMiltiplier;
    bool _isCamOn;

    //Bullet Follow Variables
    [Header("Bullet Follow Properties")]
    public GameObject Bullet;
    public Transform BulletPosition;
    public Transform[] CameraPosition;
    /// <summary>
    /// True from CreateBullet until OnShoot. While it is set the scope stays hidden and an empty
    /// magazine is not reloaded.
    /// </summary>
    bool isBulletMoving;
    public bool isRightplace;
    GameObject obj_BullettoFollow;

    //Check GUN variables
    public float aimFOV = 45f;
    public float normalFOV = 65f;
    public float weaponnormalFOV = 32f;
    public float weaponaimFOV = 20f;
    /// <summary>
    /// The number of rounds moved from ammo into currentammo per reload. reload() lowers it to ammo
    /// when fewer rounds remain, and the lowered value stays for later reloads.
    /// </summary>
    public int ammoToReload = 20;
    public int projectilecount = 1;
    /// <summary>
    /// Update switches this between spreadAim and spreadNormal, but raycastfire only receives the
    /// value in onstart.
    /// </summary>
    public float inaccuracy = 0.02f;
    public float spreadNormal = 0.08f;
    public float spreadAim = 0.02f;
    public float force = 500f;
    public float damage = 50f;
    public float range = 100f;
    public float smoothdamping = 2f;
    public float fireAnimSpeed = 1.1f;
    public int ammo = 200;
    public int currentammo = 20;
    /// <summary>
    /// canaim is false for the length of a reload. canfire is recomputed every Update from running,
    /// retract and ammo.
    /// </summary>
    private bool canaim = true;
    private bool canfire = true;
    private bool canreload = true;

    #region UnityMethod

    void Awake()
    {
        myScript = this;
    }

    void Start()
    {
        //every call must sync
        GetComponent<Animation>().Stop();
        onstart();
    }

    void Update()
    {
        //check audioTime
        audioTime = myAudioSource.time;

        //check reloadframe
        frame = GetComponent<Animation>()[reloadAnim.name].normalizedTime;

        //check speed
        var tempspeed = speed * Time.deltaTime;

        // Each frame closes a fixed fraction of the gap. At 60 fps the main camera covers about
        // 5/60, roughly 8%, of the remaining distance to nextField, so it eases out toward the
        // target.
        var tempfield = Mathf.Lerp(Camera.main.fieldOfView, nextField, Time.deltaTime * 5.0f);
        var tempweaponfield = Mathf.Lerp(weaponcamera.fieldOfView, weaponnextfield, Time.deltaTime * 2.0f);
        Camera.main.fieldOfView = tempfield;
        weaponcamera.fieldOfView = tempweaponfield;

        //get the playercontroller component
        var controller = player.GetComponent<playercontroller>();
        var run = controller.running;


        // Running blocks firing. canfire is set again every frame, so the checks below can only
        // lower it further.
        if (run)
        {
            canfire = false;
        }
        else
        {
            canfire = true;
        }


        // While retracting, the weapon slides toward retractPos at 5 units per second and cannot
        // fire.
        if (retract)
        {
            canfire = false;
            Debug.Log("-----");
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, retractPos, 5f * Time.deltaTime);

            //switch back the fov
            weaponnextfield = weaponnormalFOV;
            nextField = normalFOV;
        }
        var weaponsway = GetComponent<weaponSway>();

        // The slider at its maximum value of 1 or more turns on zoom mode. Without a ZoomSlider,
        // Is_ZoomMode keeps whatever SetZoom last set.
        if (ZoomSlider.myScript)
        {
            if (ZoomSlider.myScript.MySlider.gameObject.GetComponent<UnityEngine.UI.Slider>().value >= 1)
            {
                Is_ZoomMode = true;
            }
            else
            {
                Is_ZoomMode = false;
            }
        }

        // canaim is false during a reload, so a reload forces the rest pose even when zoom mode is
        // on.
        if (Is_ZoomMode && canaim)
        {
            //start aiming
            inaccuracy = spreadAim;
            weaponsway.doaim = true;
            //lerp closer to the aiming position
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, aimposition, tempspeed);
            //switch fov

            if (!isBulletMoving)
                StartCoroutine(CamSwitching(false, true));
            else
                StartCoroutine(CamSwitching(true, false));

            weaponnextfield = weaponaimFOV;
            nextField = aimFOV;

            // Aiming also stops the player controller from running.
            controller.canrun = false;
        }
        else
        {
            //cannot aim
            inaccuracy = spreadNormal;
            //stop aiming
            weaponsway.doaim = false;
            //lerp back
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, normalposition, tempspeed);
            //switch fov

            StartCoroutine(CamSwitching(true, false));

            weaponnextfield = weaponnormalFOV;
            nextField = normalFOV;

            controller.canrun = true;
        }

        // The magazine is empty. If the reserve is empty too, firing is refused and Fire1 plays
        // the empty click. Otherwise the magazine refills, unless a followed bullet is still in
        // flight.
        if (currentammo == 0 || currentammo <= 0)
        {
            //if my ammo is 0;
            if (ammo <= 0)
            {
                canfire = false;
                canreload = false;
                if (Input.GetButtonDown("Fire1"))
                {
                    myAudioSource.PlayOneShot(emptySound);
                }
                else
                {
                    // canreload ends up true on any frame in which Fire1 is not pressed.
                    canreload = true;
                }
            }
            else
            {
                //do reload
                if (!isBulletMoving)
                    reload();
            }
        }

        // Manual fire on F. fire() itself still refuses while any clip is playing.
        if (Input.GetKeyDown(KeyCode.F) && canfire && !isreloading)
        {    //user input
            //fire check
            fire();
        }

        // Held fire from CheckFire repeats a shot each time OnShoot restores Is_ReadyShoot.
        if (Is_Fire && Is_ReadyShoot && canfire)
        {
            //autofire check
            fire();
        }
    }
    #endregion

    #region Coroutines
    public IEnumerator CamSwitching(bool Is_CamState, bool Is_ScopeState)
    {
        // Update starts one of these every frame, so each switch lands 0.05 s after the frame that
        // requested it.
        yield return new WaitForSeconds(0.05f);

        _isCamOn = true;

        for (int i = 0; i < GunMesh.Length; i++)
        {
            // Objects without a MeshRenderer are skipped.
            if (GunMesh[i].GetComponent<MeshRenderer>() != null)
            {
                GunMesh[i].GetComponent<MeshRenderer>().enabled = Is_CamState;
            }
        }

        // The scope overlay is shown exactly when the gun meshes and hands are hidden by the aim
        // branch's call.
        InGameUIHandler._instance.mg_Scope.gameObject.SetActive(Is_ScopeState);
        Hands.GetComponent<SkinnedMeshRenderer>().enabled = Is_CamState;
    }
    #endregion

    public void OnShoot()
    {
        // This also clears isBulletMoving, which re-enables the scope view and automatic
        // reloading.
        Is_ReadyShoot = true;
        isBulletMoving = false;
    }

    /// <summary>
    /// This Function is set to be called from pause script to avoid Zoom
    /// </summary>
    public void SetZoom(bool Is_ZoomState)
    {
        // Update's slider check overwrites this on the next frame whenever a ZoomSlider exists.
        Is_ZoomMode = Is_ZoomState;
    }

    void onstart()
    {
        //stop all the sound
        myAudioSource.Stop();
        fireAudioSource.Stop();

        //stop retract
        retract = false;

        //custmize animation blending
        Animator anim = weaponRoot.GetComponent<Animator>();
        anim.SetBool("twohanded", twohanded);

        //change the parameter of projectile here
        raycastfire ray = rayfirer.GetComponent<raycastfire>();
        // These are copies of the current values. Later changes here reach raycastfire only on the
        // next onstart.
        ray.inaccuracy = inaccuracy;
        ray.damage = damage;
        ray.range = range;
        ray.force = force;
        ray.projectilecount = projectilecount;

        //if is reloading
        //sync every call
        GetComponent<Animation>().Stop();
        // frame and audioTime still hold the values from before the Stop above, so the reload
        // continues where it left off.
        if (isreloading)
        {
            reload();
        }
        else
        {
            //display the shell
            clipShell.gameObject.SetActive(true);

            //reset the sound
            myAudioSource.time = 0;
            myAudioSource.clip = readySound;
            myAudioSource.loop = false;
            myAudioSource.volume = 1.0f;
            myAudioSource.Play();
            GetComponent<Animation>().Play(readyAnim.name);
            // The ready clip now plays, so fire() still waits for it to finish.
            canfire = true;
        }
    }

    public void CheckFire(bool Is_FireInput)
    {
        // A release always counts, so fire never stays held after running or a reload.
        if (canfire && !isreloading || !Is_FireInput)
        {
            // The && binds first, so a release (false) is always accepted, while a press needs
            // canfire and no reload.
            Is_Fire = Is_FireInput;
        }
    }

    public void fire()
    {
        //if i am not playing any other animation
        if (!GetComponent<Animation>().isPlaying)
        {
            Is_ReadyShoot = false;
            // A later CreateBullet cancels this call.
            Invoke("OnShoot", DelayForShoot);

            //  activates the muzzleflash
            ParticleSystem[] muzzleflashes = muzzle.GetComponentsInChildren<ParticleSystem>();
            //Emit the muzzleflash particle
            foreach (ParticleSystem flash in muzzleflashes)
            {
                // One particle per flash system per shot.
                flash.Emit(1);
            }
            //use ray to launch the projectile
            raycastfire ray = rayfirer.GetComponent<raycastfire>();
            ray.SendMessage("fire", SendMessageOptions.DontRequireReceiver);

            // The pitch set below ranges from 0.98 to 1.08.
            fireAudioSource.clip = fireSound;
            //add some randomness to the sound
            fireAudioSource.pitch = 0.98f + 0.1f * UnityEngine.Random.value;
            fireAudioSource.Play();
            //fire animation 
            GetComponent<Animation>()[fireAnim.name].speed = fireAnimSpeed;
            GetComponent<Animation>().Play(fireAnim.name);
            currentammo--;
            //start showell
            StartCoroutine(ejectshell(shellejectdelay));
            // Emptying the magazine drops held fire and starts a reload right away. That reload
            // goes through reload()'s checks, so it waits while the fire clip plays.
            if (currentammo <= 0)
            {
                Is_Fire = false;
                //finally we need to reload
                reload();
                print("Reloading Here");
            }
        }
    }

    void reload()
    {
        //original reload;
        if (!GetComponent<Animation>().isPlaying && canreload)
        {

            // A resumed reload (see onstart) has already moved its rounds.
            var resumed = isreloading;

            //get the realanimation time to resume sync
            var realtime = GetComponent<Animation>()[reloadAnim.name].length * frame;

            // The wait covers only the unplayed remainder. For example, a 2 s clip at frame 0.4
            // gives realtime 0.8, so the reload state lasts 1.2 s and the clip shell stays hidden
            // for 1.0 − 0.8 = 0.2 s.
            StartCoroutine(setreload(GetComponent<Animation>()[reloadAnim.name].length - realtime));
            StartCoroutine(deactivateShell((GetComponent<Animation>()[reloadAnim.name].length * 0.5f) - realtime));
            myAudioSource.clip = reloadSound;
            myAudioSource.loop = false;
            myAudioSource.volume = 1.0f;
            //set the audiotime to resume sync
            myAudioSource.time = audioTime;
            myAudioSource.Play();
            // The clip and the sound are both set to the saved positions so they stay in step when
            // the reload is resumed.
            GetComponent<Animation>()[reloadAnim.name].time = realtime;
            GetComponent<Animation>().Play(reloadAnim.name);

            //clamp the value
            ammoToReload = Mathf.Clamp(ammoToReload, ammoToReload, ammo);

            // The clamp above takes the smaller of ammoToReload and ammo, so 20 with 15 in reserve
            // becomes 15. A fresh reload then moves the rounds, for example ammo 200 and
            // currentammo 0 become 180 and 20. A resumed reload skips this step because the first
            // call already moved them.
            if (!resumed)
            {
                ammo -= ammoToReload;
                currentammo += ammoToReload;
            }
        }
    }

    void doRetract()
    {
        retract = true;
    }

    void doNormal()
    {
        retract = false;
        // Leaving retract re-runs the setup, which resumes a pending reload or plays the ready
        // clip.
        onstart();
    }

    IEnumerator ejectshell(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        var shellInstance = (GameObject)Instantiate(shell, shellPos.transform.position, shellPos.transform.rotation);
        // The shell is pushed mostly upward with some sideways force, relative to its spawn
        // rotation, and given spin.
        shellInstance.GetComponent<Rigidbody>().AddRelativeForce(20, 80, 0);
        shellInstance.GetComponent<Rigidbody>().AddRelativeTorque(35, 45, 0);
    }

    IEnumerator deactivateShell(float waitTime)
    {
        // The clip shell is hidden from the start of the reload until its halfway point.
        clipShell.gameObject.SetActive(false);
        yield return new WaitForSeconds(waitTime);
        clipShell.gameObject.SetActive(true);
    }

    IEnumerator setreload(float waitTime)
    {
        // These run synchronously inside StartCoroutine, which is why reload() reads isreloading
        // before starting this coroutine.
        isreloading = true;
        canaim = false;
        yield return new WaitForSeconds(waitTime);
        isreloading = false;
        canaim = true;
    }

    public void CreateBullet(Vector3 posToMove)
    {
        isBulletMoving = true;

        // The bullet starts under BulletPosition's parent, so it moves with the weapon at speed 3
        // until SetToMoveCamera detaches it.
        GameObject go_CreateBullet = Instantiate(Bullet, BulletPosition.position, Quaternion.identity) as GameObject;
        go_CreateBullet.GetComponent<BulletControl>()._posToMove = posToMove;
        go_CreateBullet.transform.parent = BulletPosition.transform.parent;
        go_CreateBullet.GetComponent<BulletControl>()._BulletHitValue = 25;
        go_CreateBullet.GetComponent<BulletControl>().isMoveBullet = true;
        go_CreateBullet.GetComponent<BulletControl>()._speed = 3;
        go_CreateBullet.gameObject.SetActive(true);

        // Cancelling this leaves Is_ReadyShoot false, so automatic fire waits until OnShoot is
        // called again.
        CancelInvoke("OnShoot");

        // The index ranges from 0 to Length−1. Index 0 marks the camera as not in the right place,
        // and every other index marks it as right.
        int x = Random.Range(0, CameraPosition.Length);
        if (x == 0)
        {
            isRightplace = false;
        }
        else
        {
            isRightplace = true;
        }
        CameraSmoothFollow._instance.transform.position = CameraPosition[x].position;
        CameraSmoothFollow._instance.transform.rotation = CameraPosition[x].rotation;
        CameraSmoothFollow._instance.transform.GetComponent<Camera>().fieldOfView = 15;
        obj_BullettoFollow = go_CreateBullet;

        if (CameraSmoothFollow._instance)
        {
            CameraSmoothFollow._instance.SetCameraMovementStatus(true, go_CreateBullet.transform, CameraSmoothFollow.eCameraMode.MoveCamera);
        }

        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Stop_AllSounds();
            Sound_Manager._instance.Sound_BulletMove.Play();
        }

        // After one second the bullet is released and sped up, and the camera switches mode.
        Invoke("SetToMoveCamera", 1);
    }

    void SetToMoveCamera()
    {
        obj_BullettoFollow.transform.parent = null;
        // The speed jumps from 3 to 60 once the bullet leaves the weapon's hierarchy.
        obj_BullettoFollow.GetComponent<BulletControl>()._speed = 60f;

        if (CameraSmoothFollow._instance)
        {
            CameraSmoothFollow._instance.SetCameraMovementStatus(true, obj_BullettoFollow.transform, CameraSmoothFollow.eCameraMode.CP3);
        }
    }
}
