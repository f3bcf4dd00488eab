/*
 * Moves the current player rig toward the target transform through a repeating invoke of
 * MovetoPos, started by the H key or by MovetoNextWavePos. During the move the player's auto-move
 * flag is set, its controller and the camera look component are switched off, and the speed ramps
 * up. On arrival the invoke is cancelled, a fade and a play-area tween start, and control is
 * handed back. Take_Rotation must run first because it caches the camera object that MovetoPos
 * uses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AssaultMovement : MonoBehaviour {

	/// <summary>
	/// Static handle, set in Awake, to the most recently awoken instance.
	/// </summary>
	public static AssaultMovement _instance;
	
	public Transform mt_MovetoPos;
	public GameObject mg_CurrentPlayer;
	private float _dist;
	/// <summary>
	/// Grows while moving and is never reset, so a later move starts at the speed left over from
	/// the previous one.
	/// </summary>
	private float _speed;
	private GameObject _cam;
	private Quaternion _rotation;
	
	
	public bool mb_Reached = true;
	
	void Awake()
	{
		_instance = this;
	}

	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.H))
		{
			Take_Rotation();
			// Each press adds another repeating invoke. CancelInvoke by name on arrival removes
			// all of them together.
			InvokeRepeating("MovetoPos" , 0.1f , 0.0001f);
		}
	}
	
	public void MovetoNextWavePos()
	{
		Take_Rotation();
		
		// Leaves zoom mode before the move starts.
		if(GameManager._instance.mg_Shooter.GetComponent<GenericShooter_Assault>().Is_ZoomMode)
		{
			GameManager._instance.mg_Shooter.GetComponent<GenericShooter_Assault>().Is_ZoomMode=false;
		}
		
		InvokeRepeating("MovetoPos" , 0.1f , 0.0001f);
	}
	
	public void Retry()
	{
		SceneManager.LoadScene("Menu");
	}
	
	
	void MovetoPos()
	{
		if(GameManager._instance.m_GameState == GameManager.e_GameState.GamePlay)
		{
			_dist = Vector3.Distance(mg_CurrentPlayer.transform.position , mt_MovetoPos.position);

			// Exact equality works because MoveTowards returns the target itself once the
			// remaining distance fits in one step.
			if(_dist != 0f)
			{

				// Rises by 0.5 per second of movement, so it takes about 8 seconds to pass 4.
				// After that it is no longer raised.
				if(_speed < 4)
				{
					_speed += 0.5f * Time.deltaTime;
				}

				mg_CurrentPlayer.transform.localRotation = mt_MovetoPos.rotation;
				_cam.transform.localEulerAngles = Vector3.zero;
				mg_CurrentPlayer.transform.position = Vector3.MoveTowards(mg_CurrentPlayer.transform.position , mt_MovetoPos.position , _speed * Time.deltaTime);
				
				mg_CurrentPlayer.transform.GetChild(0).GetComponent<playercontroller>().mb_AutoMove = true;
				
				mg_CurrentPlayer.transform.GetChild(0).GetComponent<playercontroller>().isenabled=false;
				
				_cam.GetComponent<CameraControllesAssaults>().enabled = false;

			}
			else
			{
				mb_Reached = true;
				// The invoke is cancelled before the fade and tween start, so they start once per
				// move.
				CancelInvoke("MovetoPos");
				Debug.Log("Reached TargetPos");
				StartCoroutine(InGameUIHandler._instance.im_FadeObj.GetComponent<FadeInOut>().Call_Fade(0.1f));
				InGameUIHandler._instance.mg_PlayArea.Invoke("Call_TweenIn" , 0.25f);
				
				mg_CurrentPlayer.transform.GetChild(0).GetComponent<playercontroller>().mb_AutoMove = false;
				
				mg_CurrentPlayer.transform.GetChild(0).GetComponent<playercontroller>().isenabled=true;
				
				_cam.GetComponent<CameraControllesAssaults>().enabled = true;
			}
		}
	}

	void Take_Rotation()
	{
		Vector3 originrotation = mt_MovetoPos.position - transform.position;
		_rotation = Quaternion.LookRotation(originrotation);
		// MovetoPos needs this cached object, which is the first child of the player's first
		// child.
		_cam = mg_CurrentPlayer.transform.GetChild(0).GetChild(0).gameObject;
	}
}
