/*
 * While Touch_Enable is set, maps the pointer's vertical viewport position onto a slider object
 * and an integer ZoomValue, then pushes the value to CameraController through ExtraZoom. Releasing
 * the mouse button clears Touch_Enable.
 */
using UnityEngine;

public class ZoomScript : MonoBehaviour
{
	
	public static ZoomScript myScript;
	public GameObject SliderObj;
	public float Height_Min;
	public float Height_Max;
	float Height_Total;
	
	public bool Touch_Enable;
	
	Vector2 Pos_Touch;
	
	public int ZoomValue;

	void Awake()
	{
		myScript=this;	
	}
	
	void Start ()
	{
		Input.multiTouchEnabled=true;
		
		Height_Total=Height_Max-Height_Min;	
	}
	
	// Update is called once per frame
    void Update()
	{
		if(Touch_Enable)
        {
		Pos_Touch=Camera.main.ScreenToViewportPoint(Input.mousePosition);
		
			// Outside the band the slider and the zoom keep their last values.
			if(Pos_Touch.y<=Height_Max && Pos_Touch.y >= Height_Min)
			{
				SliderObj.transform.position=new Vector3(SliderObj.transform.position.x,Pos_Touch.y,10);
				// Zoom follows the slider's new position.
				ZoomValue=(int)(((SliderObj.transform.position.y-Height_Min)/Height_Total ) *Height_Max*10 *2);
				CameraController.myScript.ExtraZoom();
			}
			
			if(Input.GetMouseButtonUp(0))
			{
				Touch_Enable=false;	
			}
		
		
		
		}
	
	}
	
	void OnGUI()
	{
	}
	
	
	
	
	
	
}
