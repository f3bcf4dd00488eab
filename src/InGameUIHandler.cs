/*
 * Drives the in-game UI as a singleton that other scripts reach through _instance. Show_UIObj
 * swaps the objective, play-area, level-complete and level-fail panels after a delay. OnBtnClick
 * routes every UI button by a string key to game, ad and scene-loading calls. The X-ray,
 * slow-motion and scratch meters are animated by iTween ValueTo tweens whose per-frame and
 * completion callbacks are methods of this class. On level complete or fail, coins are computed,
 * added straight to StaticVariables.mi_TotalCoins and counted up on screen. Pause and resume work
 * through Time.timeScale and GameManager's m_GameState.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class InGameUIHandler : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it is only valid once this object has awoken; a second instance replaces
	/// the first.
	/// </summary>
	public static InGameUIHandler _instance;

	[Header("UI Obj's")]

	public PageAnimHandler mg_Objective;
	public PageAnimHandler mg_PlayArea;
	public PageAnimHandler mg_LC;
	public PageAnimHandler mg_LF;
	public PageAnimHandler mg_Revive;

	public GameObject mg_Pause;
	public GameObject mg_BtnZoom;
	public GameObject mg_Slider;
	public Text Text_Objective;
	public Text Text_DisplayName;
	public Text Text_ShotName;
	public Text Text_BulletCount;
	public GameObject mg_BtnUAL;
	public GameObject mg_BtnUAUp;
	public Image im_XRayFill;
	public Image im_SlowMotion;
	public GameObject mg_GetSlowmotion;
	public GameObject mg_BtnSlowMo;
	Color m_color;

	[Header("LC_Properties")]

	public Text Text_Headshots;
	public Text Text_Lungshots;
	public Text Text_Brainshots;
	public Text Text_HeartShots;
	public Text Text_LevelRewards;
	public Text Text_TotalRewards;
	public GameObject mg_BtnDbleReward;

	[Header("LF_Properties")]
	public Text Text_LFRewards;
	public Text Text_LFReason;
	public GameObject mg_WKPt;

	[Header("HUD Details")]
	public Text Text_TtlTargets;
	public Text Text_CurrentTargets;

	public GameObject mg_TargetPanel;
	public GameObject mg_Scope;
	public GameObject mg_AssaultPointer;
	public Image im_PlayerHealthBar;

	public Sprite[] spr_Scopes;
	public Image im_BloodEffect;
	public Image im_FadeObj;
	public GameObject mg_Joystick;

	public GameObject mg_AlertMsg;
	public GameObject DinoDieEffect;

	/// <summary>
	/// Shot counts for the level-complete screen; the Set* tween callbacks overwrite them step by
	/// step and end on the final counts.
	/// </summary>
	private int _iHeadshots;
	private int _iBrainshots;
	private int _iLungshots;
	private int _iHeartShots;
	private int _iLevelRewards;
	private int _iTotalRewards;

	[Header("Scratch region ")]
	public Image im_Scratch;
	public Sprite[] spr_scratches;


	[Header("Tutorial ")]
	public GameObject[] mg_Tuto;
	public GameObject mg_XRayTuto;

	[Header("============ Movement Region ============")]
	public GameObject mg_MovementUI;
	public GameObject mg_WaringObj;


	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// WaitForSeconds counts scaled time, so a delay would stall while Time.timeScale is 0;
	/// Btn_PauseRetry restores the time scale before starting this.
	/// </summary>
	public IEnumerator Show_UIObj(GameManager.e_GameState m_UIState, float _dely)
	{
		yield return new WaitForSeconds(_dely);
		switch (m_UIState) {

		case GameManager.e_GameState.Objective:
			
			mg_Objective.gameObject.SetActive (true);
			mg_Objective.Call_TweenIn ();
			// Level numbers start at 1 and the message array at 0, so level 1 shows element 0.
			Text_Objective.text = "" + LevelManager._instance.ms_LvlObjmsgs [StaticVariables.mi_CurrentLevel - 1];
			break;

		case GameManager.e_GameState.GamePlay:
			
			mg_Objective.Call_TweenOut ();
			mg_Objective.gameObject.SetActive (false);

			mg_PlayArea.gameObject.SetActive (true);
			mg_PlayArea.Call_TweenIn ();

			Show_PlayArea ();
			break;

		case GameManager.e_GameState.LC:
			if (Sound_Manager._instance) {
				Sound_Manager._instance.Stop_AllSounds ();
				Sound_Manager._instance.Sound_LevelcompleteAnim.Play ();
			}
			mg_Objective.Call_TweenOut ();
			mg_PlayArea.Call_TweenOut ();
			mg_LF.Call_TweenOut ();

			mg_Objective.gameObject.SetActive (false);
			mg_PlayArea.gameObject.SetActive (false);
			mg_LF.gameObject.SetActive (false);

			mg_LC.gameObject.SetActive (true);
			mg_LC.Call_TweenIn ();

			// Stats are filled one second later, so the count-up starts after the panel has
			// tweened in. The double-reward offer waits for the reward it doubles.
			mg_BtnDbleReward.GetComponent<Button> ().interactable = false;
			Invoke ("Show_LCProperties", 1f);
			break;

		case GameManager.e_GameState.LF:
			if (Sound_Manager._instance) {
				Sound_Manager._instance.Stop_AllSounds ();
				Sound_Manager._instance.Sound_LeveFail.Play ();
			}
			mg_Objective.Call_TweenOut ();
			mg_PlayArea.Call_TweenOut ();
			mg_LC.Call_TweenOut ();

			mg_Objective.gameObject.SetActive (false);
			mg_PlayArea.gameObject.SetActive (false);
			mg_LC.gameObject.SetActive (false);
			mg_Pause.SetActive (false);

			mg_LF.gameObject.SetActive (true);

			mg_LF.Call_TweenIn ();

			// The fail rewards fill in 0.5 s later, once the panel has started to tween in.
			Invoke ("Show_LFProperties", 0.5f);
			break;
		}

	}


	public void Update_PlayerHealth(int _val)
	{
		// Every health change, damage or not, replays the blood overlay fade.
		StartCoroutine(im_BloodEffect.GetComponent<FadeInOut> ().Call_Fade (0.01f));
		// The bar shows current health as a share of playercontroller's _fMaxHealth.
		im_PlayerHealthBar.fillAmount = _val / playercontroller._instance._fMaxHealth;
	}

	void Show_PlayArea()
	{
		// The sniper uses the zoom slider and a sniper scope sprite. Any other gun type uses the
		// zoom button.
		if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Sniper) 
		{
			mg_Slider.SetActive(true);
			mg_BtnZoom.SetActive(false);
			// Selected sniper numbers start at 1, so sniper 1 uses scope sprite element 0.
			mg_Scope.transform.GetChild(0).GetComponent<Image>().sprite = spr_Scopes[StaticVariables.mi_Selected_Sniper-1];

		} 
		else 
		{
			mg_Slider.SetActive(false);
			mg_BtnZoom.SetActive(true);
		}

		// The joystick is only switched on here, from level 6 up; it is never switched off in this
		// class.
		if (StaticVariables.mi_CurrentLevel >= 6) {
			mg_Joystick.SetActive (true);
		}


		m_color = Text_ShotName.color;

		Check_SlowMotionStatus ();
	}

	public void DisplayName(string _msg)
	{
		Text_DisplayName.text = "" + _msg;
	}

	/// <summary>
	/// The key must match the string argument set on the button; an unknown key does nothing.
	/// </summary>
	public void OnBtnClick(string _str)
	{
		switch (_str) {

		case "Btn_Begin":
			GameManager._instance.Disable_Objective();
			LevelManager._instance.Enable_Level ();
			StartCoroutine(im_FadeObj.GetComponent<FadeInOut> ().Call_Fade (0.01f));
			break;

		case "Btn_AssaultReload":
			GameManager._instance.Call_AssaultReload ();
			break;

		case "Btn_XRay":
			// X-ray toggles only while the meter is more than half full; below that, a tap only
			// hides the tutorial.
			if (im_XRayFill.fillAmount > 0.5) 
			{
				if (GameManager._instance.mb_XRayOn) 
				{
					// Switching off by hand happens above 0.1 fill, so DisableXRay starts no
					// refill and the meter stays where the drain stopped.
					DisableXRay ();
					iTween.Stop (im_XRayFill.gameObject);
				} else if (!GameManager._instance.mb_XRayOn) {
					GameManager._instance.scr_LevelInfo.Call_XRayMode (true);
					// A refill still running stops; the drain starts from the current fill and
					// DisableXRay runs when it reaches 0.
					iTween.Stop (im_XRayFill.gameObject);
					Fill_XRay (true, im_XRayFill.fillAmount);
					Camera.main.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB> ().enabled = true;
				}
			}

			if (mg_XRayTuto.activeInHierarchy) {
				mg_XRayTuto.SetActive (false);
			}
			
			break;

		case "Btn_Pause":
			GameManager._instance.m_GameState = GameManager.e_GameState.Pause;
			mg_Pause.SetActive (true);
			// Invoke timers and WaitForSeconds use scaled time, so they freeze until Btn_Resume
			// sets the scale back to 1.
			Time.timeScale = 0f;
			break;

		case "Btn_SlowMotion":
			// Using a charge greys the button until DisableSlowMotion runs at the end of the 10 s
			// drain.
			if (StaticVariables._iSlowMotionCount > 0)
			{
				mg_BtnSlowMo.GetComponent<Button> ().interactable = false;

				StaticVariables._iSlowMotionCount--;

				GameManager._instance.scr_LevelInfo.Enable_SlowMotion ();

				im_SlowMotion.gameObject.SetActive (true);
				Fill_SlowMotion ();
			}
			else 
			{
				Debug.Log ("---- Watch Video to Get SlowMotion");
				
				// With no charges left, a completed reward video grants one through
				// SlowMotionSuccess; a failed or skipped one changes nothing.
				AdManager.instance.ShowRewardVideoWithCallback(result =>
				{
					if (result)
					{
						SlowMotionSuccess();
					}
				});	
			}
			break;

		case "Btn_Resume":
			Time.timeScale = 1f;
			GameManager._instance.m_GameState = GameManager.e_GameState.GamePlay;
			mg_Pause.SetActive (false);
			break;

		case "Btn_PauseRetry":
			Time.timeScale = 1f;
			mg_Pause.SetActive (false);
			GameManager._instance.m_GameState = GameManager.e_GameState.LF;
			// Retrying from pause routes to the fail screen 0.1 s later instead of reloading at
			// once.
			StartCoroutine (Show_UIObj (GameManager.e_GameState.LF, 0.1f));
			break;

		case "Btn_LFRetry":
			// LoadingScene reads the target scene from StaticVariables._sSceneToLoad, so it is set
			// before loading.
			StaticVariables._sSceneToLoad = "Upgrade";
			UnityEngine.SceneManagement.SceneManager.LoadScene ("LoadingScene");
			break;

		case "Btn_NextLevel":
			StaticVariables.mb_ShowLevelsel = true;
			StaticVariables._sSceneToLoad = "0_Menu";
			UnityEngine.SceneManagement.SceneManager.LoadScene ("LoadingScene");
			break;

		case "Btn_Menu":
			Time.timeScale = 1f;
			StaticVariables._sSceneToLoad = "0_Menu";
			UnityEngine.SceneManagement.SceneManager.LoadScene ("LoadingScene");
			break;

		case "Btn_MG":
			AdManager.instance.ShowMoreGames ();
			break;

		case "Btn_FreeCash":
			AdManager.instance.ShowRewardVideo (1000,AdManager.RewardType.Coins);
			break;

		case "Btn_DbleReward":
			// The offer passes the level reward as it stands now; after a success
			// Call_DbleRewardSuccess adds that amount again.
			AdManager.instance.ShowRewardVideo (_iLevelRewards, AdManager.RewardType.DoubleCoins);
			break;

		case "Btn_FreeGifts":
			break;

		case "Btn_SniperTuto":
			Show_Tuto (0, false);
			break;

		case "Btn_AssaultTuto":
			Show_Tuto (1, false);
			break;

		case "Btn_FShare":
			AdManager.instance.FacebookShare (0);
			break;

		case "Btn_MContinue":
			Time.timeScale = 1f;
			// Setting the flag to 1 marks the movement tutorial as seen.
			StaticVariables._iMovementTuto = 1;
			Show_MovementTuto (false);
			break;
		case "Btn_WarnContinue":
			Time.timeScale = 1f;
			mg_WaringObj.SetActive (false);
			break;
		}
	}

	/// <summary>
	/// Adds the bonus to both the level reward and total coins, hides the button so the offer
	/// cannot repeat, and reruns both count-ups from 0; a 1000 reward doubled shows 2000.
	/// </summary>
	public void Call_DbleRewardSuccess(int rewardCoins)
	{
		Debug.Log ("---- Success Dble Reward");
		mg_BtnDbleReward.SetActive (false);
		_iLevelRewards += rewardCoins;
		StaticVariables.mi_TotalCoins += rewardCoins;
		Update_RewardsText ();
	}

	public void Show_ShotName(string _str)
	{
		// The name floats up 50 units over 0.8 s; SettoDefault clears it and puts it back at the
		// origin 1 s later.
		iTween.MoveAdd (Text_ShotName.gameObject, iTween.Hash ("y", 50, "time", 0.8f,"easetype",iTween.EaseType.linear));
		Text_ShotName.text = "" + _str;
		Invoke ("SettoDefault", 1f);
	}

	void SettoDefault()
	{
		Text_ShotName.text = "";
		Text_ShotName.transform.localPosition = Vector3.zero;
	}


	/// <summary>
	/// With _dec false the meter refills from 0 to 1 in 10 s; with _dec true it drains from _val to
	/// 0 in 25 s and then calls DisableXRay. The tween time is fixed, so a drain from 0.6 lasts the
	/// full 25 s at a slower rate than one from 1.
	/// </summary>
	public void Fill_XRay(bool _dec,float _val)
	{
		if (!_dec) {
			iTween.ValueTo (im_XRayFill.gameObject, iTween.Hash ("from", 0, "to", 1, "Time", 10f, "easetype", iTween.EaseType.linear,
				"OnUpdate", "FillImage", "OnCompleteTarget", gameObject, "onupdatetarget", gameObject));
		} else {
			iTween.ValueTo (im_XRayFill.gameObject, iTween.Hash ("from", _val, "to", 0, "Time", 25f, "easetype", iTween.EaseType.linear,
				"OnUpdate", "FillImage","OnComplete","DisableXRay", "OnCompleteTarget", gameObject, "onupdatetarget", gameObject));
		}
	}

	public void Fill_SlowMotion()
	{
		// Drains the slow-motion meter from 1 to 0 in 10 s, then DisableSlowMotion ends the
		// effect.
		iTween.ValueTo (im_SlowMotion.gameObject, iTween.Hash ("from", 1, "to", 0, "Time", 10f, "easetype", iTween.EaseType.linear,
			"OnUpdate", "FillSlowMoImage","OnComplete","DisableSlowMotion", "OnCompleteTarget", gameObject, "onupdatetarget", gameObject));
	}


	void DisableXRay()
	{
		GameManager._instance.scr_LevelInfo.Call_XRayMode (false);
		Camera.main.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB> ().enabled = false;
		// Only a drain that ran out starts the 10 s refill from 0.
		if (im_XRayFill.fillAmount <= 0.1f) 
		{
			Fill_XRay (false, 0);
		}
	}

	void DisableSlowMotion()
	{
		Debug.Log ("---- Disabled SlowMO");
		mg_BtnSlowMo.GetComponent<Button> ().interactable = true;
		// The meter is full again for a charge still held; with none, the video offer shows.
		im_SlowMotion.fillAmount = 1f;
		Check_SlowMotionStatus ();
		GameManager._instance.scr_LevelInfo.Disable_SlowMotion ();
	}

	void FillImage(float _val)
	{
		im_XRayFill.fillAmount = _val;
	}
	void FillSlowMoImage(float _val)
	{
		im_SlowMotion.fillAmount = _val;
	}

	public void Show_LFProperties()
	{
		Check_UnlockInappBtns ();
		// A failed level always pays a fixed 50 coins, added to the total at once.
		_iLevelRewards = 50;
		Text_LFRewards.text = "" + _iLevelRewards;
		StaticVariables.mi_TotalCoins += _iLevelRewards;

		if (AdManager.instance)
		{
			AdManager.instance.RunActions (AdManager.PageType.LF, 1, 0);
		}
	}

	void Check_UnlockInappBtns()
	{
		// mg_BtnUAUp hides once both unlocked-weapon strings equal their reference strings;
		// mg_BtnUAL hides once every level is unlocked.
		if (StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef && StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef) 
		{
			mg_BtnUAUp.SetActive (false);
		}

		if (StaticVariables.mi_UnlockedLevels == StaticVariables.mi_TotalLevels) 
		{
			mg_BtnUAL.SetActive (false);
		}
	}

	public void Show_LCProperties()
	{
		// Only beating the highest unlocked level unlocks the next: with 3 of 20 unlocked,
		// finishing level 3 makes it 4, while replaying level 2 leaves 3.
		if(StaticVariables.mi_UnlockedLevels< StaticVariables.mi_TotalLevels && StaticVariables.mi_CurrentLevel == StaticVariables.mi_UnlockedLevels)
		{
			StaticVariables.mi_UnlockedLevels++;
		}

		Check_UnlockInappBtns ();

		if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Sniper) {
			_iHeadshots = raycastfire._instance.mi_HeadShots;
			_iBrainshots = raycastfire._instance.mi_BrainShots;
			_iLungshots = raycastfire._instance.mi_LungShots;
			_iHeartShots = raycastfire._instance.mi_HeartShots;
		} else if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Assault) {
			_iHeadshots = RayCastFire_Assault.myScript.mi_HeadShots;
			_iBrainshots = RayCastFire_Assault.myScript.mi_BrainShots;
			_iLungshots = RayCastFire_Assault.myScript.mi_LungShots;
			_iHeartShots = RayCastFire_Assault.myScript.mi_HeartShots;
		}

		// For 2 headshots, 1 brain shot, 0 lung shots, 1 heart shot on level 4: 1000 + 300 + 0 +
		// 150 + 400 = 1850.
		_iLevelRewards = _iHeadshots * 500 + _iBrainshots * 300 + _iLungshots * 150 + _iHeartShots *150 + 100*StaticVariables.mi_CurrentLevel;

		StaticVariables.mi_TotalCoins += _iLevelRewards;
		// Snapshot of the new total; IncTotalScore overwrites it as the total counts up.
		_iTotalRewards = StaticVariables.mi_TotalCoins;
		mg_BtnDbleReward.GetComponent<Button> ().interactable = true;

		// Each stat counts up from 0 in 0.1 s, writing the text through its Set* callback.
		iTween.ValueTo (Text_Headshots.gameObject, iTween.Hash ("from", 0, "to", _iHeadshots, "onupdate", "SetHeadshot", "Time", 0.1f, "easeType", iTween.EaseType.linear, "delay", 0,"onupdatetarget", gameObject));
		iTween.ValueTo (Text_Brainshots.gameObject, iTween.Hash ("from", 0, "to", _iBrainshots, "onupdate", "SetBrainshot", "Time", 0.1f, "easeType", iTween.EaseType.linear, "delay", 0,"onupdatetarget", gameObject));
		iTween.ValueTo (Text_Lungshots.gameObject, iTween.Hash ("from", 0, "to", _iLungshots, "onupdate", "SetLungshot", "Time", 0.1f, "easeType", iTween.EaseType.linear, "delay", 0,"onupdatetarget", gameObject));
		iTween.ValueTo (Text_HeartShots.gameObject, iTween.Hash ("from", 0, "to", _iHeartShots, "onupdate", "SetHeartshot", "Time", 0.1f, "easeType", iTween.EaseType.linear, "delay", 0,"onupdatetarget", gameObject));


		Update_RewardsText ();

		if (AdManager.instance) 
		{
			AdManager.instance.RunActions (AdManager.PageType.LC, StaticVariables.mi_CurrentLevel, StaticVariables.mi_TotalCoins);
		}
	}

	void SetHeadshot(int _val)
	{
		_iHeadshots = _val;
		Text_Headshots.text = "" + _iHeadshots;
	}
	void SetBrainshot(int _val)
	{
		_iBrainshots = _val;
		Text_Brainshots.text = "" + _iBrainshots;
	}
	void SetLungshot(int _val)
	{
		_iLungshots = _val;
		Text_Lungshots.text = "" + _iLungshots;
	}
	void SetHeartshot(int _val)
	{
		_iHeartShots = _val;
		Text_HeartShots.text = "" + _iHeartShots;
	}

	void Update_RewardsText()
	{
		// Level reward counts up in 1 s and the total in 1.2 s, both starting from 0 instead of
		// the previous total.
		iTween.ValueTo (Text_LevelRewards.gameObject, iTween.Hash ("from", 0, "to", _iLevelRewards, "onupdate", "IncScore", "Time", 1f, "easeType", iTween.EaseType.linear, "delay", 0,"onupdatetarget", gameObject));
		iTween.ValueTo (Text_TotalRewards.gameObject, iTween.Hash ("from", 0, "to", StaticVariables.mi_TotalCoins, "onupdate", "IncTotalScore", "Time", 1.2f, "easeType", iTween.EaseType.linear, "delay", 0,"onupdatetarget", gameObject));
	}

	void IncScore(int _val)
	{
		// Only the text counts up; the stored reward stays whole for the double-reward offer.
		Text_LevelRewards.text = ""+_val;
	}

	void IncTotalScore(int _val)
	{
		_iTotalRewards = _val;
		Text_TotalRewards.text = ""+_iTotalRewards;
	}


	public void Show_Scratch()
	{
		// The integer Random.Range excludes its upper bound, so any element of spr_scratches can
		// be picked.
		int _rand = Random.Range (0,spr_scratches.Length);
		im_Scratch.sprite = spr_scratches [_rand];

		// The scratch is revealed by a fill from 0 to 1 over 0.75 s.
		iTween.ValueTo (im_Scratch.gameObject, iTween.Hash ("from", 0, "to", 1, "Time", 0.75f , "easetype", iTween.EaseType.linear,
			"OnUpdate", "FillScratch", "OnCompleteTarget", gameObject, "onupdatetarget", gameObject));
	}

	void FillScratch(float _val)
	{
		im_Scratch.fillAmount = _val;
	}

	public void Show_Tuto(int _val,bool _isActive)
	{
		// Callers use 0 for the sniper tutorial and 1 for the assault tutorial.
		mg_Tuto [_val].SetActive (_isActive);
	}

	public void SlowMotionSuccess()
	{
		// A granted charge refills the meter and swaps the video offer back out for the meter.
		StaticVariables._iSlowMotionCount++;

		im_SlowMotion.fillAmount = 1f;
		Check_SlowMotionStatus ();
	}

	void Check_SlowMotionStatus()
	{
		// With charges held the meter shows and the video offer hides; with none, the reverse.
		if (StaticVariables._iSlowMotionCount > 0)
		{
			im_SlowMotion.gameObject.SetActive (true);
			mg_GetSlowmotion.SetActive (false);
		}
		else
		{
			im_SlowMotion.gameObject.SetActive (false);
			mg_GetSlowmotion.SetActive (true);
		}
	}

	public void Show_Alert()
	{
		mg_AlertMsg.SetActive (true);
		// The alert hides itself 5 s after the latest call; an earlier hide is cancelled.
		CancelInvoke ("Disable_Alert");
		Invoke ("Disable_Alert",5f);
	}
	void Disable_Alert()
	{
		mg_AlertMsg.SetActive (false);
	}

	public void Show_MovementTuto(bool _status)
	{
		mg_MovementUI.SetActive (_status);
	}
}
