/*
 * Provides a default platform interface that only logs requests from the game and passes results
 * back through one stored callback. Instance creates a persistent object holding the handler on
 * first use. OnAdsRelatedCalls, OnExternalCallFromGame and OnPGSRelatedCalls record the requested
 * button state and, for the first two, the callback. OnReturn or OnVideoAdsViewSuccess later
 * invoke that callback and clear it. The virtual methods let a subclass replace this behaviour,
 * and the string and status getters return fixed defaults.
 */
using UnityEngine;
using System;

public enum eBUTTON_CALL_STATE
{
	None,
	SignIn,
	ShowAchievement,
	ShowLeaderboard,
	SubmitAchievement,
	SubmitScore,
	ResumeVideoAds,
	CoinVideoAds,
	Discount,
	NoAds,
	UnlockAllLevels,
	UnlockAllUpgrades,UnlockAllLevelsAndUpgrades,
	MoreGames,
	FBShare,
	Rate,
	PromoCode,
	GiftBox,
	YouTubeSubscribe,
	AdsState


}

public enum eADS_STATE{
	GamePlay,
	Menu,
	Pause,
	LevelComplete,
	LevelFailed,
	ResumePage,
	LevelSelection
}
public enum eVIDEO_ADS_STATE{
	InstantCoin,
	FreeStuff,
	FreeHealth,
	ResumeGame,
}
public class ExternalInterfaceHandler : MonoBehaviour {

