/*
 * Drives one dinosaur. Each frame Update sends the current e_DinoState to the animator and, during
 * gameplay, steers a NavMeshAgent: it chases the player, flees to a target point, attacks another
 * object or roams. Steering works in two steps. Check_Behavior sets a destination, then a delayed
 * call picks speed and state from the remaining path distance. Apply_Damage lowers health and, on
 * death, names the shot, removes the dino from the level's target list, disables its colliders and
 * destroys it. Flying dinos skip agent setup and steering.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
public class DinoBehaviourHandler : MonoBehaviour
{
	public bool Is_FlyingDino;
	#region ENUMERATOR
	/// <summary>
	/// The numeric order is sent to the animator as AnimCount, so Idle is 0, Attack 4 and Died 6;
	/// reordering members changes which animation plays.
	/// </summary>
	public enum e_DinoState
	{
		Idle,
		Walk,
		Run,
		Eat,
		Attack,
		Hurt,
		Died
	}

	public enum e_DinoBihaviour
	{
		RunAway,
		AttacktoPlayer,
		AttackOthers
	}

	public e_DinoState m_DinoState;
	public e_DinoBihaviour m_DinoBihaviour;
	#endregion


	public bool mb_RespondinStart;
	public GameObject mg_Player;
	public Animator m_Animator;
	public NavMeshAgent m_Agent;
	public float mf_HealthVal;
	/// <summary>
	/// Filled in Start with every collider on this object and its children; Disable_Colliders turns
	/// them all off.
	/// </summary>
	public Collider[] m_Colliders;

	[Header ("RunAway_Obj's")]
	public Transform mt_TargetPos;
	public float mf_WalkSpeed;
	public float mf_RunSpeed;
	float Yval;



	/// <summary>
	/// mf_DistoAttack is compared with the agent's remaining path distance, not the straight-line
	/// distance.
	/// </summary>
	[Header ("Attck_Obj's")]
	public float mf_DistoAttack;
	public GameObject AttackOthersObj;
	/// <summary>
	/// mb_CanMove gates all steering in Update; Start and Alert set it, Make_Idle clears it.
	/// </summary>
	[HideInInspector]
	public bool mb_CanMove;
	Vector3 _relativepos;
	float Distance;
	/// <summary>
	/// Latch that lets an attack, with its sound, start only once until the target is out of range
	/// again.
	/// </summary>
	bool isAttack;

	[Header ("Blood Effects")]
	public GameObject obj_HitBloodProjector;
	GameObject _bloodEffect;
	GameObject _bloodProjector;
	public GameObject BloodPart;

	[Header (" Dino_Organs")]
	public Material mat_Transparancy;
	public Material mat_Normal;
	public GameObject mg_Brain;
	public GameObject mg_Heart;
	public GameObject mg_Lungs;
	public bool mb_Brain;
	public bool mb_Heart;
	public bool mb_Lungs;

	[Header ("WeakPoint Details")]
	public List<GameObject>mg_Wkpts;
	void Start ()
	{
		m_Animator = GetComponent<Animator> ();
		m_Colliders = gameObject.GetComponentsInChildren<Collider> ();
		// Flying dinos return here, so they never fetch a NavMeshAgent and never have their
		// colliders disabled by the modes below.
		if (Is_FlyingDino) {
			return;
		}
		m_Agent = GetComponent<NavMeshAgent> ();

		// A dino that responds at start runs at once; otherwise it moves only if its inspector
		// state is already Walk or Run.
		if (mb_RespondinStart) {
			m_DinoState = e_DinoState.Run;
			mb_CanMove = true;
		} else { 
			if (m_DinoState == e_DinoState.Walk || m_DinoState == e_DinoState.Run) {
				mb_CanMove = true;
			}
		}

		if (GameManager._instance.scr_LevelInfo.SniperInfo.mb_XRayMode ||
		    GameManager._instance.scr_LevelInfo.SniperInfo.mb_WeakpointDino) {
			Disable_Colliders ();
		}
	}

	public void Alert ()
	{
		mb_CanMove = true;
		Yval = transform.position.y;
	}

	void Update ()
	{
		// Check State and Animate
		m_Animator.SetInteger ("AnimCount", (int)m_DinoState);
		// The animator parameter is set before this check, so animations keep following the state
		// outside gameplay.
		if (GameManager._instance.m_GameState != GameManager.e_GameState.GamePlay) {
			return;
		}
		if (Is_FlyingDino) {
			return;
		}

		// Dead dinos and dinos whose agent is off, after fleeing, death or Make_Idle, get no more
		// steering.
		if (mf_HealthVal <= 0 || !m_Agent.enabled) {
			return;
		}
		// While the level is alerted, every moving dino pursues its behaviour; otherwise only
		// mb_RespondinStart dinos do, and the rest roam.
		if (mb_CanMove && mf_HealthVal > 0 && GameManager._instance.scr_LevelInfo.mb_DinosAlert) {
			// Check Any Target games Obj In Distance
			Check_Behavior ();
		} else if (mb_CanMove && mf_HealthVal > 0) {
			if (mb_RespondinStart) {
				Check_Behavior ();
			} else {
				// Moves Randomly
				RoamBehaviour ();
			}
		}
	}

	/// <summary>
	/// Runs every frame while active, so a delayed decision is queued each frame; the 0.5 s delay
	/// lets the agent compute the new path before remainingDistance is read.
	/// </summary>
	void Check_Behavior ()
	{
		if (m_DinoBihaviour == e_DinoBihaviour.AttacktoPlayer) {
			if (m_Agent.enabled) {
				m_Agent.SetDestination (mg_Player.transform.GetChild (0).transform.position);
				Invoke ("AttackToPlayer", 0.5f);
			}

		} else if (m_DinoBihaviour == e_DinoBihaviour.RunAway) {
			m_Agent.SetDestination (mt_TargetPos.position);
			Invoke ("RunAway", 0.5f);
		} else if (m_DinoBihaviour == e_DinoBihaviour.AttackOthers) {
			if (m_Agent.enabled) {
				Invoke ("AttackOthers", 0.5f);
				m_Agent.SetDestination (AttackOthersObj.transform.position);
			}
		}
	
	}

	void AttackToPlayer ()
	{	
		if (m_Agent.enabled) {
			// Example with mf_DistoAttack 5: at 8 units left the dino runs; at 4 it stops, enters
			// Attack and plays the sound once; later calls at 4 do nothing until the distance
			// passes 5 again and clears isAttack.
			if (m_Agent.remainingDistance > mf_DistoAttack) {
				isAttack = false;
				m_DinoState = e_DinoState.Run;
				m_Agent.speed = mf_RunSpeed;
			} else if (m_Agent.remainingDistance <= mf_DistoAttack && !isAttack) {
				m_Agent.speed = 0.0f;
				isAttack = true;
				m_DinoState = e_DinoState.Attack;
				if (Sound_Manager._instance) {
					Sound_Manager._instance.Sound_DinoAttack.Play ();
				}
			}
		}
	}

	void AttackOthers ()
	{	
		if (m_Agent.enabled) {
			if (m_Agent.remainingDistance > mf_DistoAttack) {
				isAttack = false;
				m_DinoState = e_DinoState.Run;
				m_Agent.speed = mf_RunSpeed;
			} else if ((m_Agent.remainingDistance <= mf_DistoAttack)
			           && !isAttack) {
				m_Agent.speed = 0.0f;
				isAttack = true;
				m_DinoState = e_DinoState.Attack;
				if (Sound_Manager._instance) {
					Sound_Manager._instance.Sound_DinoAttack.Play ();
				}
			}
		}
	}

	public void DamagetoPlayer ()
	{
		// Only dinos chasing the player deal damage, a fixed 10 per call.
		if (m_DinoBihaviour == e_DinoBihaviour.AttacktoPlayer) {
			playercontroller._instance.ApplyDamagetoPlayer (10);		 
		}
	}


	void SetTime ()
	{
		InGameUIHandler._instance.Show_Scratch ();
		Camera.main.GetComponent<CameraFilterPack_Color_RGB> ().enabled = true;
		GameManager._instance.Invoke ("Call_LF", 1.0f);
	}


	void RunAway ()
	{
		if (!m_Agent.enabled) {
			return;
		}	
		// While more than 0.1 units remain the dino keeps running; on arrival it idles and the
		// level fails after 1 s.
		if (m_Agent.remainingDistance > 0.1f) {
			m_DinoState = e_DinoState.Run;
			m_Agent.speed = mf_RunSpeed;
		} else {
			m_DinoState = e_DinoState.Idle;
			// With the agent off, Update and any still-queued RunAway calls return early, so the
			// failure is raised once.
			m_Agent.enabled = false;
			Debug.Log ("---- LF Due to Dino RanAway");
			InGameUIHandler._instance.Text_LFReason.text = "Target RanAway";
			GameManager._instance.Invoke ("Call_LF", 1.0f);
		}
	}

	void RoamBehaviour ()
	{
		// A new roam point is picked only once the current one is within 5 units. It is a random
		// point up to 100 units away, snapped to the nearest NavMesh position within 100 units on
		// area mask 1.
		if (m_Agent.remainingDistance < 5.0f) {
			m_Agent.speed = mf_WalkSpeed;
			m_DinoState = e_DinoState.Walk;
			Vector3 randompoint = Random.insideUnitSphere * 100.0f;
			randompoint += transform.position;
			NavMeshHit hit;
			NavMesh.SamplePosition (randompoint, out hit, 100.0f, 1);
			Vector3 finalPosition = hit.position;
			m_Agent.SetDestination (finalPosition);
		}
	}


	public void Apply_Damage (float _val, int _shotval)
	{
		if (GameManager._instance.m_GameState != GameManager.e_GameState.GamePlay) {
			return;
		}
		// Example: health 30 and a hit of 50 gives -20, which is clamped to 0 and runs the death
		// branch below.
		if (mf_HealthVal > 0) {
			mf_HealthVal -= _val;
		} else {
			// A dead dino dies only once.
			return;
		}

		if (mf_HealthVal <= 0) {
			mf_HealthVal = 0.0f;
			if (!Is_FlyingDino) {
				m_Agent.enabled = false;
			}
			m_Animator.enabled = true;

			// _shotval picks the shot name: 0 head, 1 brain, 2 heart, 3 lung, 4 body. Any other
			// value skips the name and state change but still runs the removal and cleanup after
			// the branches.
			if (_shotval == 0) {
				InGameUIHandler._instance.Show_ShotName ("Head Shot");
				m_DinoState = e_DinoState.Died;
				// A flying dino's movers are stopped and a Rigidbody is added so it falls under
				// physics; head and body shots do this, the organ shots do not.
				if (Is_FlyingDino) {
					if (GetComponent<hoMove> ()) {
						GetComponent<hoMove> ().Stop ();
					}
					if (GetComponent<iTween> ()) {
						iTween.Stop (gameObject);	
					}
					if (GetComponent<hoMove> ()) {
						GetComponent<hoMove> ().enabled = false;	
					}
					if (Camera.main.GetComponent<BleedBehavior> ()) {
						Camera.main.GetComponent<BleedBehavior> ().enabled = false;
					}
					gameObject.AddComponent<Rigidbody> ();
				}
			} else if (_shotval == 1) {
				InGameUIHandler._instance.Show_ShotName ("Brain Shot");
				m_DinoState = e_DinoState.Died;
				if (Sound_Manager._instance) {
					Sound_Manager._instance.Sound_DinoDie.Play ();
				}
			} else if (_shotval == 2) {
				InGameUIHandler._instance.Show_ShotName ("Heart Shot");
				m_DinoState = e_DinoState.Died;
				if (Sound_Manager._instance) {
					Sound_Manager._instance.Sound_DinoDie.Play ();
				}
			} else if (_shotval == 3) {
				InGameUIHandler._instance.Show_ShotName ("Lung Shot");
				m_DinoState = e_DinoState.Died;
				if (Sound_Manager._instance) {
					Sound_Manager._instance.Sound_DinoDie.Play ();
				}
			} else if (_shotval == 4) {
				if (Is_FlyingDino) {
					if (GetComponent<hoMove> ()) {
						GetComponent<hoMove> ().Stop ();
					}
					if (GetComponent<iTween> ()) {
						iTween.Stop (gameObject);	
					}
					if (GetComponent<hoMove> ()) {
						GetComponent<hoMove> ().enabled = false;	
					}
					if (Camera.main.GetComponent<BleedBehavior> ()) {
						Camera.main.GetComponent<BleedBehavior> ().enabled = false;
					}
					gameObject.AddComponent<Rigidbody> ();
				}
				InGameUIHandler._instance.Show_ShotName ("Body Shot");
				m_DinoState = e_DinoState.Died;
				if (Sound_Manager._instance) {
					Sound_Manager._instance.Sound_DinoDie.Play ();
				}
			}
			// Remove From target List
			if (GameManager._instance._isSniperLevel) {
				// Removal comes before Check_LevelTargets so the check sees the shortened list;
				// sniper levels keep one list, assault levels one per wave.
				GameManager._instance.scr_LevelInfo.SniperInfo.mlist_Dinos.Remove (this);
			} else {
				GameManager._instance.scr_LevelInfo.AssaultInfo.m_Waves[GameManager._instance.scr_LevelInfo._iWavenum].mlist_Dinos.Remove (this);
			}
			Invoke ("Disable_Colliders", 0.0f);
			GameManager._instance.scr_LevelInfo.Check_LevelTargets ();
			// Pending Invoke calls stop when the object is destroyed, so the die effect at 3.2 s
			// must come before the destroy at 3.5 s.
			Destroy (gameObject, 3.5f);
			Invoke ("PlayDinoDieEffect", 3.2f);
			if(GetComponent<MapMarker>()){
				GetComponent<MapMarker>().isActive=false;
				GetComponent<MapMarker>().markerSprite=null;
			}
		}
	}
	/// <summary>
	/// Uses one shared effect object from the UI handler; toggling it off and on restarts it at
	/// this dino's position.
	/// </summary>
	void PlayDinoDieEffect ()
	{
		InGameUIHandler._instance.DinoDieEffect.SetActive (false);
		InGameUIHandler._instance.DinoDieEffect.transform.position = gameObject.transform.position; 
		InGameUIHandler._instance.DinoDieEffect.SetActive (true);
	}

	void Disable_Colliders ()
	{
		foreach (Collider t_Coll in m_Colliders) {
			t_Coll.enabled = false;
		}
	}

	/// <summary>
	/// Stopping the agent and the animator freezes the dino; Update then returns early because the
	/// agent is off.
	/// </summary>
	public void Make_Idle ()
	{
		m_Agent.enabled = false;
		m_Animator.enabled = false;
		mb_CanMove = false;
	}


	public void Activate_BloodProjector (RaycastHit hit)
	{
		// The splash faces along the surface normal. The projector sits 7 units along the dino's
		// right, is parented to the hit object so it moves with it, and is turned toward the hit
		// point.
		_bloodEffect = (GameObject)Instantiate (BloodPart, hit.point, Quaternion.FromToRotation (Vector3.up, hit.normal));
		_bloodProjector = (GameObject)Instantiate (obj_HitBloodProjector, hit.point, Quaternion.identity);
		_bloodProjector.transform.position = _bloodEffect.transform.position + transform.right * 7;
		_bloodProjector.transform.parent = hit.transform;
		_bloodProjector.transform.LookAt (hit.point);
		if (Sound_Manager._instance) {
			Sound_Manager._instance.Sound_BloodSplit.Play ();
		}
		
	}

	void Set_Organs (bool _isActive)
	{
		// Only the first flag set, in the order brain, heart, lungs, is shown or hidden.
		if (_isActive) {
			if (mb_Brain) {
				mg_Brain.SetActive (true);
			} else if (mb_Heart) {
				mg_Heart.SetActive (true);
			} else if (mb_Lungs) {
				mg_Lungs.SetActive (true);
			}

		} else {
			if (mb_Brain) {
				mg_Brain.SetActive (false);
			} else if (mb_Heart) {
				mg_Heart.SetActive (false);
			} else if (mb_Lungs) {
				mg_Lungs.SetActive (false);
			}
		}
	}

	public void Set_TransparancyShader ()
	{
		// The material goes on the first child's skinned mesh, so that child must hold the body
		// renderer.
		transform.GetChild (0).GetComponent<SkinnedMeshRenderer> ().material = mat_Transparancy;
		Set_Organs (true);
	}

	public void Set_NormalShader ()
	{
		transform.GetChild (0).GetComponent<SkinnedMeshRenderer> ().material = mat_Normal;
		Set_Organs (false);
	}

	public void Set_Wkpt ()
	{
		// All weak points are hidden, then one is shown. The int form of Random.Range excludes its
		// upper bound, so with 3 entries the index is 0 to 2; an empty list changes nothing.
		if (mg_Wkpts.Count > 0) {
			for (int i = 0; i < mg_Wkpts.Count; i++) {
				mg_Wkpts [i].SetActive (false);
			}
			int randomWkptNum = Random.Range (0, mg_Wkpts.Count);
			mg_Wkpts [randomWkptNum].SetActive (true);

		}
	}

	public void Call_SlowMotion (bool _status)
	{
		if (_status) {
			// When slow motion ends, Walk and Run get their speeds back; the other states stand
			// still.
			m_Animator.speed = 0.5f;
			if (!Is_FlyingDino) {
				// During slow motion the agent moves at a fixed 1.0, whatever its state.
				m_Agent.speed = 1.0f;
			}
		} else {
			m_Animator.speed = 1.0f;
			// A flying dino has no agent.
			if (Is_FlyingDino) {
				return;
			}
			if (m_DinoState == e_DinoState.Walk) {
				m_Agent.speed = mf_WalkSpeed;
			} else if (m_DinoState == e_DinoState.Run) {
				m_Agent.speed = mf_RunSpeed;
			} else {
				m_Agent.speed = 0.0f;
			}
		}
	}
}
