/*
 * Handles zoom UI events. SliderState records whether the slider is held, which CameraController
 * reads to pause look input, and sets the sniper aim field of view from the slider. Btn_Zoom
 * toggles assault zoom mode.
 */
using UnityEngine;

public class ZoomSlider : MonoBehaviour
{
	public static ZoomSlider myScript;
	public GameObject MySlider;
 	public bool Is_AtSlider=false;
	
	void Awake()
	{
		myScript=this;	
	}
	
	public void SliderState(bool Is_SliderState)
	{
		Is_AtSlider=Is_SliderState;
		
			// Worked example: a slider value of 2 with a multiplier of 5 gives 45 − 10 = 35.
			genericShooter.myScript.aimFOV=45-(MySlider.gameObject.GetComponent<UnityEngine.UI.Slider>().value*genericShooter.myScript.ZoomMiltiplier);
	}
	
	public void Btn_Zoom()
	{
		if(GenericShooter_Assault.myScript.Is_ZoomMode)
		{
			GenericShooter_Assault.myScript.Is_ZoomMode=false;
		}
		else
		{
			GenericShooter_Assault.myScript.Is_ZoomMode=true;
			// Turning zoom on always uses a fixed slider value of 10.
			GenericShooter_Assault.myScript.aimFOV=45-(10*GenericShooter_Assault.myScript.ZoomMiltiplier);
		}
		
	}
	
}
