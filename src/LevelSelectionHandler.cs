/*
 * Builds the level-select grid from _content's children, unlocks the first mi_UnlockedLevels
 * entries, and handles picking a level. Start fills the lists that Check_Locks and
 * Set_ScrollOnPosition rely on, so it must run before them. Picking an unlocked level stores it
 * and its gun type, then loads LoadingScene with "Upgrade" as the scene to load. A locked level
 * goes to AdManager.BuyItem. Check_InappBtnVis hides purchase buttons once levels and guns are all
 * unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectionHandler : MonoBehaviour {

    /// <summary>
    /// OnDisable clears this and OnEnable restores it, so other scripts see null while the panel is
    /// inactive.
    /// </summary>
    public static LevelSelectionHandler _instance;
   
    public List<GameObject> mlist_Levels = new List<GameObject>();
    public List<Text> mlist_LevelNum = new List<Text>();
    public List<Image> mlist_Locks = new List<Image>();
    public List<Sprite> mlist_sprL = new List<Sprite>();
    public List<Sprite> mlist_sprUL = new List<Sprite>();
    public List<Image> mlist_LvlImages = new List<Image>();

    public ScrollRect _scrRect;
    public Transform _content;
    public RectTransform _contentRect;

    public GameObject mg_BtnStoreUnlockUp;

    public Scrollbar _horzBar;

	public GameObject mg_BtnUnlockAll;

	void Awake ()
    {
        _instance = this;  
    }

    void OnEnable()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    void OnDisable()
    {
        if (_instance)
        {
            _instance = null;
        }
    }

	// Use this for initialization
	void Start () 
    {
        for (int i = 0; i < _content.transform.childCount; i++)
        {
            mlist_Levels.Add(_content.transform.GetChild(i).gameObject);
            
            // Each level entry's children are expected in order: 0 is the image, 1 is the label
            // and 2 is the lock.
            mlist_LevelNum.Add(_content.transform.GetChild(i).GetChild(1).gameObject.GetComponent<Text>());
            mlist_Locks.Add(_content.transform.GetChild(i).GetChild(2).gameObject.GetComponent<Image>());
            mlist_LvlImages.Add(_content.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Image>());
            // The first child is labelled "LEVEL 1".
            mlist_LevelNum[i].text = "LEVEL " + (i + 1);
        }

        Check_Locks();
        Check_InappBtnVis();
	}

    void Check_Locks()
    {
        // With 4 unlocked levels, entries 0 to 3 lose their lock. mi_UnlockedLevels must not
        // exceed the number of entries.
        for (int x = 0; x < StaticVariables.mi_UnlockedLevels; x++)
        {
            mlist_Locks[x].enabled = false;
            
        }
        for (int x = 0; x < StaticVariables.mi_UnlockedLevels; x++)
        {
            // Unlocked entries get an opaque white tint, while locked ones keep their inspector
            // color.
            mlist_LvlImages[x].color = new Color(1, 1, 1, 1);
        }
    }

    public void Set_ScrollOnPosition()
    {
        for (int x = 0; x < mlist_Levels.Count; x++)
        {
            // Every entry is set to zero scale and then springs back to full size over 0.5
            // seconds.
            mlist_Levels[x].transform.localScale = Vector3.zero; 
        }

        for (int x = 0; x < mlist_Levels.Count; x++)
        {
            iTween.ScaleTo(mlist_Levels[x].gameObject, iTween.Hash("Scale", Vector3.one, "time", .5, "easetype", iTween.EaseType.spring));
        }

        // With 10 of 20 levels unlocked, the bar goes to 0.5 - 0.08 = 0.42. With 2 or fewer
        // unlocked, the bar is left where it is.
        if (StaticVariables.mi_UnlockedLevels > 2)
            _horzBar.value = (float)StaticVariables.mi_UnlockedLevels / StaticVariables.mi_TotalLevels - .08f;
    }

    public void Select_Level(int _val)
    {
        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Sound_Button.GetComponent<AudioSource>().Play();
        }

        // _val is a level number starting at 1, and the highest unlocked level itself is allowed.
        if (_val <= StaticVariables.mi_UnlockedLevels)
        {
            StaticVariables.mi_CurrentLevel = _val;    
            // A level in neither array leaves mi_Guntype as it was. A level in both ends up
            // Assault, because that check runs second.
            if (System.Array.Exists(StaticVariables._iSniperLevels, (x => x == _val)))
            {
                StaticVariables.mi_Guntype = (int)LevelInfo.e_PlayerType.Sniper;
            }
            if (System.Array.Exists(StaticVariables._iAssaultLevels, (x => x == _val)))
            {
                StaticVariables.mi_Guntype = (int)LevelInfo.e_PlayerType.Assault;
            }
            GotoUpgrade();
        }
        else
        {
            Debug.Log("--- This is Locked Level ---- Call Inapp");

            if (AdManager.instance)
            {
                AdManager.instance.BuyItem(2, true, null);
            }
        }
    }

    public void GotoUpgrade()
    {
        Debug.Log("---- Selected_Lvl :::: " + StaticVariables.mi_CurrentLevel);
        StaticVariables._sSceneToLoad = "Upgrade";
        SceneManager.LoadScene("LoadingScene");
    }

    public void OnBtnClick(string _str)
    {
        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Sound_Button.GetComponent<AudioSource>().Play();
        }

        switch (_str)
        {
            case "Btn_UALevels":

                break;
        }
    }

	/// <summary>
	/// Raises the unlocked count to the total and refreshes the locks and purchase buttons at once.
	/// </summary>
	public void UnlockAllLvls()
	{
		StaticVariables.mi_UnlockedLevels = StaticVariables.mi_TotalLevels;
        Check_Locks();
        Check_InappBtnVis();
	}

    /// <summary>
    /// The three checks are independent. The no-ads button is hidden in any of them, but the
    /// unlock-all button is hidden only when levels and both gun groups are all unlocked.
    /// MenuHandler._instance must exist.
    /// </summary>
    public void Check_InappBtnVis()
    {
        if (StaticVariables.mi_UnlockedLevels == StaticVariables.mi_TotalLevels)
        {
            for (int i = 0; i < MenuHandler._instance.mg_BtnUAlvls.Length; i++)
            {
                MenuHandler._instance.mg_BtnUAlvls[i].SetActive(false);
            }
            MenuHandler._instance.mg_BtnNoads.SetActive(false);
        }

        if (StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef && StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef)
        {
            mg_BtnStoreUnlockUp.SetActive(false);
            MenuHandler._instance.mg_BtnNoads.SetActive(false);
        }

        if (StaticVariables.mi_UnlockedLevels == StaticVariables.mi_TotalLevels && StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef && StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef)
        {
            mg_BtnUnlockAll.SetActive(false);
            MenuHandler._instance.mg_BtnNoads.SetActive(false);		
		}
    }
}
