using UnityEngine;
using System.Collections;

/// <summary>
/// Assault rifle, the counterpart of genericShooter without the bullet-follow camera: while the
/// fire button is held it fires at fireRate through RayCastFire_Assault until the clip is empty,
/// then reloads; the reload button reloads at once. The main camera eases to aimFOV in zoom mode.
/// </summary>
public class GenericShooter_Assault : MonoBehaviour
{
	public static GenericShooter_Assault myScript;

	public bool Is_ZoomMode;
	public float aimFOV = 45f;
	public float normalFOV = 60f;
	public float ZoomMiltiplier = 1f;

	public Transform rayfirer;
	public Transform muzzle;
	public AudioSource fireAudioSource;
	public AudioClip fireSound;
	public AudioClip reloadSound;
	public AnimationClip fireAnim;
	public AnimationClip reloadAnim;

	public float fireRate = 0.1f;
	public int clipSize = 30;
	public int currentammo = 30;
	public int ammo = 300;
	public int projectilecount = 1;
	public float inaccuracy = 0.02f;
	public float damage = 35f;
	public float range = 150f;
	public float force = 300f;

	bool Is_Fire;
	bool isreloading;
	float mf_NextFire;

	void Awake()
	{
		myScript = this;
	}

	void Start()
	{
		RayCastFire_Assault ray = rayfirer.GetComponent<RayCastFire_Assault>();
		ray.inaccuracy = inaccuracy;
		ray.damage = damage;
		ray.range = range;
		ray.force = force;
		ray.projectilecount = projectilecount;
		Show_BulletCount();
	}

	void Update()
	{
		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, Is_ZoomMode ? aimFOV : normalFOV, Time.deltaTime * 5.0f);

		if (Is_Fire && !isreloading && Time.time >= mf_NextFire)
		{
			if (currentammo > 0)
			{
				fire();
			}
			else
			{
				reload();
			}
		}
	}

	public void CheckFire(bool Is_FireInput)
	{
		Is_Fire = Is_FireInput;
	}

	void fire()
	{
		mf_NextFire = Time.time + fireRate;
		currentammo--;

		foreach (ParticleSystem flash in muzzle.GetComponentsInChildren<ParticleSystem>())
		{
			flash.Emit(1);
		}
		rayfirer.SendMessage("fire", SendMessageOptions.DontRequireReceiver);

		fireAudioSource.clip = fireSound;
		fireAudioSource.pitch = 0.98f + 0.1f * Random.value;
		fireAudioSource.Play();
		GetComponent<Animation>().Play(fireAnim.name);
		Show_BulletCount();

		if (currentammo <= 0)
		{
			reload();
		}
	}

	/// <summary>
	/// Refills the clip from the spare ammunition once the reload animation has played; does
	/// nothing while reloading, with a full clip or with no spare ammunition.
	/// </summary>
	public void reload()
	{
		if (isreloading || currentammo >= clipSize || ammo <= 0)
			return;

		isreloading = true;
		fireAudioSource.clip = reloadSound;
		fireAudioSource.Play();
		GetComponent<Animation>().Play(reloadAnim.name);
		StartCoroutine(Finish_Reload(reloadAnim.length));
	}

	IEnumerator Finish_Reload(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		int _take = Mathf.Min(clipSize - currentammo, ammo);
		ammo -= _take;
		currentammo += _take;
		isreloading = false;
		Show_BulletCount();
	}

	void Show_BulletCount()
	{
		if (InGameUIHandler._instance)
			InGameUIHandler._instance.Text_BulletCount.text = currentammo + " / " + ammo;
	}
}
