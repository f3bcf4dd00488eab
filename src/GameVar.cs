/*
 * Sets the static control scheme in Start: 3 on Android and 1 elsewhere, with Is_Test forcing 3 on
 * any platform.
 */
using UnityEngine;


public class GameVar : MonoBehaviour {
	public static GameVar myScript;
	[HideInInspector]
	public static int GameControlles;//1-Single Finger,2-Gyro ,3-DUal Finger
	
	public bool Is_Test;

	void Awake()
	{
		myScript=this;
	
	}
	
	
	void Start () {
		
		if(Application.platform == RuntimePlatform.Android)
		{
			GameControlles=(3);
		}
		else
		{
			GameControlles=(1);
		}
		
		if(Is_Test)
			GameControlles=3;

		

	}
	
}
