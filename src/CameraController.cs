/*
 * Steers a camera's local rotation from mouse drag, device tilt or single-finger touch, chosen by
 * GameVar.GameControlles, and eases its field of view toward a static target. Input changes
 * rotationX and rotationY, which are clamped, smoothed into FinalRotWithLerp and written as Euler
 * angles with a small sine/cosine sway. The zoom target is a static field shared by all instances.
 * ZoomCamera toggles it between a value taken from ZoomScript and 40, and ExtraZoom reapplies the
 * zoomed value. While the zoom slider is held, only the field-of-view easing runs.
 */
using System;
using UnityEngine;

public class CameraController : MonoBehaviour
{
	/// <summary>
	/// Static handle that ZoomScript uses to call ExtraZoom.
	/// </summary>
	public static CameraController myScript;
	public float _minXAngle;
	public float _maxXAngle;
	public float _minYAngle;
	public float _maxYAngle;
	public float sensitivityX;
	public float sensitivityY;
	private Camera _targetCamera;
	/// <summary>
	/// The field of view the camera eases toward. It is static, so every instance shares it. Start
	/// sets it to 60.
	/// </summary>
	public static float _targetFieldOfView;
	/// <summary>
	/// How fast the field of view changes, in degrees per second. Start sets it to 20.
	/// </summary>
	public static float speed;
	public float rotationY;
	public float rotationX;
	private Vector3 firstPoint;
	private Vector3 secondPoint;
	private Vector3 FinalRotWithLerp;
	public float extraXVal;
	public float extraYVal;
	public float xTemp;
	public float yTemp;
	public float downTime;
	public float fingerId;
	public float scopeVal;
	public float tempRotationY;
	public float tempRotationX;
	private bool zoomMode;
	public int _targetZoomVal;
	public GUITexture Btn_Zoom;
	public GUITexture Btn_ZoomSlider;
	public Texture Tex_Zoom1;
	public Texture Tex_Zoom2;
	
