using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Flash on an Image (screen fade, blood splash): after the delay the image shows at full alpha,
/// then fades out over mf_FadeTime.
/// </summary>
public class FadeInOut : MonoBehaviour
{
	public float mf_FadeTime = 0.5f;

	public IEnumerator Call_Fade(float _delay)
	{
		Image im_Fade = GetComponent<Image>();
		yield return new WaitForSeconds(_delay);

		Color _clr = im_Fade.color;
		for (float _time = 0; _time < mf_FadeTime; _time += Time.deltaTime)
		{
			_clr.a = 1 - _time / mf_FadeTime;
			im_Fade.color = _clr;
			yield return null;
		}
		_clr.a = 0;
		im_Fade.color = _clr;
	}
}