	private static ExternalInterfaceHandler mInstance=null;
	public static ExternalInterfaceHandler Instance
	{
		get{
			// Created on first access, so this property always hands out the same single instance.
			if(mInstance == null)
			{
				
				GameObject go = new GameObject();
				go.name = "ExternalInterfaceHandler";
				// The handler survives scene loads, and the screen is kept from sleeping once it
				// exists.
				DontDestroyOnLoad(go);
				
				Type HandlerType = Type.GetType("AndroidExternalInterfaceHandler");
				mInstance = go.AddComponent<ExternalInterfaceHandler>();
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
			return mInstance;
		}
	}
	//CALL-BACK FROM THE INTERFACE CLASS TO GAME MANAGER
	public delegate void ExternalInterfaceCallBack(eBUTTON_CALL_STATE _btnState);
	/// <summary>
	/// Holds at most one pending callback. A new request replaces it only when that request passes
	/// a non-null callback, and it is cleared after any reply.
	/// </summary>
	public ExternalInterfaceCallBack OnInterfaceCallback = null;

	//TRACK STATE OF THE BUTTON PRESED
	protected eBUTTON_CALL_STATE mButtonState = eBUTTON_CALL_STATE.None;

	//TRACK GAME-CENTER SIGN-IN STATUS
	public bool isSignedIn = false;
	string _status=string.Empty;

	//HANDLE BUTTON EVENTS FROM UI
	public virtual void OnAdsRelatedCalls(eADS_STATE mAdsState,int levelNo,ExternalInterfaceCallBack onCallBack=null)
	{
		Debug.Log("Ads State::"+mAdsState);
		// Every ad request records AdsState, so a later OnReturn with no arguments reports
		// AdsState.
		mButtonState = eBUTTON_CALL_STATE.AdsState;
		if(onCallBack != null)
			OnInterfaceCallback = onCallBack;
		switch (mAdsState)
		{
		case eADS_STATE.GamePlay :
			Debug.Log("************* GAME PLAY Ads Success:");
			break;

		case eADS_STATE.LevelComplete :
			Debug.Log("************* LEVEL COMPLETE Ads Success:");
			break;

		case eADS_STATE.LevelFailed :
			Debug.Log("************* LEVEL FAIL Ads Success:");
			break;

		case eADS_STATE.Menu :
			
			Debug.Log("************* MENU Ads Success:");
			break;

		case eADS_STATE.ResumePage :
			Debug.Log("************* Resume Page Ads Success:");
			break;
		case eADS_STATE.LevelSelection :
			Debug.Log("************* Level Selection Ads Success:");
			break;
		case eADS_STATE.Pause :
			Debug.Log("************* Pause Ads Success:");
			break;

		}
	}
	public virtual void OnExternalCallFromGame(eBUTTON_CALL_STATE _touchState,ExternalInterfaceCallBack onCallBack=null)
	{
		Debug.Log("::"+_touchState);
		mButtonState = _touchState;
		if(onCallBack != null)
			OnInterfaceCallback = onCallBack;
		// Requests that call OnReturn here answer at once with the state just stored; the others
		// only log and leave the callback waiting for an outside OnReturn.
		switch (_touchState)
		{
		case eBUTTON_CALL_STATE.PromoCode:
			
			Debug.Log("************* PROMO CODE Success:");
			break;
			
		case eBUTTON_CALL_STATE.ResumeVideoAds:
			
			Debug.Log("************* RESUME VIDEO Success:");
			OnReturn();
			break;
			
		case eBUTTON_CALL_STATE.CoinVideoAds:
			
			Debug.Log("************* COIN VIDEO Success:");
			break;
			
		case eBUTTON_CALL_STATE.Discount:
			
			Debug.Log("************* DISCOUNT Success:");
			OnReturn();
			break;
			
		case eBUTTON_CALL_STATE.NoAds:
			
			Debug.Log("************* NO ADS Success:");
			OnReturn();
			break;
			
		case eBUTTON_CALL_STATE.UnlockAllLevels:
			
			Debug.Log("************* UNLOCK ALL LEVELS Success:");
			OnReturn();
			break;
		case eBUTTON_CALL_STATE.UnlockAllUpgrades:
			
			Debug.Log("************* UNLOCK ALL UPGRADES Success:");
			OnReturn();
			break;
		case eBUTTON_CALL_STATE.UnlockAllLevelsAndUpgrades:
			
			Debug.Log("************* UNLOCK ALL LEVELS AND UPGRADES Success:");
			OnReturn();
			break;
		case eBUTTON_CALL_STATE.MoreGames:
			
			Debug.Log("************* MORE GAMES Success:");
			break;
			
		case eBUTTON_CALL_STATE.FBShare:
			
			Debug.Log("************* FBSHARE Success:");
			OnReturn();
			break;

		case eBUTTON_CALL_STATE.Rate:
			
			Debug.Log("************* Rate Success:");
			OnReturn();
			break;

		case eBUTTON_CALL_STATE.GiftBox:
			Debug.Log("************* Gift Box Success:");
			break;
		case eBUTTON_CALL_STATE.YouTubeSubscribe:
			
			Debug.Log("************* Subscribe Success:");
			break;
			
		}
	}

	public virtual void ShowToastMsg(string description)
	{
		Debug.Log("SHOW TOAST SUCCESS :: "+description);
	}

	public virtual void OnPGSRelatedCalls(eBUTTON_CALL_STATE _touchState,int ScoreVal=0)
	{
		switch (_touchState)
		{
		case eBUTTON_CALL_STATE.SignIn:
			
			Debug.Log("SIGN IN :: SUCCESS");
			// Each SignIn call flips the flag: the first reports signed in, the next signed out,
			// and MenuHandler is told only if it exists.
			isSignedIn = !isSignedIn;
			if(isSignedIn){
				OnSignedInResponse();
			}
			else{
				OnSignedOutResponse();
			}
			break;
			
		case eBUTTON_CALL_STATE.ShowAchievement:
			
			Debug.Log("************* Show Achievement Success:");
			break;
			
		case eBUTTON_CALL_STATE.ShowLeaderboard:
			
			Debug.Log("************* Show Achievement Success:");
			break;
			
		case eBUTTON_CALL_STATE.SubmitScore:
			
			Debug.Log("************* Submit Score Success:"+ScoreVal);
			break;
			
		case eBUTTON_CALL_STATE.SubmitAchievement:
			
			Debug.Log("************* Show Achievement Success:"+ScoreVal);
			break;
			
		}
	}
	//CALL-BACK FROM OTHER PLATFORM
	public void OnReturn(eBUTTON_CALL_STATE mState=eBUTTON_CALL_STATE.None,String _status="")
	{ 
		// None means the last requested button state is used; for example, a NoAds request is
		// reported back as NoAds.
		if(mState == eBUTTON_CALL_STATE.None)
			mState = mButtonState;

		if(OnInterfaceCallback != null) 
			OnInterfaceCallback(mState);
		// Cleared after use so that one reply fires the callback only once.
		OnInterfaceCallback = null;
	} 
	
	public void OnSignedInResponse()
	{
		if(MenuHandler._instance)
			MenuHandler._instance.OnSignedInResponse();
	} 
	
	public void OnSignedOutResponse()
	{
		if(MenuHandler._instance)
			MenuHandler._instance.OnSignedOutResponse();
	}
	public void OnVideoAdsViewSuccess(eVIDEO_ADS_STATE mRewardType)
	{
		Debug.Log("TYPE ::"+mRewardType);
		// Only a ResumeGame reward fires the callback, reported as ResumeVideoAds; the callback is
		// dropped for every reward type.
		if(mRewardType == eVIDEO_ADS_STATE.ResumeGame)
		{
			if(OnInterfaceCallback != null) 
				OnInterfaceCallback(eBUTTON_CALL_STATE.ResumeVideoAds);					
		}

		OnInterfaceCallback = null;
		
	}
	public virtual string getStringForBuyButtons(int buttonId)
	{
		// Every button id gets the same "Buy" text here.
		string _desc="Buy";

		return _desc;
	}
	
	public virtual string getStringForPopUps(eBUTTON_CALL_STATE buttonId)
	{
		string _desc="Buy";
		if(buttonId == eBUTTON_CALL_STATE.Rate){
			_desc ="Like Playing"+Application.productName+" Please Rate Us!!";
		}else if(buttonId == eBUTTON_CALL_STATE.FBShare){
			_desc ="Like Playing"+Application.productName+" Please Share your happiness!!";
		}else if(buttonId == eBUTTON_CALL_STATE.Discount)
			_desc = "Get Special Discount of 50% OFF!!";
		else if(buttonId == eBUTTON_CALL_STATE.MoreGames){
			// Int Random.Range excludes the upper bound, so this yields one of "1" to "4".
			_desc = ""+UnityEngine.Random.Range(1,5);
		}
		return _desc;

	}
	public virtual bool getSocialButtonStatus(eBUTTON_CALL_STATE mState)
	{
		bool state = false;
		// Only SignIn reports true; every other state, listed or not, gives false.
		switch (mState)
		{
		case eBUTTON_CALL_STATE.Discount :
			state=false;
			
			break;
			
		case eBUTTON_CALL_STATE.Rate :
			
			state=false;
			break;
			
		case eBUTTON_CALL_STATE.SignIn :
			
			state=true;
			break;
			
		case eBUTTON_CALL_STATE.FBShare :
			
			state=false;
			break;
			
		}
		return state;
	}
	public virtual bool getRateShareStatus(eBUTTON_CALL_STATE mState,int levelNo)
	{
		bool state = false;
		switch (mState)
		{
			
		case eBUTTON_CALL_STATE.Rate :
			// Rate shows only at level 2 and FBShare only at level 5; every other combination
			// returns false.
			if(levelNo == 2)
				state = true;
			break;
			
		case eBUTTON_CALL_STATE.FBShare :
			if(levelNo == 5)
				state = true;
			break;
			
		}
		return state;
	}
	
}
