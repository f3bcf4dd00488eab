/*
 * Each level button in the level-select menu compares its mi_LevelNum with
 * StaticVariables.mi_UnlockedLevels to pick the locked or unlocked sprite for its parent. The
 * highest unlocked level starts selected: its Animator runs, the mission details panel fills in
 * and fades in, and it sets the current level and gun type. SelectLevel does the same for a tapped
 * unlocked level, first turning off every Animator in MenuHandler's list so only one animates. Gun
 * type comes from whichever static level list holds the number; the assault check runs second, so
 * a level in both lists ends as assault.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class LevelDetails : MonoBehaviour {

	public int mi_LevelNum;
	public Sprite spr_Locked;
	public Sprite spr_Unlocked;

	public GameObject mg_Level;
	public GameObject mg_MissionPanel;
	public Text Text_LevelNum;
	public Text Text_ReqFireRate;
	public Text Text_Difficulty;
	public Text Text_Rewards;

	public int mi_FireRate;
	public int mi_Rewards;
	public string ms_Difficulty;
	public Color clr_Sniper;
	public Color clr_Assault;

	void Start()
	{
		// The parent is assigned here, replacing any inspector value, so Check_Lock only works
		// after Start has run.
		mg_Level = transform.parent.gameObject;

		if (mi_LevelNum > StaticVariables.mi_UnlockedLevels)
		{
			mg_Level.GetComponent<Image>().sprite = spr_Locked;
		}
		else
		{
			mg_Level.GetComponent<Image>().sprite = spr_Unlocked;
		}

		if (mi_LevelNum == StaticVariables.mi_UnlockedLevels)
		{
			GetComponent<Animator> ().enabled = true;
			Call_DetailsPanel ();
		}

		if (mi_LevelNum == StaticVariables.mi_UnlockedLevels) 
		{
			StaticVariables.mi_CurrentLevel = mi_LevelNum;

			if(StaticVariables._iSniperLevels.Contains(mi_LevelNum)){
                StaticVariables.mi_Guntype = (int)LevelInfo.e_PlayerType.Sniper;
			}
			if(StaticVariables._iAssaultLevels.Contains(mi_LevelNum)){
                StaticVariables.mi_Guntype = (int)LevelInfo.e_PlayerType.Assault;
			}
		}
	}

	public void Check_Lock()
	{
		if (mi_LevelNum > StaticVariables.mi_UnlockedLevels)
		{
			mg_Level.GetComponent<Image>().sprite = spr_Locked;
		}
		else
		{
			mg_Level.GetComponent<Image>().sprite = spr_Unlocked;
		}
	}

	public void SelectLevel()
	{
		if (mi_LevelNum <= StaticVariables.mi_UnlockedLevels) 
		{
			StaticVariables.mi_CurrentLevel = mi_LevelNum;
			Call_DetailsPanel ();
			for (int i = 0; i < (MenuHandler._instance.animators.Count); i++) {
				MenuHandler._instance.animators [i].enabled = false;
			}
			GetComponent<Animator> ().enabled = true;
		} 
		else 
		{
			Debug.Log ("---- Call Inapp");
		}
	    // The gun type updates even when a locked level is tapped.
	    if(StaticVariables._iSniperLevels.Contains(mi_LevelNum)){
		    StaticVariables.mi_Guntype = (int)LevelInfo.e_PlayerType.Sniper;
	    }
	    if(StaticVariables._iAssaultLevels.Contains(mi_LevelNum)){
		    StaticVariables.mi_Guntype = (int)LevelInfo.e_PlayerType.Assault;
	    }	
	}

	void Call_DetailsPanel()
	{
		if (StaticVariables._iSniperLevels.Contains(mi_LevelNum)) 
		{
			mg_MissionPanel.GetComponent<Image> ().color = clr_Sniper;
		} else {
			mg_MissionPanel.GetComponent<Image>().color = clr_Assault;
		}

		// The panel fades in by driving its CanvasGroup alpha from 0 to 1 over 1 s through
		// SpriteFade, so the panel needs a CanvasGroup.
		iTween.ValueTo (mg_MissionPanel.gameObject, iTween.Hash ("from", 0, "to", 1, "Time", 1f, "easetype", iTween.EaseType.linear,
			"OnUpdate", "SpriteFade", "OnComplete", "OnFadeComplete", "OnCompleteTarget", gameObject, "onupdatetarget", gameObject));
		Text_LevelNum.text = "Mission "+mi_LevelNum;
		Text_ReqFireRate.text = ""+mi_FireRate+" %";
		Text_Rewards.text = ""+mi_Rewards+" %";

		// Any difficulty string other than these three keeps the text's previous colour.
		if (ms_Difficulty == "Basic") {
			Text_Difficulty.color = Color.green;
		}
		else if(ms_Difficulty == "Medium"){
			Text_Difficulty.color = Color.yellow;
		}
		else if(ms_Difficulty == "Hard"){
			Text_Difficulty.color = Color.red;
		}

		Text_Difficulty.text = ""+ms_Difficulty;
	}

	void SpriteFade(float _val)
	{
		mg_MissionPanel.gameObject.GetComponent<CanvasGroup> ().alpha = _val;
	}


}
