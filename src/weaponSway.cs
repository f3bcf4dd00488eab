using UnityEngine;

/// <summary>
/// Weapon sway: the weapon tilts a little against the look input (mouse drag or first touch) and
/// eases back when it stops; less while aiming (doaim, set by genericShooter).
/// </summary>
public class weaponSway : MonoBehaviour
{
	public bool doaim;
	public float mf_SwayAmount = 0.05f;
	public float mf_AimSwayAmount = 0.01f;
	public float mf_MaxAngle = 2f;
	public float mf_Smooth = 4f;

	Vector3 mv_LastMouse;

	void Update()
	{
		Vector2 _look = Vector2.zero;
		if (Input.touchCount > 0)
		{
			_look = Input.GetTouch(0).deltaPosition;
		}
		else if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
		{
			_look = Input.mousePosition - mv_LastMouse;
		}
		mv_LastMouse = Input.mousePosition;

		float _amount = doaim ? mf_AimSwayAmount : mf_SwayAmount;
		float _x = Mathf.Clamp(_look.y * _amount, -mf_MaxAngle, mf_MaxAngle);
		float _y = Mathf.Clamp(-_look.x * _amount, -mf_MaxAngle, mf_MaxAngle);
		transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(_x, _y, 0), Time.deltaTime * mf_Smooth);
	}
}
