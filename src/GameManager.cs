/*
 * Sets up and runs one level: on start it applies scene render settings, shows the current level's
 * objective, and plays a theme chosen by which static level list holds
 * StaticVariables.mi_CurrentLevel. Set_InitialProperties, called from elsewhere, spawns a sniper
 * or assault player prefab at that level's spawn point, wires it to LevelInfo, the minimap and the
 * input buttons, and schedules tutorial or warning pop-ups. Fire and reload input go to a shooter
 * object found five children deep in the spawned prefab. The static _instance lets other scripts,
 * such as HealthChecker, read the game state and trigger Call_LF. Level numbers start at 1 and
 * index the per-level lists as mi_CurrentLevel - 1.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Phase of the level; the current value is passed to InGameUIHandler.Show_UIObj when the UI
    /// changes.
    /// </summary>
    public enum e_GameState
    {
        None = 0,
        Objective = 1,
        GamePlay = 2,
        Pause = 3,
        LC = 4,
        LF = 5,
        Revive = 6
    }
    /// <summary>
    /// Show_Objective sets this to Objective, and Call_LF acts only from GamePlay or Pause.
    /// </summary>
    public e_GameState m_GameState;
    /// <summary>
    /// Singleton reference: Awake always sets it, OnEnable restores it if it is null, and OnDisable
    /// clears it.
    /// </summary>
    public static GameManager _instance;
    public GameObject mg_Environment;
    public GameObject mg_Forest;
    public GameObject mg_Desrt;
    [Header("Level Pos ")]
    public List<Transform> mt_LevelPos;
    [Header("Objectives")]
    public List<GameObject> mlist_LevelObjectives;
    [Header("Extra ")]
    public int mi_SelectedGun;
    public bool Is_Assault;
    public GameObject mg_BtnReload;
    public GameObject mg_BtnXRay;
    public LevelInfo scr_LevelInfo;
    public GameObject mg_MiniMap;
    public GameObject mg_PlayerIns;
    public GameObject mg_Shooter;
    public GraphicRaycaster _Raycaster;
    public EventSystem _Eventsystemref;
    public Virtualjoystick scr_Joystick;
    public bool mb_XRayOn;
    public bool _isSniperLevel;
    [Header("========== Render Settings ============")]
    public Material mat_Forest;
    public Material mat_Desert;
    public Material mat_Rainy;
    public Color clr_ForestFog;
    public Color clr_DesertFog;



    //--------------- UI REGION ------------------------//
    [Header("============= UI REGION ==============")]
    public GameObject mg_CanvasInGame;

    /// <summary>
    /// Assigning the singleton here sets it before any Start call in the scene reads it.
    /// </summary>
    private void Awake()
    {
        _instance = this;
        mg_Environment.SetActive(true);
    }
    private void OnEnable()
    {

        if (_instance == null)
        {
            _instance = this;
        }
    }
    private void OnDisable()
    {
        if (_instance)
            _instance = null;
    }


    void Start()
    {

        // The objective comes first, so render settings and the objective panel are in place
        // before audio and ads start.
        Show_Objective();
		AudioListener.volume = StaticVariables.iSoundStatus;
        // All theme selection is skipped when no Sound_Manager exists; a level in none of the
        // three lists gets no theme after all sounds stop.
        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Stop_AllSounds();
            if (StaticVariables._iForestLevels.Contains(StaticVariables.mi_CurrentLevel))
            {
                Sound_Manager._instance.Sound_ForestTheme.Play();
            }
            else if (StaticVariables._iDesertLevels.Contains(StaticVariables.mi_CurrentLevel))
            {
                Sound_Manager._instance.Sound_DesertTheme.Play();
            }
            else if(StaticVariables._iSnowLevels.Contains(StaticVariables.mi_CurrentLevel))
            {
                Sound_Manager._instance.Sound_Snow.Play();
            }
        }
        if (AdManager.instance)
        {
            AdManager.instance.RunActions(AdManager.PageType.InGame, 1, 0);
        }
    }

    /// <summary>
    /// For level 1 this activates mlist_LevelObjectives[0]; the very short delay passes display of
    /// the Objective state to the UI coroutine.
    /// </summary>
    public void Show_Objective()
    {
        Check_Envi();
        m_GameState = e_GameState.Objective;
        mlist_LevelObjectives[StaticVariables.mi_CurrentLevel - 1].SetActive(true);
        StartCoroutine(InGameUIHandler._instance.Show_UIObj(m_GameState, 0.001f));
        
    }

    /// <summary>
    /// Only scenes whose name contains "Forest_19" change render settings. A forest level also in
    /// the rainy list gets the rainy skybox and forest child 1, otherwise the forest skybox and
    /// child 0. The desert check runs afterwards and overrides skybox, fog colour and active roots,
    /// while fog stays on from the earlier branch.
    /// </summary>
    void Check_Envi()
    {
            if(SceneManager.GetActiveScene().name.Contains("Forest_19"))
            {
                if (StaticVariables._iForestLevels.Contains(StaticVariables.mi_CurrentLevel) && StaticVariables._iRainyLevels.Contains(StaticVariables.mi_CurrentLevel))
                {
                    RenderSettings.skybox = mat_Rainy;
                    RenderSettings.fog = true;
                    RenderSettings.fogColor = clr_ForestFog;
                    mg_Forest.SetActive(true);
                    mg_Forest.transform.GetChild(1).transform.gameObject.SetActive(true);
                    mg_Desrt.SetActive(false);

                }
                else
                {
                    RenderSettings.fogColor = clr_ForestFog;
                    mg_Desrt.SetActive(false);
                    mg_Forest.SetActive(true);
                    RenderSettings.fog = true;
                    RenderSettings.skybox = mat_Forest;
                    mg_Forest.transform.GetChild(0).transform.gameObject.SetActive(true);
                }
                if (StaticVariables._iDesertLevels.Contains(StaticVariables.mi_CurrentLevel))
                {
                    RenderSettings.skybox = mat_Desert;
                    RenderSettings.fogColor = clr_DesertFog;
                    mg_Desrt.SetActive(true);
                    mg_Forest.SetActive(false);
                }
            }




    }
    public void Disable_Objective()
    {
        for (int i = 0; i < mlist_LevelObjectives.Count; i++)
        {
            mlist_LevelObjectives[i].SetActive(false);
        }
    }
    /// <summary>
    /// LevelManager must already hold its level objects, since LevelInfo is read from
    /// mg_Levels[mi_CurrentLevel - 1].
    /// </summary>
    public void Set_InitialProperties()
    {
        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Sound_PlayBG.GetComponent<AudioSource>().Play();
        }
        // Any gun type but sniper takes the assault path.
        if (StaticVariables.mi_Guntype == (int)LevelInfo.e_PlayerType.Sniper)
        {
            // The prefab name is built from the selected index; for example, index 2 loads
            // "SniperPlayer_2" from Resources.
            mi_SelectedGun = StaticVariables.mi_Selected_Sniper;
            Debug.Log("----- Selected Sniper :::: " + mi_SelectedGun);
               
            _isSniperLevel = true;
            mg_PlayerIns = Instantiate(Resources.Load("SniperPlayer_" + mi_SelectedGun), mt_LevelPos[StaticVariables.mi_CurrentLevel - 1].transform.position, mt_LevelPos[StaticVariables.mi_CurrentLevel - 1].transform.rotation) as GameObject;
            // The shooter sits at a fixed depth under the player prefab; CheckFire and
            // Call_AssaultReload both use it, so a changed prefab hierarchy stops firing.
            mg_Shooter = mg_PlayerIns.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
            scr_LevelInfo = LevelManager._instance.mg_Levels[StaticVariables.mi_CurrentLevel - 1].GetComponent<LevelInfo>();
            scr_LevelInfo.AssignPlayer();
            Is_Assault = false;
            mg_BtnReload.SetActive(false);
            mg_MiniMap.SetActive(true);
            // The minimap follows the main camera rather than the spawned object's transform.
            MapCanvasController.Instance.playerTransform = Camera.main.transform;
            if (StaticVariables.mi_CurrentLevel == 1)
            {
				InGameUIHandler._instance.Show_Tuto(0,true);
            }

            // The X-ray tutorial appears only on level 5 with a sniper index of 2 or higher.
            if (StaticVariables.mi_CurrentLevel == 5 && StaticVariables.mi_Selected_Sniper >= 2)
            {
                Debug.Log("---- XRAY");
                InGameUIHandler._instance.mg_XRayTuto.SetActive(true);
            }
        }
        else
        {
            _isSniperLevel = false;
            mi_SelectedGun = StaticVariables.mi_Selected_Assault;
            mg_PlayerIns = Instantiate(Resources.Load("AssaultPlayer_" + mi_SelectedGun), mt_LevelPos[StaticVariables.mi_CurrentLevel - 1].transform.position, mt_LevelPos[StaticVariables.mi_CurrentLevel - 1].transform.rotation) as GameObject;
            mg_Shooter = mg_PlayerIns.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
            Is_Assault = true;
            scr_LevelInfo = LevelManager._instance.mg_Levels[StaticVariables.mi_CurrentLevel - 1].GetComponent<LevelInfo>();
            scr_LevelInfo.AssignPlayer();
            // AssaultMovement is given the spawned player here; the sniper path never sets it.
            AssaultMovement._instance.mg_CurrentPlayer = mg_PlayerIns.gameObject;
            mg_BtnReload.SetActive(true);
            mg_MiniMap.SetActive(true);
			MapCanvasController.Instance.playerTransform = Camera.main.transform;
			if (StaticVariables.mi_CurrentLevel == 2)
			{
				InGameUIHandler._instance.Show_Tuto(1,true);
			}

        }

        // The X-ray button is turned on only when the level's X-ray mode is set and the sniper
        // index is at least 2; with the mode on but a lower index, the button keeps its current
        // active state.
        if (scr_LevelInfo.SniperInfo.mb_XRayMode)
        {
            if (StaticVariables.mi_Selected_Sniper >= 2)
            {
                mg_BtnXRay.SetActive(true);
            }
        }
        else
        {
            mg_BtnXRay.SetActive(false);
        }
        // Runs one second later in scaled time, after the player has been placed.
        Invoke("Check_MovementInfo", 1.0f);
    }
    /// <summary>
    /// Level 6 shows the movement tutorial only while StaticVariables._iMovementTuto is 0, and
    /// level 12 always shows the warning; both freeze play by setting Time.timeScale to 0.
    /// </summary>
    void Check_MovementInfo()
    {
        if (StaticVariables.mi_CurrentLevel == 6)
        {
			if(StaticVariables._iMovementTuto == 0)
			{
				InGameUIHandler._instance.Show_MovementTuto(true);
				Time.timeScale = 0;
			}

        }

        if(StaticVariables.mi_CurrentLevel == 12)
        {
            InGameUIHandler._instance.mg_WaringObj.SetActive(true);
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// Routes fire input to the shooter for the active weapon type, first closing that type's
    /// tutorial (index 1 for assault, 0 for sniper) if it is still showing.
    /// </summary>
    public void CheckFire(bool Fire)
    {
        if (Is_Assault)
        {
            if (InGameUIHandler._instance.mg_Tuto[1].activeInHierarchy == true)
            {
                InGameUIHandler._instance.Show_Tuto(1,false);
            }
            mg_Shooter.GetComponent<GenericShooter_Assault>().CheckFire(Fire);
        }
        else
        {
            if (InGameUIHandler._instance.mg_Tuto[0].activeInHierarchy == true)
            {
                InGameUIHandler._instance.Show_Tuto(0, false);
            }
            mg_Shooter.GetComponent<genericShooter>().CheckFire(Fire);
        }
    }
    /// <summary>
    /// Expects an assault shooter; the reload button is only activated on the assault path.
    /// </summary>
    public void Call_AssaultReload()
    {
        mg_Shooter.GetComponent<GenericShooter_Assault>().reload();
    }
    /// <summary>
    /// Calls outside GamePlay and Pause return early, so repeated per-frame calls, such as
    /// HealthChecker's, start the UI coroutine only once.
    /// </summary>
    public void Call_LF()
    {
        if (m_GameState != e_GameState.GamePlay && m_GameState != e_GameState.Pause)
        {
            return;
        }
        m_GameState = e_GameState.LF;
        StartCoroutine(InGameUIHandler._instance.Show_UIObj(e_GameState.LF, 1.0f));
    }





}
