using UnityEngine;

/// <summary>
/// Assault rifle ray shooter. fire() casts projectilecount rays along this transform's forward,
/// spread by inaccuracy; a dino hit takes damage at once in the zone its collider's tag names, and
/// the zone of the killing hit is counted for the level-complete rewards.
/// </summary>
public class RayCastFire_Assault : MonoBehaviour
{
	public static RayCastFire_Assault myScript;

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
		myScript = this;
	}

	public void fire()
	{
		// The shot is heard before it lands: a kill that ends a wave must not spend the next wave's alert.
		if (GameManager._instance && GameManager._instance.scr_LevelInfo)
			GameManager._instance.scr_LevelInfo.Make_AllDinoAlert();

		for (int i = 0; i < projectilecount; i++)
		{
			Vector3 _dir = transform.forward + Random.insideUnitSphere * inaccuracy;
			if (!Physics.Raycast(transform.position, _dir, out hit, range, mask))
				continue;

			DinoBehaviourHandler _dino = hit.collider.GetComponentInParent<DinoBehaviourHandler>();
			if (_dino == null || _dino.mf_HealthVal <= 0)
				continue;

			int _zone = raycastfire.Get_ShotZone(hit.collider);
			_dino.Activate_BloodProjector(hit);
			_dino.Apply_Damage(damage, _zone);
			if (_dino.mf_HealthVal <= 0)
				raycastfire.Count_Shot(_zone, ref mi_HeadShots, ref mi_BrainShots, ref mi_HeartShots, ref mi_LungShots);
		}
	}
}
