/*
 * Aims a camera at a target set through SetCameraMovementStatus, which also switches the Camera
 * component on or off; while off, both update loops do nothing. In CP3 mode the camera trails the
 * target with a sideways offset; other modes only look at it. ChangeFOV adds a quick zoom-out.
 */
using UnityEngine;

public class CameraSmoothFollow : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other scripts reach.
    /// </summary>
    public static CameraSmoothFollow _instance;
    public enum eCameraMode{
        MoveCamera = 0,
        CP3 =1,
        RotationCamera = 2,
    };
    public eCameraMode  mMode;
    public Transform target;
    public float  height;
    public float smooth = 0.01f;
    float  updateSpeed = 7.0f;
    float yVelocity;
    float _RightLeftMovementVal = -0.25f;
    float _fUpdateTime;

    public bool isFOVChange;
    void Awake () {
        _instance = this;
    }
    void OnEnable () {
    }
    bool isCameraMovement;
    void FixedUpdate () {
        if(isCameraMovement==false)
          return;
        // CP3 reads target without a null check; BulletControl passes a null target only together
        // with isMove false, which returns early above.
        if(mMode==eCameraMode.CP3)
        {
            Vector3 _pos = target.transform.position + target.transform.right * _RightLeftMovementVal;
            // Follow speed eases from 5 toward 30; with a 0.02 s step, 5 + 25 × 0.1 = 7.5.
            _fUpdateTime = Mathf.Lerp(_fUpdateTime,30,Time.fixedDeltaTime*5);
            transform.position = Vector3.Lerp(transform.position, _pos, Time.fixedDeltaTime  *_fUpdateTime );
            transform.LookAt(target.transform.position);
        // SetCameraMovementStatus starts the offset at the opposite sign from the one eased toward
        // here, so the camera drifts across the target.
        if(genericShooter.myScript.isRightplace)
        {
            _RightLeftMovementVal = Mathf.Lerp(_RightLeftMovementVal,-0.25f,Time.fixedDeltaTime*0.5f);
        }
        else
        {
            _RightLeftMovementVal = Mathf.Lerp(_RightLeftMovementVal,0.25f,Time.fixedDeltaTime*0.5f);
        }
        }
        else
        {
            if(target!=null)
            transform.LookAt(target);
        }
    }
   
    void Update(){ 
        if(isCameraMovement==false)
          return;
        
        if (target!=null){
            transform.LookAt(target);	
		}	
         
	}
    public void SetCameraMovementStatus(bool isMove,Transform _target,eCameraMode mCameraMode = eCameraMode.CP3){
        _fUpdateTime = 5;
        if(genericShooter.myScript.isRightplace){
            _RightLeftMovementVal = 0.25f;
        }
        else{
             _RightLeftMovementVal = -0.25f;
        }
        mMode =mCameraMode;
        isCameraMovement = isMove;
        GetComponent<Camera>().enabled = isCameraMovement;
        target = _target;
    }
    public void ChangeFOV(){
        // Tweens the field of view from 15 to 60 over 0.2 s through FOVChange while moving the
        // camera 15 units along Z over 1 s.
        iTween.ValueTo(gameObject,iTween.Hash("from",15,"to",60,"time",.2f,"Onupdate","FOVChange","easetype",iTween.EaseType.linear));
        iTween.MoveAdd(gameObject,iTween.Hash("Z",-15,"time",1f,"easetype",iTween.EaseType.linear));
    }
    void FOVChange(float _val){
        
        GetComponent<Camera>().fieldOfView = _val;
    }
}
