/*
 * Drives one dinosaur in a sniper level. Each frame, Update sends m_DinoState to the Animator. A
 * ground dino that may move then steps toward either the player or mt_TargetPos, and switches to
 * run speed once the level's alert flag is set. Reaching the player or the target clears
 * mb_CanMove and leads to an attack, idle or level-failed outcome. Apply_Damage handles hits: it
 * lowers health, picks the death state and shot name from the hit zone, disables colliders, asks
 * the level to recheck targets and destroys the object. Flying dinos skip the ground logic and run
 * the Check_FlyingBehavior coroutine, which Apply_Damage stops on death.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DinoBehaviourHandlerOld : MonoBehaviour {
	/// <summary>
	/// Flying dinos return early from Start and Update, so their movement comes only from iTween,
	/// hoMove and the flying coroutine.
	/// </summary>
	public bool Is_FlyingDino;
	/// <summary>
	/// Values are cast to int and sent as the Animator's AnimCount parameter, so this order fixes
	/// the numbers the animator sees: Idle is 0, Attack is 4 and Died_H is 7.
	/// </summary>
	public enum e_DinoState
	{
		Idle = 0,
		Walk,
		Run,
		Eat,
		Attack,
		Hurt,
		Died_N,
		Died_H

	}
	public e_DinoState 	m_DinoState;

	public enum e_DinoBihaviour{
		RunAway = 0,
		AttacktoPlayer,
		AttacktoCivilian
	}
	/// <summary>
	/// Decides what happens when the dino reaches mt_TargetPos; only AttacktoPlayer makes it chase
	/// mg_Player instead.
	/// </summary>
	public e_DinoBihaviour m_DinoBehaviour;
	/// <summary>
	/// When set, Start makes the dino run at once, and movement toward the target uses run speed
	/// even before the level alert.
	/// </summary>
	public bool mb_RespondinStart;
	public GameObject  mg_Player;

	public Animator m_Animator;
	public float 	mf_HealthVal;
	public Collider[] m_Colliders;

	[Header("RunAway_Obj's")]
	public Transform  mt_TargetPos;
	public float 	  mf_WalkSpeed;
	public float 	  mf_RunSpeed;
	/// <summary>
	/// Height captured in Start or Alert; AttackToPlayer holds the dino at this y while it follows
	/// the player's x and z.
	/// </summary>
	private float 	  Yval;

	[Header("Attck_Obj's")]
	public float 	  mf_DistoAttack;

	/// <summary>
	/// Gates all ground movement in Update; it is cleared on arrival or by Make_Idle and set again
	/// by Alert.
	/// </summary>
	[HideInInspector] public bool mb_CanMove;

	private Vector3 _relativepos;
	private float 	Distance;

	[Header("Blood Effects")]
	public  GameObject obj_HitBloodProjector;
	private	GameObject _bloodEffect;
	private GameObject _bloodProjector;
	public 	GameObject BloodPart;


	[Header(" Dino_Organs")]
	public Material mat_Transparancy,mat_Normal;
	public GameObject mg_Brain,mg_Heart,mg_Lungs;
	public bool mb_Brain,mb_Heart,mb_Lungs;

	[Header("Flying Dino Properties :")]
	public Transform mt_FlyPos;
	/// <summary>
	/// Counts flying attack cycles and is never reset, so the third cycle fails the level.
	/// </summary>
	private int _iAttackCount;

	void Awake () {
	}
	// Use this for initialization
	void Start () {
		m_Animator 		= GetComponent<Animator>();
		// Cached once here; Disable_Colliders works only on this array, so colliders added later
		// are not covered.
		m_Colliders 	= gameObject.GetComponentsInChildren<Collider>();

		if(Is_FlyingDino){
			return;
		}
		// A dino that responds at start is forced into Run; otherwise only one already placed in
		// Walk or Run may move, and an Idle one waits for Alert.
		if(mb_RespondinStart){
			Yval 			= transform.position.y;
			m_DinoState 	= e_DinoState.Run;
			mb_CanMove 		= true;
		}else if(m_DinoState == e_DinoState.Walk || m_DinoState == e_DinoState.Run){
			Yval = transform.position.y;
			mb_CanMove = true;
		}
		// In X-ray or weak-point mode the body colliders start disabled.
		if(GameManager._instance.scr_LevelInfo.SniperInfo.mb_XRayMode || GameManager._instance.scr_LevelInfo.SniperInfo.mb_WeakpointDino){
			Disable_Colliders();
		}

	}	
	// Update is called once per frame
	void Update () {
		// Runs before the flying check, so flying dinos still animate from their state.
		m_Animator.SetInteger("AnimCount",(int)m_DinoState);
		if(Is_FlyingDino)	return;
		// With the level alerted, the behaviour alone picks the routine. Without the alert, only a
		// dino that responds at start will chase the player; any other dino keeps heading for
		// mt_TargetPos whatever its behaviour.
		if(mb_CanMove && mf_HealthVal > 0  && GameManager._instance.scr_LevelInfo.mb_DinosAlert){
			if(m_DinoBehaviour != e_DinoBihaviour.AttacktoPlayer){
				AttackToCiviliansandRunAway();
			}
			else if(m_DinoBehaviour == e_DinoBihaviour.AttacktoPlayer){
				AttackToPlayer();
			}
		}else if(mb_CanMove && mf_HealthVal > 0){
			if(mb_RespondinStart){
				if(m_DinoBehaviour == e_DinoBihaviour.AttacktoPlayer){
					AttackToPlayer();
				}else{
					AttackToCiviliansandRunAway();
				}
			}
			else{
				AttackToCiviliansandRunAway();
			}
		}
	}
	private void AttackToPlayer(){
		_relativepos = mg_Player.transform.position - transform.position ;
		Quaternion rotation = Quaternion.LookRotation(_relativepos);
		// The dino turns 2*deltaTime of the way toward the player each frame, about 3% at 60 fps,
		// so the turn eases in rather than snapping.
		transform.rotation 	= Quaternion.Lerp(transform.rotation, rotation, 2 * Time.deltaTime);
		transform.position 	= Vector3.MoveTowards(transform.position,new Vector3(mg_Player.transform.position.x,Yval,mg_Player.transform.position.z), mf_RunSpeed * Time.deltaTime);

		// Measured to the player's real position, height included, while the move above is
		// flattened to Yval.
		Distance = Vector3.Distance(transform.position,mg_Player.transform.position);
		if(Distance <= mf_DistoAttack){
			// Clearing mb_CanMove means this branch runs once; the level-failed call follows one
			// second after the scratch and camera filter appear.
			mb_CanMove = false;
			m_DinoState = e_DinoState.Attack;
			InGameUIHandler._instance.Show_Scratch();
			(Camera.main.GetComponent<CameraFilterPack_Color_RGB>()).enabled = true;
			GameManager._instance.Invoke("Call_LF",1);
			if(Sound_Manager._instance){
				Sound_Manager._instance.Sound_DinoAttack.Play();
			}
		}
	}

	private void AttackToCiviliansandRunAway(){
		_relativepos = mt_TargetPos.position - transform.position ;
		Quaternion rotation = Quaternion.LookRotation(_relativepos);
		transform.rotation 	= Quaternion.Lerp(transform.rotation, rotation, 2 * Time.deltaTime);
		// Walk speed applies only while the level is calm and the dino did not respond at start.
		if(GameManager._instance.scr_LevelInfo.mb_DinosAlert || mb_RespondinStart){
			transform.position 	= Vector3.MoveTowards(transform.position, mt_TargetPos.position ,mf_RunSpeed * Time.deltaTime);

		}else{
			transform.position 	= Vector3.MoveTowards(transform.position, mt_TargetPos.position ,mf_WalkSpeed * Time.deltaTime);

		}

		Distance 	= Vector3.Distance(transform.position,mt_TargetPos.position);
		// MoveTowards never overshoots, so the dino lands exactly on the target and this test
		// passes on the frame it arrives.
		if(Distance <= 0.1f){
			if(m_DinoBehaviour == e_DinoBihaviour.RunAway){
				m_DinoState = e_DinoState.Idle;
				// The game-state check stops the failure and its reason text from being set again
				// when the level has already failed.
				if(GameManager._instance.m_GameState != GameManager.e_GameState.LF){
					GameManager._instance.Call_LF();
					InGameUIHandler._instance.Text_LFReason.text = "Level Failed,Due to Target RanAway...";
				}
			}else if(m_DinoBehaviour == e_DinoBihaviour.AttacktoCivilian){
				m_DinoState 		= e_DinoState.Attack;
				if(Sound_Manager._instance){
					Sound_Manager._instance.Sound_DinoAttack.loop	= true;
					Sound_Manager._instance.Sound_DinoAttack.Play();
				}
			}else{
				m_DinoState 		= e_DinoState.Idle;
			}
			mb_CanMove = false;
		}
	}

	/// <summary>
	/// _shotval selects the hit zone: 0 head, 1 brain, 2 heart, 3 lungs, 4 body; any other value
	/// still kills but sets no death state or shot name. Hits outside GamePlay are ignored.
	/// Example: health 100 hit twice for 60 goes to 40, then to -20, which is clamped to 0 and runs
	/// the death path; a third hit returns early.
	/// </summary>
	public void Apply_Damage(float _val,int _shotval){
		if(GameManager._instance.m_GameState != GameManager.e_GameState.GamePlay)
			return;
		if(mf_HealthVal > 0){
			mf_HealthVal -= _val;
		}else{
			// A dead creature dies only once.
			return;
		}
		if(mf_HealthVal <= 0){
			mf_HealthVal							= 0;
			// Head shots use the Died_H animation and, unlike the other zones, play no death
			// sound.
			if(_shotval == 0){
				m_DinoState 						= e_DinoState.Died_H;
				InGameUIHandler._instance.Show_ShotName("Head Shot");
				if(Is_FlyingDino){
					if(GetComponent<hoMove>()){
						GetComponent<hoMove>().Stop();
					}
					if(GetComponent<iTween>()){
						iTween.Stop(gameObject);
					}
					if(GetComponent<hoMove>()){
						GetComponent<hoMove>().enabled 	= false;
					}
					if((Camera.main.GetComponent<BleedBehavior>())){
						(Camera.main.GetComponent<BleedBehavior>()).enabled		= false;
					}
					// Its attack routine was started from an IEnumerator, which only this stops.
					StopAllCoroutines();
					// A Rigidbody, which uses gravity by default in Unity, lets the stopped flyer
					// fall instead of hanging in place.
					gameObject.AddComponent<Rigidbody>();

				}
			}else if(_shotval == 1){
				m_DinoState 						= e_DinoState.Died_N;
				InGameUIHandler._instance.Show_ShotName("Brain Shot");
				if(Sound_Manager._instance){
					Sound_Manager._instance.Sound_DinoDie.Play();
				}
			}else if(_shotval == 2){
				m_DinoState 						= e_DinoState.Died_N;
				InGameUIHandler._instance.Show_ShotName("Heart Shot");
				if(Sound_Manager._instance){
					Sound_Manager._instance.Sound_DinoDie.Play();
				}
			}else if(_shotval == 3){
				m_DinoState 						= e_DinoState.Died_N;
				InGameUIHandler._instance.Show_ShotName("Lung Shot");
				if(Sound_Manager._instance){
					Sound_Manager._instance.Sound_DinoDie.Play();
				}
			}else if(_shotval == 4){
				print ("---- Body Shot");
				if(Is_FlyingDino){
					if(GetComponent<hoMove>()){
						GetComponent<hoMove>().Stop();
					}
					if(GetComponent<iTween>()){
						iTween.Stop(gameObject);
					}
					if(GetComponent<hoMove>()){
						GetComponent<hoMove>().enabled 	= false;
					}
					if((Camera.main.GetComponent<BleedBehavior>())){
						(Camera.main.GetComponent<BleedBehavior>()).enabled		= false;
					}
					// Its attack routine was started from an IEnumerator, which only this stops.
					StopAllCoroutines();
					gameObject.AddComponent<Rigidbody>();

				}
				m_DinoState 						= e_DinoState.Died_N;
				InGameUIHandler._instance.Show_ShotName("Body Shot");
				if(Sound_Manager._instance){
					Sound_Manager._instance.Sound_DinoDie.Play();
				}
			}
			// Invoke with a zero delay disables the colliders on a later frame rather than right
			// away.
			Invoke("Disable_Colliders",0);
			GameManager._instance.scr_LevelInfo.Check_LevelTargets();
			// The object is removed 3.5 s later, so the death state plays for that long.
			Destroy(this.gameObject,3.5f);

			// Hides the dino's map marker immediately rather than waiting for the destroy.
			if(GetComponent<MapMarker>()){
				GetComponent<MapMarker>().isActive = false;
				GetComponent<MapMarker>().markerSprite = null;
			}

		}
	}

	private void Disable_Colliders(){
		foreach(Collider O in m_Colliders){
			O.enabled = false;
		}
	}

	public void Make_Idle(){
		// Stops the animator and movement but leaves m_DinoState unchanged, so Update keeps
		// writing the old state to a disabled animator.
		m_Animator.enabled 	= false;
		mb_CanMove 			= false;
	}

	public void Alert(){
		m_DinoState 		= e_DinoState.Run;
		mb_CanMove 			= true;
		// Re-reads the current height so the chase continues from wherever the dino now stands.
		Yval				= transform.position.y;
	}
	public void Activate_BloodProjector(RaycastHit hit){
		// Spawns the blood particle at the hit point, facing along the surface normal.
		_bloodEffect 							= Instantiate(BloodPart,hit.point,Quaternion.FromToRotation(Vector3.up,hit.normal)) as GameObject;
		_bloodProjector  						= Instantiate(obj_HitBloodProjector,hit.point,Quaternion.identity) as GameObject;
		// The projector is placed 7 units along the dino's right axis, parented to the hit object
		// so it follows it, and aimed back at the hit point.
		_bloodProjector.transform.position 		= _bloodEffect.transform.position + (transform.right * 7);
		_bloodProjector.transform.parent  		= hit.transform ;
		_bloodProjector.transform.LookAt(hit.point);

		if(Sound_Manager._instance){
			Sound_Manager._instance.Sound_BloodSplit.Play();
		}
	}

	/// <summary>
	/// Showing reveals only the first flagged organ, in the order brain, heart, lungs; hiding
	/// always turns off all three.
	/// </summary>
	private void Set_Organs(bool _isActive){
		if(_isActive){
			if(mb_Brain){
				mg_Brain.SetActive(true);
			}else if(mb_Heart){
				mg_Heart.SetActive(true);
			}else if(mb_Lungs){
				mg_Lungs.SetActive(true);
			}
		}else{
			mg_Brain.SetActive(false);
			mg_Heart.SetActive(false);
			mg_Lungs.SetActive(false);
		}
	}
	public void Set_TransparancyShader(){
		// Expects the second child to carry the body's SkinnedMeshRenderer.
		transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().material = mat_Transparancy;
		Set_Organs(true);
	}
	public void Set_NormalShader(){
		transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().material = mat_Normal;
		Set_Organs(false);
	}

	/// <summary>
	/// One cycle: attack, wait _delay, start bleeding, fly ping-pong to mt_FlyPos, wait 3 s, stop
	/// bleeding, turn, wait 3 s, then restart with a 1 s delay. With _delay 2, the third attack
	/// fails the level 16 s after the first call and ends the routine.
	/// </summary>
	public IEnumerator Check_FlyingBehavior(float _delay){
		if(mf_HealthVal > 0){
			if(this.GetComponent<iTween>()){
				iTween.Stop(this.gameObject);
			}
			m_DinoState		= e_DinoState.Attack;
			_iAttackCount++;
			yield return new WaitForSeconds(_delay);
			(Camera.main.GetComponent<BleedBehavior>()).enabled		= true;
			// Checked after the wait, so on the failing cycle the bleed effect is already on when
			// the level fails.
			if(_iAttackCount >= 3){
				StopCoroutine("Check_FlyingBehavior");
				GameManager._instance.Call_LF();
				yield break;
			}

			iTween.MoveTo(gameObject, iTween.Hash("position", mt_FlyPos.position, "time", 3, "easetype", iTween.EaseType.linear,"looptype", iTween.LoopType.pingPong));
			iTween.RotateTo(gameObject,iTween.Hash("rotation",new Vector3(mt_FlyPos.rotation.eulerAngles.x,mt_FlyPos.rotation.eulerAngles.y,mt_FlyPos.rotation.eulerAngles.z), "time", 1f, "easetype", iTween.EaseType.linear));
			m_DinoState		= e_DinoState.Idle;
			StopCoroutine("Check_FlyingBehavior");
			yield return new WaitForSeconds(3);
			(Camera.main.GetComponent<BleedBehavior>()).enabled		= false;
			// Keeps the fly point's pitch and roll but turns the yaw to -300.
			iTween.RotateTo(gameObject,iTween.Hash("rotation",new Vector3(mt_FlyPos.rotation.eulerAngles.x,-300,mt_FlyPos.rotation.eulerAngles.z), "time", 1f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(3);
			// Each cycle starts a new coroutine with a 1 s delay instead of looping inside this
			// one.
			StartCoroutine(Check_FlyingBehavior(1));
		}
	}

	[Header("WeakPoint Details")]
	public List<GameObject> mg_Wkpts;
	public void Set_Wkpt(){
		if(mg_Wkpts.Count > 0){
			for(int i = 0; i<mg_Wkpts.Count; i++){
				mg_Wkpts[i].SetActive(false);
			}
			// Random.Range with ints excludes the upper bound, so with three weak points the index
			// is 0, 1 or 2; an empty list leaves every weak point as it is.
			int _rnd = UnityEngine.Random.Range(0,mg_Wkpts.Count);
			mg_Wkpts[_rnd].SetActive(true);
		}
	}
}
