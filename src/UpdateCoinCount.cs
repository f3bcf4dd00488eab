/*
 * Shows StaticVariables.mi_TotalCoins in the Text on this object, setting it in Awake and
 * rewriting it only on frames where the value changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateCoinCount : MonoBehaviour {

	public Text _CoinText;

	private int currentCoinVal = -1;

	void Awake () {
		_CoinText = GetComponent<Text> ();
		currentCoinVal = StaticVariables.mi_TotalCoins;
		_CoinText.text = "" + currentCoinVal;
	}

	void Update () {
		if (currentCoinVal != StaticVariables.mi_TotalCoins) {
			currentCoinVal = StaticVariables.mi_TotalCoins;
			_CoinText.text = "" + currentCoinVal;
		}
	}

}
