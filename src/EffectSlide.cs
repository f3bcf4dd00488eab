/*
 * Scrolls this object up to local y 150 over 5 s with iTween, then repeats from the start forever.
 */
using UnityEngine;

public class EffectSlide : MonoBehaviour {

	// Use this for initialization
	void Start () {
		iTween.MoveTo(gameObject, iTween.Hash("y",150, "time", 5, "islocal", true,"easetype", iTween.EaseType.linear,"looptype", iTween.LoopType.loop));
	}
}
