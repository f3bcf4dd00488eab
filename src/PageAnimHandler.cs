using UnityEngine;

/// <summary>
/// Animates a UI page: Call_TweenIn scales it up from nothing to full size, Call_TweenOut scales it
/// down to nothing. Both are also invoked by name.
/// </summary>
public class PageAnimHandler : MonoBehaviour
{
	public float mf_TweenTime = 0.3f;

	public void Call_TweenIn()
	{
		transform.localScale = Vector3.zero;
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", mf_TweenTime, "easetype", iTween.EaseType.spring));
	}

	public void Call_TweenOut()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", mf_TweenTime, "easetype", iTween.EaseType.linear));
	}
}
