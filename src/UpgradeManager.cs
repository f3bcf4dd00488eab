/*
 * Runs the gun upgrade screen. It uses the sniper or assault gun list according to
 * StaticVariables.mi_Guntype and shows one gun at a time by its 1-based mi_GunID, with that gun's
 * stats and a buy or play option. Unlock state lives in StaticVariables strings that hold one
 * character per gun, where '1' at index mi_GunID - 1 means unlocked; buying or unlocking a gun
 * rewrites that string. After mi_GunID changes, the Dispaly_Gun coroutine must run so the warning
 * panel, arrows, stats and buy buttons all refresh. Enable_UIObj switches pages, and iTween
 * callbacks on this object fade the store panels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using System.Linq;

public class UpgradeManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. OnEnable puts it back only when it is null.
	/// </summary>
	public static UpgradeManager _instance;

	/// <summary>
	/// A 1-based position in the active gun list. Every array read uses mi_GunID - 1, so the value
	/// must stay within 1 and the list length. The Next and Prev cases keep it inside that range.
	/// </summary>
	public int mi_GunID;
	/// <summary>
	/// The array lengths set the upper bound for navigation. They are also the divisor for the
	/// reload and magazine bar fills.
	/// </summary>
	public GameObject[] mg_SniperGuns,mg_AssaultGuns;

	[Header("Gun_Details")]
	public GameObject[] mg_SniperBtns;
	public GameObject[] mg_AssaultBtns;
	public Sprite spr_Selected,spr_Diselected;
	public Image im_Glow_S,im_Glow_A;

	[Header("Sniper_Details")]
	public Text Text_SniperGunName;
	public Text Text_SniperAccuracy;
	public Text Text_SniperFireRate;
	public Text Text_SniperReloadTime;
	public Text Text_SniperMagazine;
	public Image im_SniperAccuracy;
	public Image im_SniperFireRate;
	public Image im_SniperReloadTime;
	public Image im_SniperMagazine;
	/// <summary>
	/// These arrays run parallel to mg_SniperGuns and are indexed by mi_GunID - 1, so each needs at
	/// least one entry per gun.
	/// </summary>
	public string[] ms_SniperGunNames;
	public float[] mf_SniperAccuracy;
	public float[] mf_SniperFireRate;
	public float[] mf_SniperReloadTime;
	public float[] mf_SniperMagazine;
	public Text[] Text_SniperNames;
	public GameObject mg_XRay,mg_WarnPanel;

	[Header("Assault_Details")]
	public Text Text_AssaultGunName;
	public Text Text_AssaultAccuracy;
	public Text Text_AssaultFireRate;
	public Text Text_AssaultReloadTime;
	public Text Text_AssaultMagazine;
	public Image im_AssaultAccuracy;
	public Image im_AssaultFireRate;
	public Image im_AssaultReloadTime;
	public Image im_AssaultMagazine;
	/// <summary>
	/// These arrays run parallel to mg_AssaultGuns and use the same mi_GunID - 1 indexing.
	/// </summary>
	public string[] ms_Assault_GunNames;
	public float[] mf_AssaultAccuracy;
	public float[] mf_AssaultFireRate;
	public float[] mf_AssaultReloadTime;
	public float[] mf_AssaultMagazine;
	public Text[] Text_AssaultNames;

	[Header("Button Visibility")]
	public GameObject mg_BtnPlay_S;
	public GameObject mg_BtnPlay_A;
	public GameObject mg_BtnBuy_S,mg_BtnYoutube_S,mg_BtnBuy_A,mg_BtnYoutube_A;
	public Text Text_SniperCost,Text_AssaultCost;
	public GameObject mg_BtnNextS,mg_BtnPrevS,mg_BtnNextA,mg_BtnPrevA;
	/// <summary>
	/// Check_BtnVisibility hides index 0 once every sniper is unlocked and index 1 once every
	/// assault gun is unlocked.
	/// </summary>
	public GameObject[] mg_BtnUnlockAllUpgrades;

	[Header("Gun Cost")]
	public int[] mi_SniperCost;
	public int[] mi_AssaultCost;

	[Header("Store")]
	public GameObject mg_Packs;
	public GameObject mg_Store;
	public GameObject mg_BtnPacks,mg_BtnStore;
	public Sprite spr_Sel, spr_Desel;
	public GameObject mg_BtnNoads;
	public Text Text_Warnmsg;

	[Header("UI Obj's")]
	public GameObject[] mg_UIObjs;
	public int mi_PageID;
	public GameObject mg_BtnStoreUnlockUp;
	public GameObject mg_BtnUnlockAll;
	public GameObject mg_BtnStoreUnlockLvl;


	private void Awake()
	{
		_instance = this;


	}

	void Start ()
	{
		// Chooses the starting gun and the page to show from the saved gun type.
		if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Sniper)
		{
			mi_GunID = StaticVariables.mi_Selected_Sniper;

			// On level 5 the sniper screen opens on gun 2 instead of the saved selection.
			if (StaticVariables.mi_CurrentLevel != 5)
			{
				mi_GunID = StaticVariables.mi_Selected_Sniper;
			} else
			{
				mi_GunID = 2;
			}

			StartCoroutine (Enable_UIObj (0));
		} else
		{
			mi_GunID = StaticVariables.mi_Selected_Assault;
			StartCoroutine (Enable_UIObj (1));
		}

		// The refresh waits 0.1s, while Enable_UIObj waits a total of 0.25s before showing the
		// page.
		StartCoroutine(Dispaly_Gun (0.1f));

		Check_BtnVisibility ();

		// Applies the stored sound setting to the global listener volume.
		AudioListener.volume = StaticVariables.iSoundStatus;

		if(Sound_Manager._instance)
		{
			Sound_Manager._instance.Sound_Menu.GetComponent<AudioSource>().Play (); 
		}

		if(AdManager.instance)
		{
			AdManager.instance.RunActions(AdManager.PageType.Upgrade,1);
		}

	}

	void OnEnable()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}

	void Disable()
	{
		if (_instance)
		{
			_instance = null;
		}
	}


	/// <summary>
	/// Polls PlayerPrefs every frame. The no-ads button is hidden once the "NoAds" key reads
	/// "true", and a missing key counts as "false".
	/// </summary>
	void Update()
	{
		if (PlayerPrefs.GetString ("NoAds", "false") == "true")
		{
			mg_BtnNoads.SetActive (false);
		}
	}

	/// <summary>
	/// Dispatches on the button name string. Every click plays the button sound first. Some cases
	/// call back into other cases, and an unknown name does nothing else.
	/// </summary>
	public void OnBtnClick(string _str)
	{
		if(Sound_Manager._instance)
		{
			Sound_Manager._instance.Sound_Button.GetComponent<AudioSource>().Play (); 
		}

		switch(_str)
		{
		case("Btn_Play"):
		
			if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Sniper)
			{
				char[] CharArry = StaticVariables.strUnlockedSnipers.ToCharArray ();

				// A '1' at index mi_GunID - 1 means the gun is owned, so the level loads.
				// Otherwise the click is handled as a purchase.
				if (CharArry [(mi_GunID - 1)] == '1') 
				{
					LoadLevel ();
				} else
				{
					OnBtnClick ("Btn_Buy");
				}
			} else
			{
				char[] CharArry = StaticVariables.strUnlockedAssaults.ToCharArray ();
				if (CharArry [(mi_GunID - 1)] == '1')
				{
					LoadLevel ();
				} else 
				{
					// A locked assault gun 2 goes to the YouTube case, which unlocks it. Any other
					// locked assault gun goes to the purchase flow.
					if (mi_GunID == 2)
					{
						Debug.Log ("---- YOUTUBE SUBSCRIBE");
						OnBtnClick ("Btn_Youtube");
					} else
					{
						Debug.Log ("--- This is Locked :::: Call INAPP");
						OnBtnClick ("Btn_Buy");
					}
				}
			}
			break;

		case("Btn_NextUpgrade"):
			if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Sniper)
			{
				// Next moves up only while below the list length. With 4 guns, ID 3 moves to 4,
				// and a click at ID 4 does nothing.
				if (mi_GunID < mg_SniperGuns.Length)
				{
					mi_GunID++;

					SelectGun (mi_GunID);
				}

			} else
			{
				if (mi_GunID < mg_AssaultGuns.Length)
				{
					mi_GunID++;
					SelectGun (mi_GunID);
				}
			}

			break;

		case("Btn_PrevUpgrade"):

			if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Sniper)
			{
				// IDs are 1-based, so Prev stops at 1 even before the refresh hides it.
				if (mi_GunID > 1){
					mi_GunID--;

					SelectGun (mi_GunID);
				}
			} else
			{
				if (mi_GunID > 1)
				{
					mi_GunID--;
					SelectGun (mi_GunID);
				}
			}

			break;

		case("Btn_Buy"):
			PurchaseCheck ();
			break;

		case("Btn_Back"):
			// The target scene name is stored in StaticVariables before LoadingScene is loaded.
			StaticVariables.mb_ShowLevelsel = true;
			StaticVariables._sSceneToLoad = "0_Menu";
			SceneManager.LoadScene ("LoadingScene");
			break;

		case("Btn_Youtube"):
			// OnYoutube runs after 1 second and unlocks gun 2 of the current type.
			Invoke ("OnYoutube", 1f);
			break;

		case("Btn_StoreM"):
			// Hides the gun models, switches to page 2, and then opens the store panel.
			Disable_Upgrade ();
			StartCoroutine (Enable_UIObj (2));
			OnBtnClick ("Btn_Store");
			break;

		case("Btn_Store"):
			Call_Store ();
			break;

		case("Btn_Packs"):
			Call_Packs ();
			break;

		case("Btn_BackStore"):
			// Returns to the saved selection, not the gun that was being browsed, and refreshes
			// after 0.2s.
			if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Sniper)
			{
				mi_GunID = StaticVariables.mi_Selected_Sniper;
				StartCoroutine (Enable_UIObj (0));
			} else
			{
				mi_GunID = StaticVariables.mi_Selected_Assault;
				StartCoroutine (Enable_UIObj (1));
			}

			StartCoroutine(Dispaly_Gun (0.2f));

			break;

		case("Btn_UAUpgrades"):
			break;
		}
	}
		
	/// <summary>
	/// Hides only the models of the current gun type.
	/// </summary>
	void Disable_Upgrade ()
	{
		if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Sniper)
		{
			for (int i = 0; i < mg_SniperGuns.Length; i++)
			{
				mg_SniperGuns [i].SetActive (false);
			}
		} else 
		{
			for (int i = 0; i < mg_AssaultGuns.Length; i++)
			{
				mg_AssaultGuns [i].SetActive (false);
			}
		}
	}

	void Call_Store ()
	{
		mg_Store.SetActive (true);

		// Tweens a value from 0 to 1 over 0.5s and calls SpriteFade on this object at each update.
		// mg_Store therefore needs a CanvasGroup.
		iTween.ValueTo(mg_Store.gameObject,iTween.Hash("from",0, "to",1,"Time",0.5f,"easetype",iTween.EaseType.linear,"OnUpdate","SpriteFade",
			"OnComplete","OnFadeComplete","OnCompleteTarget",gameObject,"onupdatetarget",gameObject));
	}
		
	void SpriteFade(float _val)
	{
		mg_Store.gameObject.GetComponent<CanvasGroup>().alpha = _val;
	}

	/// <summary>
	/// Deactivates the object after the delay, so a fade can finish before the object is switched
	/// off.
	/// </summary>
	IEnumerator DisableObj(float _delay, GameObject _Obj)
	{


		yield return new WaitForSeconds (_delay);

		_Obj.SetActive (false);
	}

	/// <summary>
	/// Swaps the tab sprites and fades Packs in over 0.5s. The store fades out from its current
	/// alpha over 0.15s and is then deactivated at 0.25s, after that fade has ended.
	/// </summary>
	void Call_Packs ()
	{
		mg_BtnPacks.GetComponent<Image> ().sprite = spr_Sel;

		mg_BtnStore.GetComponent<Image> ().sprite = spr_Desel;

		mg_Packs.SetActive (true);

		iTween.ValueTo(mg_Packs.gameObject,iTween.Hash("from",0, "to",1,"Time",0.5f,"easetype",iTween.EaseType.linear,"OnUpdate","SpriteFadeP",
			"OnComplete","OnFadeComplete","OnCompleteTarget",gameObject,"onupdatetarget",gameObject));

		iTween.ValueTo(mg_Store.gameObject,iTween.Hash("from",mg_Store.gameObject.GetComponent<CanvasGroup>().alpha, "to",0,"Time",0.15f,"easetype",iTween.EaseType.linear,"OnUpdate","SpriteFade",
			"OnComplete","OnFadeComplete","OnCompleteTarget",gameObject,"onupdatetarget",gameObject));


		StartCoroutine (DisableObj (0.25f, mg_Store));

	}

	void SpriteFadeP(float _val)
	{
		mg_Packs.gameObject.GetComponent<CanvasGroup>().alpha = _val;
	}

	/// <summary>
	/// For levels 5, 10, 9 and 15, checks positions in the unlock string. The panel is shown when a
	/// recommended gun is missing, and a later check hides it again if a higher gun is owned. For
	/// example, on level 5 the snipers "10100" show the panel because index 1 is '0', then hide it
	/// because index 2 is '1'. On other levels the panel is left as it is.
	/// </summary>
	void Check_Warn()
	{
		if (StaticVariables.mi_CurrentLevel == 5)
		{
			char[] CharArry = StaticVariables.strUnlockedSnipers.ToCharArray ();

			if (CharArry [1] != '1')
			{
				Debug.Log ("---- Show Upgrade Warn");
				mg_WarnPanel.SetActive (true);
				Text_Warnmsg.text = "Upgrade you'r Gun, X-Ray Scope recommended";
			}

			if (CharArry [2] == '1' || CharArry [3] == '1')
			{
				mg_WarnPanel.SetActive (false);
			}
		} else if (StaticVariables.mi_CurrentLevel == 10)
		{
			char[] CharArry = StaticVariables.strUnlockedSnipers.ToCharArray ();

			if (CharArry [2] != '1')
			{
				mg_WarnPanel.SetActive (true);
				Text_Warnmsg.text = "Sniper Gun Upgrade recommended";
			}

			if (CharArry [3] == '1' || CharArry [4] == '1')
			{
				mg_WarnPanel.SetActive (false);
			}
		} else if (StaticVariables.mi_CurrentLevel == 9)
		{
			char[] CharArry = StaticVariables.strUnlockedAssaults.ToCharArray ();

			if (CharArry [1] != '1')
			{
				mg_WarnPanel.SetActive (true);
				Text_Warnmsg.text = "Assault Gun Upgrade recommended.";
			}

			if (CharArry [2] == '1' || CharArry [3] == '1')
			{
				mg_WarnPanel.SetActive (false);
			}
		} else if(StaticVariables.mi_CurrentLevel == 15)
		{
			char[] CharArry = StaticVariables.strUnlockedAssaults.ToCharArray ();

			if (CharArry [2] != '1')
			{
				mg_WarnPanel.SetActive (true);
				Text_Warnmsg.text = "Assault Gun Upgrade recommended.";
			}

			if (CharArry [3] == '1' || CharArry [4] == '1')
			{
				mg_WarnPanel.SetActive (false);
			}
		}
	}
		
	/// <summary>
	/// Records the new ID and refreshes the display after 0.15s.
	/// </summary>
	public void SelectGun (int ID)
	{
		mi_GunID = ID;

		StartCoroutine(Dispaly_Gun (0.15f));
	}

	/// <summary>
	/// After the delay, updates the warning and shows only the selected model. The model slides in
	/// from x = -5 over 0.15s (iTween MoveFrom tweens from the given value back to the current
	/// position). It then updates the arrows, the stats and the buy buttons.
	/// </summary>
	public IEnumerator Dispaly_Gun (float _delay)
	{
		yield return new WaitForSeconds (_delay);

		Check_Warn ();

		if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Sniper)
		{
			for (int i = 0; i < mg_SniperGuns.Length; i++)
			{
				mg_SniperGuns [i].SetActive (false);
			}

			mg_SniperGuns [mi_GunID - 1].SetActive (true);

			iTween.MoveFrom (mg_SniperGuns [mi_GunID - 1].gameObject,iTween.Hash("x",-5,"time",0.15f,"easetype",iTween.EaseType.linear));

			// The XRay object is hidden only for sniper 1.
			if (mi_GunID == 1)
			{
				mg_XRay.SetActive (false);
			} else
			{
				mg_XRay.SetActive (true);
			}

			// Next shows while a higher gun exists, and Prev hides at ID 1, matching the limits
			// used in OnBtnClick.
			if(mi_GunID < mg_SniperGuns.Length)
			{
				mg_BtnNextS.SetActive (true);
			}else 
			{
				mg_BtnNextS.SetActive (false);
			}

			if(mi_GunID <=1)
			{
				mg_BtnPrevS.SetActive (false);
			}else 
			{
				mg_BtnPrevS.SetActive (true);
			}
		} else 
		{
			for (int i = 0; i < mg_AssaultGuns.Length; i++)
			{
				mg_AssaultGuns [i].SetActive (false);
			}

			mg_AssaultGuns [mi_GunID - 1].SetActive (true);

			iTween.MoveFrom (mg_AssaultGuns [mi_GunID - 1].gameObject,iTween.Hash("x",-5,"time",0.15f,"easetype",iTween.EaseType.linear));

			if(mi_GunID < mg_AssaultGuns.Length)
			{
				mg_BtnNextA.SetActive (true);
			}else 
			{
				mg_BtnNextA.SetActive (false);
			}

			if(mi_GunID <=1)
			{
				mg_BtnPrevA.SetActive (false);
			}else 
			{
				mg_BtnPrevA.SetActive (true);
			}
		}

		Assign_GunDetails ();

		Check_GunAvailability ();
	}

	/// <summary>
	/// Accuracy and fire rate are shown as percentages, and their bars use the value divided by
	/// 100. Reload and magazine bars divide by the gun count instead. For example, a reload of 2.5
	/// with 5 guns fills 0.5. fillAmount is clamped to 0..1, so any value above the count fills the
	/// whole bar.
	/// </summary>
	void Assign_GunDetails ()
	{
		if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Sniper)
		{
			Text_SniperGunName.text = "" + ms_SniperGunNames [mi_GunID - 1];

			Text_SniperAccuracy.text = "" + mf_SniperAccuracy [mi_GunID - 1] + " %";
			Text_SniperFireRate.text = "" + mf_SniperFireRate [mi_GunID - 1] + " %";
			Text_SniperReloadTime.text = "" + mf_SniperReloadTime [mi_GunID - 1] + "s";
			Text_SniperMagazine.text = "" + mf_SniperMagazine [mi_GunID - 1];

			im_SniperAccuracy.fillAmount = (mf_SniperAccuracy [mi_GunID - 1] / 100f);
			im_SniperFireRate.fillAmount = (mf_SniperFireRate [mi_GunID - 1] / 100f);
			im_SniperReloadTime.fillAmount = (mf_SniperReloadTime [mi_GunID - 1]) / (mg_SniperGuns.Length);
			im_SniperMagazine.fillAmount = (mf_SniperMagazine [mi_GunID - 1]) / (mg_SniperGuns.Length);
		} else
		{
			Text_AssaultGunName.text = "" + ms_Assault_GunNames [mi_GunID - 1];

			Text_AssaultAccuracy.text = "" + mf_AssaultAccuracy [mi_GunID - 1] + " %";
			Text_AssaultFireRate.text = "" + mf_AssaultFireRate [mi_GunID - 1] + " %";
			Text_AssaultReloadTime.text = "" + mf_AssaultReloadTime [mi_GunID - 1] + "s";
			Text_AssaultMagazine.text = "" + mf_AssaultMagazine [mi_GunID - 1];

			im_AssaultAccuracy.fillAmount = (mf_AssaultAccuracy [mi_GunID - 1] / 100f);
			im_AssaultFireRate.fillAmount = (mf_AssaultFireRate [mi_GunID - 1] / 100f);
			im_AssaultReloadTime.fillAmount = (mf_AssaultReloadTime [mi_GunID - 1]) / (mg_AssaultGuns.Length);
			im_AssaultMagazine.fillAmount = (mf_AssaultMagazine [mi_GunID - 1]) / (mg_AssaultGuns.Length);

		}
	}

	/// <summary>
	/// The YouTube buttons are hidden in both branches. The buy button and its cost appear only
	/// when the gun's character is not '1'.
	/// </summary>
	void Check_GunAvailability ()
	{
		if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Sniper)
		{
			char[] CharArry = StaticVariables.strUnlockedSnipers.ToCharArray ();

			if (CharArry [mi_GunID - 1] == '1')
			{
				mg_BtnYoutube_S.SetActive (false);
				mg_BtnBuy_S.SetActive (false);

			} else
			{
				mg_BtnYoutube_S.SetActive (false);
				mg_BtnBuy_S.SetActive (true);
				Text_SniperCost.text = "" + mi_SniperCost [mi_GunID - 1];
			}

		} else
		{
			char[] CharArry = StaticVariables.strUnlockedAssaults.ToCharArray ();
			if (CharArry [mi_GunID - 1] == '1')
			{
				mg_BtnYoutube_A.SetActive (false);
				mg_BtnBuy_A.SetActive (false);
			} else
			{
				mg_BtnYoutube_A.SetActive (false);
				mg_BtnBuy_A.SetActive (true);
				Text_AssaultCost.text = "" + mi_AssaultCost [mi_GunID - 1];
			}
		}
	}

	/// <summary>
	/// Saves the browsed gun as the selection for its type. It then picks Forest_19 when the
	/// current level is in the forest or desert lists, and Snow_19 otherwise, and loads it through
	/// LoadingScene.
	/// </summary>
	public void LoadLevel ()
	{

		if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Sniper)
		{
			StaticVariables.mi_Selected_Sniper = mi_GunID;
		} else 
		{
			StaticVariables.mi_Selected_Assault = mi_GunID;
		}
			
		if (StaticVariables._iForestLevels.Contains (StaticVariables.mi_CurrentLevel) || StaticVariables._iDesertLevels.Contains (StaticVariables.mi_CurrentLevel))
		{
			StaticVariables._sSceneToLoad = "Forest_19";
		} else
		{
			StaticVariables._sSceneToLoad = "Snow_19";
		}
		SceneManager.LoadScene ("LoadingScene");

	}

	/// <summary>
	/// Waits 0.1s, then tweens out, zero-scales and deactivates every page. After another 0.15s it
	/// activates the chosen page at full scale and tweens it in. Every page needs a
	/// PageAnimHandler.
	/// </summary>
	public IEnumerator Enable_UIObj (int ID)
	{
		yield return new WaitForSeconds (0.1f);

		for (int i = 0; i < mg_UIObjs.Length; i++)
		{
			mg_UIObjs [i].GetComponent<PageAnimHandler> ().Call_TweenOut ();
			mg_UIObjs [i].gameObject.transform.localScale = Vector3.zero;
			mg_UIObjs [i].gameObject.SetActive (false);
		}

		yield return new WaitForSeconds (0.15f);
			
		mg_UIObjs [ID].gameObject.SetActive (true);

		mg_UIObjs [ID].gameObject.transform.localScale = Vector3.one;

		mg_UIObjs [ID].GetComponent<PageAnimHandler> ().Call_TweenIn ();
	}
		

	/// <summary>
	/// The purchase goes ahead when the cost is no more than the coins, so an exact match is
	/// enough. For example, 500 coins and a cost of 300 leave 200, and the gun's character becomes
	/// '1'. When coins are short, AdManager.BuyItem is called instead.
	/// </summary>
	void PurchaseCheck ()
	{
		if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Sniper)
		{
			if (mi_SniperCost [mi_GunID - 1] <= StaticVariables.mi_TotalCoins)
			{
				Debug.Log ("---- Purchase  Success");

				if (mg_WarnPanel.activeInHierarchy)
				{
					mg_WarnPanel.SetActive (false);
				}

				StaticVariables.mi_TotalCoins -= mi_SniperCost [mi_GunID - 1];
				char[] CharArry = StaticVariables.strUnlockedSnipers.ToCharArray ();
				CharArry [mi_GunID - 1] = '1';

				// Rebuilds the string character by character, so its length stays the same as
				// before.
				StaticVariables.strUnlockedSnipers = string.Empty;
				foreach (char ch in CharArry)
				{
					StaticVariables.strUnlockedSnipers += ch.ToString ();
				}

				if(Sound_Manager._instance)
				{
					Sound_Manager._instance.Sound_GunUnlocked.Play ();
				}

				Check_GunAvailability ();

			} else
			{
				Debug.Log ("----  Call Inapp Purchase");

				if(AdManager.instance)
				{
					AdManager.instance.BuyItem (1);
				}
			}

		} else
		{

				if (mi_AssaultCost [mi_GunID - 1] <= StaticVariables.mi_TotalCoins)
				{
					Debug.Log ("---- Purchase  Success");

					if (mg_WarnPanel.activeInHierarchy)
					{
						mg_WarnPanel.SetActive (false);
					}

					StaticVariables.mi_TotalCoins -= mi_AssaultCost [mi_GunID - 1];
					char[] CharArry = StaticVariables.strUnlockedAssaults.ToCharArray ();
					CharArry [mi_GunID - 1] = '1';
					StaticVariables.strUnlockedAssaults = string.Empty;
					foreach (char ch in CharArry)
					{
						StaticVariables.strUnlockedAssaults += ch.ToString ();
					}

					if(Sound_Manager._instance)
					{
						Sound_Manager._instance.Sound_GunUnlocked.Play ();
					}

					Check_GunAvailability ();

				} else
				{
					Debug.Log ("----  Call Inapp Purchase");

					if(AdManager.instance)
					{
						AdManager.instance.BuyItem (1);
					}				
				}

		}

		// Runs whether or not the purchase went ahead.
		Check_BtnVisibility ();
	}
	/// <summary>
	/// Unlocks index 1, which is gun 2, of the current type. Only the sniper branch clears the
	/// warning panel.
	/// </summary>
	void OnYoutube ()
	{
		if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Sniper)
		{
			char[] CharArry = StaticVariables.strUnlockedSnipers.ToCharArray ();
			CharArry [1] = '1';

			StaticVariables.strUnlockedSnipers = string.Empty;
			foreach (char ch in CharArry)
			{
				StaticVariables.strUnlockedSnipers += ch.ToString ();
			}

			if (mg_WarnPanel.activeInHierarchy)
			{
				mg_WarnPanel.SetActive (false);
			}

		} else
		{
			char[] CharArry = StaticVariables.strUnlockedAssaults.ToCharArray ();
			CharArry [1] = '1';
			StaticVariables.strUnlockedAssaults = string.Empty;
			foreach (char ch in CharArry)
			{
				StaticVariables.strUnlockedAssaults += ch.ToString ();
			}
		}

		Check_GunAvailability ();
	}

	/// <summary>
	/// Copies the reference strings, which makes both unlock strings equal to them.
	/// Check_BtnVisibility treats that equality as "everything unlocked".
	/// </summary>
	public void UnlockAllUpgrades ()
	{
		Debug.Log ("---- Unlocked Upgrades");

		StaticVariables.strUnlockedSnipers = StaticVariables.strUnlockedSniperRef;
		StaticVariables.strUnlockedAssaults = StaticVariables.strUnlockedAssaultRef;

		Check_GunAvailability ();
		//	Disable all Unlock btns
		Check_BtnVisibility ();
	}

	/// <summary>
	/// Only hides buttons and never shows them again. Each condition that holds also hides the
	/// no-ads button. Having all guns of both types unlocked hides the store upgrade button, and
	/// adding all levels unlocked hides the unlock-all button as well.
	/// </summary>
	public void Check_BtnVisibility ()
	{
		if (StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef)
		{
			mg_BtnUnlockAllUpgrades [0].SetActive (false);
			mg_BtnNoads.SetActive (false);
		}
		if (StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef)
		{
			mg_BtnUnlockAllUpgrades [1].SetActive (false);
			mg_BtnNoads.SetActive (false);
		}

		if (StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef && StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef)
		{
			Debug.Log ("---- Disable Guns Button");
			mg_BtnStoreUnlockUp.SetActive (false);
			mg_BtnNoads.SetActive (false);

		}

		if (StaticVariables.mi_UnlockedLevels == StaticVariables.mi_TotalLevels && StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef && StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef)
		{
			mg_BtnUnlockAll.SetActive (false);
			mg_BtnNoads.SetActive (false);
		}

		// All levels unlocked is enough on its own to hide the store level-unlock button.
		if (StaticVariables.mi_UnlockedLevels == StaticVariables.mi_TotalLevels)
		{
			mg_BtnStoreUnlockLvl.SetActive (false);
			mg_BtnNoads.SetActive (false);
		}
	}
}
