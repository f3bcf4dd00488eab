/*
 * Keeps the static sensitivity value in step with a UI slider and its saved PlayerPrefs entry.
 */
using UnityEngine;

public class Checkslidervalue : MonoBehaviour {
    public static int Sensitivityvalue = 5;
    public UnityEngine.UI.Slider _Slidervalue;
	// Use this for initialization
	void Awake () {
        // Until a value is saved, the default of 5 holds.
        Sensitivityvalue = PlayerPrefs.GetInt(StaticVariables.Sensitivityvalue, 5);
	}
    void OnEnable()
    {       
        _Slidervalue.value = PlayerPrefs.GetInt(StaticVariables.Sensitivityvalue, 5);
        Sensitivityvalue = PlayerPrefs.GetInt(StaticVariables.Sensitivityvalue, 5);
    }
    public void CheckSlidervaluefunc()
    {
        // Fractional slider values round up before saving, so 3.2 is stored as 4; the static is
        // then read back from the saved value.
        PlayerPrefs.SetInt(StaticVariables.Sensitivityvalue, Mathf.CeilToInt(_Slidervalue.value));
        Sensitivityvalue = PlayerPrefs.GetInt(StaticVariables.Sensitivityvalue);
        Debug.Log("_SLider value " + _Slidervalue.value + " Sensitivity : " + Sensitivityvalue);
    }
}
