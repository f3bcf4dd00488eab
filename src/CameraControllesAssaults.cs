/*
 * Turns a camera from touch drags while ignoring a finger held on the on-screen joystick. Each
 * frame every live touch is raycast against the UI. A touch whose hits include an object named
 * with "Joystick" or "Handle" is marked in Ignorevalue. Every other touch's delta is scaled by
 * screen size, dpi, field of view, touch count and a sensitivity table, then added to the
 * rotation. The rotation is smoothed and written as local Euler angles with a small sway. Start
 * must run before Update because it fetches the raycaster and event system from GameManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CameraControllesAssaults : MonoBehaviour
{
	/// <summary>
	/// Static handle, set in Awake, to the most recently awoken instance.
	/// </summary>
	public static CameraControllesAssaults myScript;
	public float _minXAngle;
	public float _maxXAngle;
	public float _minYAngle;
	public float _maxYAngle;
	public float sensitivityX;
	public float sensitivityY;
	private Camera _targetCamera;
	public static float _targetFieldOfView;
	public static float speed;
	public float rotationY;
	public float rotationX;
	public Vector3 firstPoint;
	public Vector3 secondPoint;
	public Vector3 FinalRotWithLerp;
	public float extraXVal;
	public float extraYVal;
	public float xTemp;
	public float yTemp;
	public float downTime;
	public float scopeVal;
	public float tempRotationY;
	public float tempRotationX;
	private bool zoomMode;
	public int _targetZoomVal;
	public GUITexture Btn_Zoom;
	public GUITexture Btn_ZoomSlider;
	public Texture Tex_Zoom1;
	public Texture Tex_Zoom2;
	/// <summary>
	/// When true, Update returns before reading touches, so the camera stays where it is.
	/// </summary>
	public  bool Ignorenow = false;
	/// <summary>
	/// Ignorevalue holds the fingerId of the touch on the joystick, or -1 when there is none.
	/// </summary>
	public static int CamerafingerId= -1;
	private int Ignorevalue = -1;
	public GraphicRaycaster _Raycaster;
	public EventSystem _Eventsystemref;
	PointerEventData _pointereventdata;


	/// <summary>
	/// Eleven entries indexed by Checkslidervalue.Sensitivityvalue, so that index must stay within
	/// 0–10. Index 5 gives 1.
	/// </summary>
	float[] Sensitivityvalues = {0.5f,0.7f,0.8f,0.9f,0.95f,1f,2f,3f,4f,5f,6f};
	
	void Awake()
	{
		myScript = this;
	}

	private float screenSize;
	private Vector2 touchDeltaPosition;
	private Vector2 touchDeltaPercentage;
	private float speedvalue = 0.5f;
	
	private void Start()
	{
		base.transform.localEulerAngles = new Vector3(- this.rotationY + this.extraXVal, this.rotationX + this.extraYVal, 0f);
		CameraControllesAssaults._targetFieldOfView = 60f;
		CameraControllesAssaults.speed = 20f;
		this._targetCamera = base.GetComponent<Camera>();
		
		// Multi-touch lets the joystick finger and the look finger be reported together.
		Input.multiTouchEnabled = true;

		_Eventsystemref = GameManager._instance._Eventsystemref;
		_Raycaster 		= GameManager._instance._Raycaster;
		_pointereventdata 	= new PointerEventData(_Eventsystemref);
		
	}
	
	Vector2 Firstposition;

	Vector2 checkmagnitude;

	/// <summary>
	/// Look runs once per frame, so each frame's touch delta is applied exactly once.
	/// </summary>
	private void Update()
	{
		
		
		if(Time.timeScale==0 || Ignorenow)
		{
			return;
		}

		if(Input.touchCount > 0)
		{

			for(int i = 0 ; i < Input.touches.Length ; i++)
			{
				// Only live phases are raycast, so a finger that has just ended cannot become
				// marked.
				if(Input.GetTouch(i).phase == TouchPhase.Began || Input.GetTouch(i).phase == TouchPhase.Stationary || Input.GetTouch(i).phase == TouchPhase.Moved)
				{
					_pointereventdata.position = Input.GetTouch(i).position;
					List<RaycastResult> results = new List<RaycastResult>();
					_Raycaster.Raycast(_pointereventdata , results);
					
					for(int j = 0 ; j < results.Count ; j++)
					{

						// The match is a substring test, so any hit object whose name contains
						// either word marks the finger.
						if(results[j].gameObject.transform.name.Contains("Joystick") || results[j].gameObject.transform.name.Contains("Handle"))
						{
							Ignorevalue = Input.GetTouch(i).fingerId;
							break;
						}
					}
				}

				// The mark follows the finger, not its index, which shifts when an earlier finger lifts.
				if(Input.GetTouch(i).fingerId != Ignorevalue)
				{
					// Worked example: a 1920x1080 screen at 400 dpi gives 1920/400 = 4.8. A
					// 48-pixel delta then gives 10, and at fov 40 with one touch (1/1.5) and
					// sensitivity 1 that adds about 6.67 degrees.
					screenSize = Mathf.Max(Screen.width, Screen.height);

					touchDeltaPosition = Input.GetTouch( i ).deltaPosition;
					
					touchDeltaPercentage = touchDeltaPosition / (screenSize / Screen.dpi);
					
					// With two touches, each touch's delta is scaled by 2/1.5, about 1.33.
					rotationX += touchDeltaPercentage.x * (_targetFieldOfView / 40) * (Input.touchCount / 1.5f) * Sensitivityvalues[Checkslidervalue.Sensitivityvalue];
					
					rotationY += touchDeltaPercentage.y * (_targetFieldOfView / 40)  * (Input.touchCount / 1.5f) * Sensitivityvalues[Checkslidervalue.Sensitivityvalue];
				}

				// The mark is released only when that same finger ends or is cancelled. The >= 0
				// test skips the unmarked state.
				if(Ignorevalue == Input.GetTouch(i).fingerId && Ignorevalue >= 0 )
				{
					if(Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
					{
						Ignorevalue = -1;
					}
				}
				// Runs once per touch inside the loop. Only the vertical angle is clamped, with
				// the minimum shifted by fov/40 and the maximum by fov/20.
				rotationY = Mathf.Clamp(rotationY, _minYAngle + _targetFieldOfView / 40f, _maxYAngle + _targetFieldOfView / 20f);
			}


		}

		extraXVal = Mathf.Sin(Time.time) / 100;
		extraYVal = Mathf.Cos(Time.time) / 100;
		// Here t is 4·deltaTime, so the camera follows the target angles twice as fast as with a
		// factor of 2.
		FinalRotWithLerp.x = Mathf.Lerp(FinalRotWithLerp.x, rotationX, Time.deltaTime* 4);
		FinalRotWithLerp.y = Mathf.Lerp(FinalRotWithLerp.y, rotationY,Time.deltaTime* 4);
		FinalRotWithLerp.z = 0;
		
		base.transform.localEulerAngles = new Vector3(-FinalRotWithLerp.y + extraXVal, FinalRotWithLerp.x + extraYVal, 0f);
		
	}

	
	
	/// <summary>
	/// Swaps the zoom button between its two textures and toggles zoom when the position falls
	/// inside its rect.
	/// </summary>
	void ButtonEventDown(Vector3 Pos)
	{
		
		if(Btn_Zoom.GetScreenRect().Contains(Pos))
		{
			
			if(Btn_Zoom.texture==Tex_Zoom1)
			{
				Btn_Zoom.texture=Tex_Zoom2;
			}
			else
			{
				Btn_Zoom.texture=Tex_Zoom1;
				
			}
			
			
			ZoomCamera();
		}
		
	}

	/// <summary>
	/// Eases the camera's field of view toward the static target at speed per second and snaps once
	/// within 1 degree.
	/// </summary>
	private void SetFieldOfView()
	{
		if (CameraControllesAssaults._targetFieldOfView != this._targetCamera.fieldOfView)
		{
			if (this._targetCamera.fieldOfView > CameraControllesAssaults._targetFieldOfView + 1f)
			{
				this._targetCamera.fieldOfView -= Time.deltaTime * CameraControllesAssaults.speed;
			}
			else if (this._targetCamera.fieldOfView < CameraControllesAssaults._targetFieldOfView - 1f)
			{
				this._targetCamera.fieldOfView += Time.deltaTime * CameraControllesAssaults.speed;
			}
			else
			{
				this._targetCamera.fieldOfView = CameraControllesAssaults._targetFieldOfView;
			}
		}
	}
	public void ZoomCamera()
	{
		if (!zoomMode)
		{
			zoomMode = true;
			// The zoomed target is _targetZoomVal minus ZoomScript's current ZoomValue.
			CameraControllesAssaults._targetFieldOfView = _targetZoomVal - ZoomScript.myScript.ZoomValue;
		}
		else
		{
			zoomMode = false;
			// Zooming out returns to 40, not the 60 set in Start.
			CameraControllesAssaults._targetFieldOfView = 40f;	
        }
	}
	
	public void ExtraZoom()
	{
		CameraControllesAssaults._targetFieldOfView = _targetZoomVal - ZoomScript.myScript.ZoomValue;
	}
	
		
			
}
