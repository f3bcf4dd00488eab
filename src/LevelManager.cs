/*
 * Chooses the gun type for the current level and activates only that level's object. Enable_Level
 * gives Sniper to a level number listed in StaticVariables._iSniperLevels and Assault to any
 * other. It then sets the gameplay state and shows its UI. With Is_Test set, Start replaces the
 * current level with mi_SelectedLevel.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

    public static LevelManager _instance;
    public GameObject[] mg_Levels;
    public int[] mi_LevelTimes;
    public string[] ms_LvlObjmsgs;

    [Header("========== Testing Region ========")]
    public bool Is_Test;
    public int mi_SelectedLevel;

    void Awake()
    {
        _instance = this;    
    } 

	// Use this for initialization
	void Start () 
    {
        if (Is_Test == true)
            StaticVariables.mi_CurrentLevel = mi_SelectedLevel;  
	}
	
    public void Enable_Level()
    {
        if (System.Array.Exists(StaticVariables._iSniperLevels, (x => x == StaticVariables.mi_CurrentLevel)))        
        {
            StaticVariables.mi_Guntype = (int)LevelInfo.e_PlayerType.Sniper;
        }
        else
        {
            StaticVariables.mi_Guntype = (int)LevelInfo.e_PlayerType.Assault;
        }

        GameManager._instance.m_GameState = GameManager.e_GameState.GamePlay;
        StartCoroutine(InGameUIHandler._instance.Show_UIObj(GameManager.e_GameState.GamePlay, 0.001f));

        for (int i = 0; i < mg_Levels.Length; i++)
        {
            mg_Levels[i].SetActive(false);
        }
        // mg_Levels is indexed from zero while level numbers start at 1, so level 3 activates
        // mg_Levels[2]. A level number of 0 or above the array length is out of range.
        mg_Levels[StaticVariables.mi_CurrentLevel - 1].SetActive(true);

        GameManager._instance.Set_InitialProperties();
    }
}
