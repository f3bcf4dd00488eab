/*
 * Moves a spawned bullet toward a stored point and, when it arrives or touches a trigger, runs one
 * hit sequence. The sequence damages a dinosaur according to the struck collider's tag, plays
 * blood effects and sound, has the camera follow the bullet and then switch back, fades the screen
 * and destroys the bullet.
 */
using UnityEngine;

public class BulletControl : MonoBehaviour
{

    public Vector3 _posToMove;

    public float _BulletHitValue;
    float _OriginalMovementSpeed;
    public Transform _bulletMesh;
    public float _speed = 50f;
    public GameObject mg_Particle;
    /// <summary>
    /// Set by the first hit, so OnHitWithAI runs only once per bullet.
    /// </summary>
    bool onHit;
    public GameObject mg_BldParticle;
    void OnEnable()
    {
        // Blood particles stay hidden until OnHitTarget turns them on.
        mg_BldParticle.SetActive(false);
    }
    void SetTimescale()
    {
        Time.timeScale = 1f;
    }
    public bool isMoveBullet;
    void FixedUpdate()
    {

        if (isMoveBullet)
        {
            // Speed ramps from zero toward _speed; with a 0.02 s step and _speed 50, the first
            // step gives 0 + 50 × 0.02 = 1.
            _OriginalMovementSpeed = Mathf.Lerp(_OriginalMovementSpeed, _speed, Time.deltaTime);
            Vector3 _direction = (_posToMove - transform.position).normalized;
            transform.position += _direction * Time.fixedDeltaTime * _OriginalMovementSpeed;
            transform.LookAt(_posToMove);
            _bulletMesh.Rotate(0, 1000 * Time.fixedDeltaTime, 0, Space.Self);
            float _dis = Vector3.Distance(transform.position, _posToMove);
            // Within one unit the bullet counts as arrived and hits whatever collider
            // raycastfire's last hit holds, even without a trigger contact.
            if (_dis < 1f)
            {
                if (!onHit)
                {
                    OnHitWithAI(raycastfire._instance.hit.collider);

                }
            }
        }
    }

    void OnHitWithAI(Collider _col)
    {
        if (onHit)
            return;
        onHit = true;
        Debug.Log("-- Bullet Destroyed--");
        isMoveBullet = false;
        // Time scale is reset before the Invoke below, since Invoke waits in scaled time.
        Time.timeScale = 1f;
        DisableMeshRenderer();
        if (CameraSmoothFollow._instance)
            CameraSmoothFollow._instance.SetCameraMovementStatus(true, transform, CameraSmoothFollow.eCameraMode.MoveCamera);
        OnHitTarget(_col);
        StartCoroutine(InGameUIHandler._instance.im_FadeObj.GetComponent<FadeInOut>().Call_Fade(0.8f));
        // After 1.5 s DestroyAfterDelay hands the camera back in CP3 mode with no target and
        // destroys the bullet 0.1 s later.
        Invoke("DestroyAfterDelay", 1.5f);

    }
    void OnTriggerEnter(Collider _col)
    {

        if (onHit)
            return;
        OnHitWithAI(_col);

    }
    void DisableMeshRenderer()
    {
        GetComponent<MeshRenderer>().enabled = false;
        _bulletMesh.gameObject.SetActive(false);

    }
    void DestroyAfterDelay()
    {
        if (CameraSmoothFollow._instance)
            CameraSmoothFollow._instance.SetCameraMovementStatus(false, null, CameraSmoothFollow.eCameraMode.CP3);
        Destroy(gameObject, .1f);
    }
    void OnHitTarget(Collider _obj)
    {
        if (CameraSmoothFollow._instance)
            CameraSmoothFollow._instance.ChangeFOV();
        mg_BldParticle.SetActive(true);
        mg_Particle.SetActive(false);
        // Only colliders under a DinoBehaviourHandler take damage. The tag checks are independent,
        // so a tag containing several of these parts applies damage once for each. Head deals 101,
        // and the organs deal 100 with indices 1 to 3.
        if (_obj.transform.GetComponentInParent<DinoBehaviourHandler>())
        {
            _obj.transform.GetComponentInParent<Animator>().enabled = true;
            if (_obj.transform.tag.Contains("_Head"))
            {
                _obj.transform.GetComponentInParent<DinoBehaviourHandler>().Apply_Damage(101f, 0);
            }
            if (_obj.transform.tag.Contains("_Brain"))
            {
                _obj.transform.GetComponentInParent<DinoBehaviourHandler>().Apply_Damage(100f, 1);
            }
            if (_obj.transform.tag.Contains("_Heart"))
            {
                _obj.transform.GetComponentInParent<DinoBehaviourHandler>().Apply_Damage(100f, 2);
            }
            if (_obj.transform.tag.Contains("_Lungs"))
            {
                _obj.transform.GetComponentInParent<DinoBehaviourHandler>().Apply_Damage(100f, 3);
            }
        }
        Debug.Log("On Hit");
        if (Sound_Manager._instance)
            Sound_Manager._instance.Sound_BloodSplit.Play();
        genericShooter.myScript.OnShoot();
    }
}