	void Awake()
	{
		myScript = this;
		
		
	}
	
	
	
	
	private void Start()
	{	
		base.transform.localEulerAngles = new Vector3(- this.rotationY + this.extraXVal, this.rotationX + this.extraYVal, 0f);
		CameraController._targetFieldOfView = 60f;
		CameraController.speed = 20f;
		this._targetCamera = base.GetComponent<Camera>();
		
		
	}
	
	
	private void Update()
	{
		// A paused game or any state other than GamePlay stops all camera work, including the
		// field-of-view easing.
		if(Time.timeScale==0 || GameManager._instance.m_GameState!=GameManager.e_GameState.GamePlay)
			return;
		
		
		this.SetFieldOfView();
		if(!ZoomSlider.myScript.Is_AtSlider)
		{
			if (Input.GetKeyDown(KeyCode.Z))
			{
				this.ZoomCamera();
			}
			
			
			if(GameVar.GameControlles==1)
			{
				
				
				if (Input.GetMouseButton(0))
				{
					if (Input.GetMouseButtonDown(0))
					{
						// The drag is measured from the press point and added to the rotation
						// captured at the press, so it does not build up frame by frame.
						this.firstPoint = Input.mousePosition;
						this.xTemp = this.rotationX;
						this.yTemp = this.rotationY;
						
					}
					if (Input.GetMouseButton(0))
					{
						this.secondPoint = Input.mousePosition;
						float referenceFov = 80f;
						
						
						// Worked example: on a 1920-pixel-wide screen, a 480-pixel drag at field
						// of view 60 gives 480·180/1920 = 45, times 60/80 = 33.75 degrees added to
						// xTemp.
						float dragX = this.xTemp + (this.secondPoint.x - this.firstPoint.x) * 180f / Screen.width * (CameraController._targetFieldOfView / referenceFov);
						float dragY = this.yTemp + (this.secondPoint.y - this.firstPoint.y) * 90f / Screen.height * (CameraController._targetFieldOfView / referenceFov);
						// Both bounds shift by fov/80, which is 0.75 at field of view 60.
						this.rotationX = Mathf.Clamp(dragX, this._minXAngle + CameraController._targetFieldOfView / referenceFov, this._maxXAngle + CameraController._targetFieldOfView / referenceFov);
						this.rotationY = Mathf.Clamp(dragY, this._minYAngle + CameraController._targetFieldOfView / referenceFov, this._maxYAngle + CameraController._targetFieldOfView / referenceFov);
						
						
					}	
					
				}
				
				
			}
			else if(GameVar.GameControlles==2)
			{
				// This gives 5 at field of view 40. After dividing by 5 below, the tilt is scaled
				// by 1 at fov 40 and by 0.5 at fov 20.
				this.sensitivityX = 5 * CameraController._targetFieldOfView / 40;
				this.sensitivityY = 5 * CameraController._targetFieldOfView / 40;
				
				
				
				
				
				this.rotationX += Input.acceleration.x * sensitivityX/5;
				// The y tilt is offset by 0.35. The sum is added every frame with no
				// Time.deltaTime, so the turn per second depends on the frame rate.
				this.rotationY += (Input.acceleration.y+0.35f) * sensitivityY/5;
				
				// In tilt mode the bounds shift by fov/20, which is 3 at field of view 60.
				this.rotationX = Mathf.Clamp(this.rotationX, this._minXAngle + CameraController._targetFieldOfView / 20f, this._maxXAngle + CameraController._targetFieldOfView / 20f);
				this.rotationY = Mathf.Clamp(this.rotationY, this._minYAngle + CameraController._targetFieldOfView / 20f, this._maxYAngle + CameraController._targetFieldOfView / 20f);
			}
			
			else if(!ZoomSlider.myScript.Is_AtSlider)
			{
				
				if (Input.touchCount != 0 )
				{
					
					
					
					if (Input.GetTouch(0).phase == TouchPhase.Began)
					{
						// The finger id is stored so that a different finger arriving at index 0
						// cannot continue this drag.
						this.fingerId = Input.GetTouch(0).fingerId;
						this.firstPoint = Input.GetTouch(0).position;
						this.xTemp = this.rotationX;
						this.yTemp = this.rotationY;
						
					}
					
					if (Input.GetTouch(0).phase == TouchPhase.Moved)
					{
						if (this.fingerId == Input.GetTouch(0).fingerId)
						{
							
							this.secondPoint = Input.GetTouch(0).position;
							float referenceFov = 40f;
							
							float dragX = this.xTemp + (this.secondPoint.x - this.firstPoint.x) * 180f / Screen.width * (CameraController._targetFieldOfView / referenceFov );
							float dragY = this.yTemp + (this.secondPoint.y - this.firstPoint.y) * 90f / Screen.height * (CameraController._targetFieldOfView / referenceFov );
							
							// The horizontal angle is not clamped in touch mode. The vertical
							// minimum shifts by fov/40 and the maximum by fov/20.
							this.rotationX = dragX;
							this.rotationY = Mathf.Clamp(dragY, this._minYAngle + CameraController._targetFieldOfView / referenceFov , this._maxYAngle + CameraController._targetFieldOfView / 20f);
						
							
						}
					}
				}
				
			}
			
			
			
					
			// A sway of 0.01 degrees at most, applied on top of the smoothed angles.
			this.extraXVal = Mathf.Sin(Time.time) / 100;
			this.extraYVal = Mathf.Cos(Time.time) / 100;
			// With t = 2·deltaTime, each frame at 60 fps closes about 3.3% of the remaining gap.
			this.FinalRotWithLerp.x = Mathf.Lerp(this.FinalRotWithLerp.x, this.rotationX, Time.deltaTime* 2);
			this.FinalRotWithLerp.y = Mathf.Lerp(this.FinalRotWithLerp.y, this.rotationY,Time.deltaTime* 2);
			this.FinalRotWithLerp.z = 0;
			
			// Angles are applied in every mode: touch (3), tilt (2) and mouse (1).
			if(GameVar.GameControlles==3 || GameVar.GameControlles==2)
			{
			base.transform.localEulerAngles = new Vector3(-this.FinalRotWithLerp.y + this.extraXVal, this.FinalRotWithLerp.x + this.extraYVal, 0f);
			}
			if(GameVar.GameControlles==1)
			{
				
			base.transform.localEulerAngles = new Vector3(-this.FinalRotWithLerp.y + this.extraXVal, this.FinalRotWithLerp.x + this.extraYVal, 0f);
			}
			
			
		}
										
	}
	
	
	/// <summary>
	/// Swaps the zoom button between its two textures and toggles zoom, but only when the position
	/// falls inside the button's screen rect.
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
	/// Re-bases the drag origin, only when exactly one touch is down.
	/// </summary>
	public void SetTouchPosition()
	{
		if(Input.touchCount==1)
			{
				
				firstPoint = Input.GetTouch(0).position;
				xTemp = rotationX;
				yTemp = rotationY;
				downTime = Time.time;
				
			}
	}
	/// <summary>
	/// Moves toward the target at speed per second and snaps once within 1 degree. For example,
	/// going from 60 to 40 at speed 20 takes about one second.
	/// </summary>
	private void SetFieldOfView()
	{
		
		
		
		
		if (CameraController._targetFieldOfView != this._targetCamera.fieldOfView)
		{
			
			if (this._targetCamera.fieldOfView > CameraController._targetFieldOfView + 1f)
			{
				this._targetCamera.fieldOfView -= Time.deltaTime * CameraController.speed;
			}
			else if (this._targetCamera.fieldOfView < CameraController._targetFieldOfView - 1f)
			{
				this._targetCamera.fieldOfView += Time.deltaTime * CameraController.speed;
			}
			else
			{
				this._targetCamera.fieldOfView = CameraController._targetFieldOfView;
			}
		}
	}
	public void ZoomCamera()
	{
		// zoomMode starts false, so the first call zooms in. For example, with _targetZoomVal 40
		// and ZoomValue 10 the target becomes 30.
		if (!zoomMode)
		{
			zoomMode = true;
			CameraController._targetFieldOfView =_targetZoomVal - ZoomScript.myScript.ZoomValue;
		}
		else
		{
			zoomMode = false;
			// Zooming out returns to 40, not the 60 set in Start.
			CameraController._targetFieldOfView = 40f;	
		}
	}
	
	public void ExtraZoom()
	{
			// Changes the zoomed target without touching zoomMode, so the slider can adjust zoom
			// without toggling it.
			CameraController._targetFieldOfView =_targetZoomVal - ZoomScript.myScript.ZoomValue;
	}
	
		
			
}
