using UnityEngine;

/// <summary>
/// Sniper ray shooter. fire() casts projectilecount rays along this transform's forward, spread by
/// inaccuracy. A hit on a dino zone is counted and handed to the bullet-follow camera, which
/// delivers the zone's damage (BulletControl reads hit); a hit elsewhere on a dino is a body shot.
/// </summary>
public class raycastfire : MonoBehaviour
{
	public static raycastfire _instance;

	public RaycastHit hit;

	public int mi_HeadShots;
	public int mi_BrainShots;
	public int mi_LungShots;
	public int mi_HeartShots;

	public float inaccuracy;
	public float damage;
	public float range;
	public float force;
	public int projectilecount = 1;
	public LayerMask mask = -1;

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Zone of a dino collider by its tag: 0 head, 1 brain, 2 heart, 3 lungs, 4 anywhere else.
	/// </summary>
	public static int Get_ShotZone(Collider _col)
	{
		string _tag = _col.tag;
		if (_tag.Contains("_Head")) return 0;
		if (_tag.Contains("_Brain")) return 1;
		if (_tag.Contains("_Heart")) return 2;
		if (_tag.Contains("_Lungs")) return 3;
		return 4;
	}

	/// <summary>
	/// Adds one to the counter of the zone; body shots have none.
	/// </summary>
	public static void Count_Shot(int _zone, ref int _head, ref int _brain, ref int _heart, ref int _lungs)
	{
		if (_zone == 0) _head++;
		else if (_zone == 1) _brain++;
		else if (_zone == 2) _heart++;
		else if (_zone == 3) _lungs++;
	}

	public void fire()
	{
		for (int i = 0; i < projectilecount; i++)
		{
			RaycastHit _hit;
			Vector3 _dir = transform.forward + Random.insideUnitSphere * inaccuracy;
			if (!Physics.Raycast(transform.position, _dir, out _hit, range, mask))
				continue;

			DinoBehaviourHandler _dino = _hit.collider.GetComponentInParent<DinoBehaviourHandler>();
			if (_dino == null || _dino.mf_HealthVal <= 0)
				continue;

			_dino.Activate_BloodProjector(_hit);
			int _zone = Get_ShotZone(_hit.collider);
			if (_zone < 4)
			{
				hit = _hit;
				Count_Shot(_zone, ref mi_HeadShots, ref mi_BrainShots, ref mi_HeartShots, ref mi_LungShots);
				genericShooter.myScript.CreateBullet(_hit.point);
			}
			else
			{
				_dino.Apply_Damage(damage, 4);
			}
		}

		// Any shot is heard: the level's dinos are alerted.
		if (GameManager._instance && GameManager._instance.scr_LevelInfo)
			GameManager._instance.scr_LevelInfo.Make_AllDinoAlert();
	}
}
