/*
 * Each time the object is enabled, fills a Text with the MoreGames pop-up string, taking this
 * object's Text when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateMoregamesCount : MonoBehaviour {

	public Text _CountText;

	void OnEnable () {
		if (_CountText == null) {
			_CountText = GetComponent<Text> ();
		}

		_CountText.text = "" + ExternalInterfaceHandler.Instance.getStringForPopUps (eBUTTON_CALL_STATE.MoreGames);
	}
}
