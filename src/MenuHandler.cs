/*
 * Drives the main menu: pages in mg_UIObjs switched by Enable_UIObj, the level-select panel, the
 * store and packs panels faded by iTween callbacks, the sound toggle and the sign-in display.
 * Start restores the volume from StaticVariables.iSoundStatus. It then opens page 0, or the level
 * select when mb_ShowLevelsel is set. OnBtnClick routes every button by its name string, and
 * several steps run through Invoke or iTween by method name, so renaming those methods breaks
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuHandler : MonoBehaviour {

    public static MenuHandler _instance;

    public GameObject[] mg_UIObjs;
    public int mi_PageID;

    public GameObject mg_LvlSel;
    public GameObject mg_Packs;
    public GameObject mg_Store;
    public GameObject mg_BtnPacks;
    public GameObject mg_BtnStore;
    public Sprite spr_Sel;
    public Sprite spr_Desel;

    public GameObject Text_SoundOn;
    public GameObject Text_SoundOff;
    public GameObject Btn_Rate;

    public GameObject spr_SignIn;
    public GameObject spr_SignOut;

    [Header(" InApp Texts")]
    public Text[] Text_InappText;

    public GameObject mg_UALPopup;
    public GameObject[] mg_BtnUAlvls;

    public List<Animator> animators = new List<Animator>();

    public GameObject mg_BtnNoads;

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // iSoundStatus is 0 or 1 as toggled by Sound_Manager.ChangeSoundState, so the volume is
        // either silent or full.
        AudioListener.volume = StaticVariables.iSoundStatus;
        checkForSoundButtons();

        // Runs by name 0.5 seconds after Start.
        Invoke("CheckSignInState",0.5f);

        if (!StaticVariables.mb_ShowLevelsel)
        {
            StartCoroutine(Enable_UIObj(0));
        }
        else
        {
            Call_LvlSel(true);
            // Set_ScrollOnPosition scales the entries in LevelSelectionHandler.mlist_Levels, which
            // that handler's Start fills from its content children.
            LevelSelectionHandler._instance.Set_ScrollOnPosition();  
        }

        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Sound_Menu.GetComponent<AudioSource>().Play();
        }
    }

    public void Call_LvlSel(bool _isactive)
    {
        mg_LvlSel.SetActive(_isactive);
        if(_isactive)
        {
            if (AdManager.instance)
            {
                AdManager.instance.RunActions(AdManager.PageType.LvlSelection, 1, 0);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so the no-ads button hides as soon as the "NoAds" preference
        // becomes "true".
        if (PlayerPrefs.GetString("NoAds", "false") == "true")
        {
            mg_BtnNoads.SetActive(false);
        }
    }
	/// <summary>
	/// When signed in, the sign-out control is shown and the sign-in control is hidden.
	/// </summary>
	public void OnSignedInResponse()
	{
		Debug.Log("---- Sign OUT");
		spr_SignIn.SetActive (false);
		spr_SignOut.SetActive (true);
	}
	
	public void OnSignedOutResponse()
	{
        Debug.Log("---- Sign IN");
		spr_SignIn.SetActive (true);
		spr_SignOut.SetActive (false);
	}

	/// <summary>
	/// Also called by name through Invoke from Start.
	/// </summary>
	void CheckSignInState()
    {
        if (ExternalInterfaceHandler.Instance.isSignedIn)
            OnSignedInResponse();
        else
            OnSignedOutResponse();
    }

    public void OnBtnClick(string _str)
    {
        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Sound_Button.GetComponent<AudioSource>().Play();
        }

        switch (_str)
        {
            case "Btn_Play":

                Call_LvlSel(true);
                LevelSelectionHandler._instance.Set_ScrollOnPosition();
                break;

            case "Btn_Settings":
                CheckSignInState();
                StartCoroutine(Enable_UIObj(1));
                break;

            // Hides the level select, switches to page 2, then reuses the Btn_Store case to fade
            // the store in after 0.5 seconds.
            case "Btn_StoreM":
                Call_LvlSel(false);
                StartCoroutine(Enable_UIObj(2));
                OnBtnClick("Btn_Store");
                break;

            case "Btn_Store":
                Invoke("Call_Store", 0.5f);
                break;

            case "Btn_Packs":
                Call_Packs();
                break;

            // Resetting the store alpha to 0 makes the next Call_Store fade start from hidden.
            case "Btn_SetBack":
                mg_Store.gameObject.GetComponent<CanvasGroup>().alpha = 0;
                StartCoroutine(Enable_UIObj(0));
                break;

            case "Btn_StoreBack":
                mg_UIObjs[2].GetComponent<PageAnimHandler>().Call_TweenOut();
                mg_UIObjs[2].SetActive(false);
                mg_Store.gameObject.GetComponent<CanvasGroup>().alpha = 0;
                Call_LvlSel(true);
                LevelSelectionHandler._instance.Set_ScrollOnPosition();
                break;

            case "Btn_MG":
                AdManager.instance.ShowMoreGames();
                break;

            case "Btn_LB":
                AdManager.instance.ShowLeaderBoards();
                break;

            case "Btn_Ach":
                AdManager.instance.ShowAchievements();
                break;

            case "Btn_SignIn":
                ExternalInterfaceHandler.Instance.OnPGSRelatedCalls(eBUTTON_CALL_STATE.SignIn);
                break;

            case "Btn_Sound":
                Sound_Manager._instance.ChangeSoundState();
                // The labels are refreshed 0.1 seconds after the state change.
                Invoke("checkForSoundButtons", 0.1f);
                break;

            case "Btn_FreeCash":
                AdManager.instance.ShowRewardVideo(1000, AdManager.RewardType.Coins);       
                break;

            case "Btn_Promo":

                break;
            case "Btn_LSBack":
                StartCoroutine(Enable_UIObj(0));
                Call_LvlSel(false);
                break;
        }
    }

    void checkForSoundButtons()
    {
        if (StaticVariables.iSoundStatus == 1)
        {
            Text_SoundOff.SetActive(false);
            Text_SoundOn.SetActive(true);
        }
        else
        {
            Text_SoundOn.SetActive(false);
            Text_SoundOff.SetActive(true);
        }
    }

    /// <summary>
    /// Tweens out and deactivates every page, waits 0.1 seconds, then activates and tweens in page
    /// ID, which must be a valid index into mg_UIObjs. Only page 0 runs the menu ad actions.
    /// </summary>
    public IEnumerator Enable_UIObj(int ID)
    {
        yield return new WaitForSeconds(0f);

        for (int i = 0; i < mg_UIObjs.Length; i++)
        {
            mg_UIObjs[i].GetComponent<PageAnimHandler>().Call_TweenOut();
            mg_UIObjs[i].gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(.1f);

        mg_UIObjs[ID].gameObject.SetActive(true);
        mg_UIObjs[ID].GetComponent<PageAnimHandler>().Call_TweenIn();

        if(ID == 0)
        {
            if (AdManager.instance)
            {
                AdManager.instance.RunActions(AdManager.PageType.Menu, 1, 0);
            }
        }
    }

    /// <summary>
    /// Loads LoadingScene with _sSceneToLoad set to "Upgrade" and leaves the current level
    /// unchanged.
    /// </summary>
    public void GotoUpgrade()
    {
        Debug.Log("---- Selected_Lvl :::: " + StaticVariables.mi_CurrentLevel);
        StaticVariables._sSceneToLoad = "Upgrade";
        SceneManager.LoadScene("LoadingScene");
    }

    void Call_Store()
    {
        mg_Store.SetActive(true);
        Debug.Log("--- CAlling");
        // iTween calls SpriteFade on this object each update with a value from 0 to 1 over 0.5
        // seconds, which drives the store's CanvasGroup alpha.
        iTween.ValueTo(mg_Store.gameObject, iTween.Hash("from", 0, "to", 1, "Time", .5f, "easetype", iTween.EaseType.linear, "OnUpdate", "SpriteFade",
            "OnComplete", "OnFadeComplete", "OnCompleteTarget", this.gameObject, "onupdatetarget", this.gameObject));
    }

    void SpriteFade(float _val)
    {
        mg_Store.gameObject.GetComponent<CanvasGroup>().alpha = _val;
    }

    IEnumerator DisableObj(float _delay, GameObject _Obj)
    {
        yield return new WaitForSeconds(_delay);
        _Obj.SetActive(false);
    }

    /// <summary>
    /// Highlights the packs button and fades packs in over 0.5 seconds. It fades the store out from
    /// its current alpha over 0.15 seconds and deactivates the store at 0.25 seconds, after that
    /// fade has finished.
    /// </summary>
    void Call_Packs()
    {
        mg_BtnPacks.GetComponent<Image>().sprite = spr_Sel;
        mg_BtnStore.GetComponent<Image>().sprite = spr_Desel;

        mg_Packs.SetActive(true);
        iTween.ValueTo(mg_Packs.gameObject, iTween.Hash("from", 0, "to", 1, "Time", .5f, "easetype", iTween.EaseType.linear, "OnUpdate", "SpriteFadeP",
            "OnComplete", "OnFadeComplete", "OnCompleteTarget", this.gameObject, "onupdatetarget", this.gameObject));

        iTween.ValueTo(mg_Store.gameObject, iTween.Hash("from", mg_Store.gameObject.GetComponent<CanvasGroup>().alpha, "to", 0, "Time", .15f, "easetype", iTween.EaseType.linear, "OnUpdate", "SpriteFade",
            "OnComplete", "OnFadeComplete", "OnCompleteTarget", this.gameObject, "onupdatetarget", this.gameObject));
        StartCoroutine(DisableObj(.25f, mg_Store));
    }

    void SpriteFadeP(float _val)
    {
        mg_Packs.gameObject.GetComponent<CanvasGroup>().alpha = _val;
    }

    public void Call_UALPoup(bool _isactive)
    {
        mg_UALPopup.SetActive(_isactive);
    }
}
