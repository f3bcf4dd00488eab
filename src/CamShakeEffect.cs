/*
 * Shakes TargetPlayer's local position with iTween in one of eight fixed directions, chosen by the
 * number passed to CallEffect. A one-second cooldown is kept in Is_ReadyToShake and cleared by a
 * delayed MakeReady. Any request made while the cooldown is active is dropped. Patterns 1, 2, 7
 * and 8 shake along one axis for 0.3 s. Patterns 3 to 6 shake along a diagonal for 0.2 s.
 */
using UnityEngine;

public class CamShakeEffect : MonoBehaviour
{
	
	/// <summary>
	/// Static handle, set in Awake, to the most recently awoken instance.
	/// </summary>
	public static CamShakeEffect myScript;
	public GameObject TargetPlayer;
	[HideInInspector]
	public bool Is_ReadyToShake;
	
	void Awake()
	{
		myScript=this;
		Is_ReadyToShake=true;
	}
	
	public void CallEffect(int Count)
	{
		if(Is_ReadyToShake)
		{
			// A count outside 1–8 matches no case but still reaches the cooldown below, so it
			// blocks shakes for a second without shaking.
			switch(Count)
			{
				case 1:
					      ShakeEffect1();
				      break;
				
				case 2:
					      ShakeEffect2();
				      break;
				
				case 3:
					      ShakeEffect3();
				      break;
				
				case 4:
					      ShakeEffect4();
				      break;
				
				case 5:
					      ShakeEffect5();
				      break;
				
				case 6:
					      ShakeEffect6();
				      break;
				
				case 7:
					      ShakeEffect7();
				      break;
				
				case 8:
					      ShakeEffect8();
				      break;
				
				
				
				
			}
			
			
			// The cooldown lasts one second whatever the shake's length, so at most one shake
			// starts per second.
			Is_ReadyToShake=false;
			Invoke("MakeReady",1);
		}
		
		
	}
	
	void MakeReady()
	{
		Is_ReadyToShake=true;
	}
	
	
	void ShakeEffect1()
	{
		// An amplitude of 2.5 on x only. "islocal" makes the shake relative to the object's
		// parent.
		iTween.ShakePosition(TargetPlayer.gameObject, iTween.Hash( "x",2.5, "y",0, "z",0, "time",0.3,"delay",0, "islocal",true ,"easetype", iTween.EaseType.easeInOutElastic ));
	}
	
	void ShakeEffect2()
	{
		iTween.ShakePosition(TargetPlayer.gameObject, iTween.Hash( "x",0f, "y",2.5, "z",0, "time",0.3,"delay",0, "islocal",true ,"easetype", iTween.EaseType.easeInOutElastic ));
	}
	
	void ShakeEffect3()
	{
		iTween.ShakePosition(TargetPlayer.gameObject, iTween.Hash( "x",2.5, "y",2.5, "z",0, "time",0.2,"delay",0, "islocal",true ,"easetype", iTween.EaseType.easeInOutElastic ));
	}
	
	void ShakeEffect4()
	{
		// The signs set the diagonal: positive x with negative y. Patterns 3, 5 and 6 cover the
		// other three sign pairs.
		iTween.ShakePosition(TargetPlayer.gameObject, iTween.Hash( "x",2.5, "y",-2.5, "z",0, "time",0.2,"delay",0, "islocal",true ,"easetype", iTween.EaseType.easeInOutElastic ));
	}
	
	void ShakeEffect5()
	{
		iTween.ShakePosition(TargetPlayer.gameObject, iTween.Hash( "x",-2.5, "y",-2.5, "z",0, "time",0.2,"delay",0, "islocal",true ,"easetype", iTween.EaseType.easeInOutElastic ));
	}
	
	void ShakeEffect6()
	{
		iTween.ShakePosition(TargetPlayer.gameObject, iTween.Hash( "x",-2.5, "y",2.5, "z",0, "time",0.2,"delay",0, "islocal",true ,"easetype", iTween.EaseType.easeInOutElastic ));
	}
	
	void ShakeEffect7()
	{
		iTween.ShakePosition(TargetPlayer.gameObject, iTween.Hash( "x",-2.5, "y",0, "z",0, "time",0.3,"delay",0, "islocal",true ,"easetype", iTween.EaseType.easeInOutElastic ));
	}
	void ShakeEffect8()
	{
		iTween.ShakePosition(TargetPlayer.gameObject, iTween.Hash( "x",0, "y",-2.5, "z",0, "time",0.3,"delay",0, "islocal",true ,"easetype", iTween.EaseType.easeInOutElastic ));
	}
	
}
