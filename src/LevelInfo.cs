/*
 * Holds the current level's dinos for either a sniper level or an assault level, fills its dino
 * lists from scene children at Start, and counts kills toward finishing the level. Start reads
 * StaticVariables.mi_Guntype to pick the mode. Sniper mode gathers every dino at once, while
 * assault mode gathers only the wave at _iWavenum through Set_Target. Each call to
 * Check_LevelTargets counts one kill, and in assault mode clearing a wave advances _iWavenum,
 * rebuilds the next wave with Set_Target and AssignPlayer, and moves or alerts the player. The
 * alert, x-ray and slow-motion helpers loop over either the sniper list or the current wave's
 * list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelInfo : MonoBehaviour
{
    /// <summary>
    /// Set to this component in Awake so other scripts can reach the level without a reference.
    /// </summary>
    public static LevelInfo _instance;

    /// <summary>
    /// StaticVariables.mi_Guntype holds these values as an int, and its saved default, 1, is
    /// Sniper, so the values must stay as they are.
    /// </summary>
    public enum e_PlayerType
    {
        None, Sniper, Assault
    };
    public e_PlayerType m_PlayerType;

    /// <summary>
    /// Set once Make_AllDinoAlert has alerted the dinos, so later calls do nothing. AssignPlayer
    /// clears it for each new assault wave so that wave can be alerted in turn.
    /// </summary>
    public bool mb_DinosAlert;

    public SniperLevelInfo SniperInfo;
    /// <summary>
    /// mg_DinoObj is a parent whose children each carry a CreateDino, and the first child of each
    /// CreateDino carries the DinoBehaviourHandler. Start fills both lists from that layout.
    /// </summary>
    [System.Serializable]
    public class SniperLevelInfo
    {
        public bool mb_XRayMode;               // Special Opt for Sniper
        public bool mb_WaveBased;               // Special Opt for Sniper
        public bool mb_WeakpointDino;           // Special Opt for Sniper
        public GameObject mg_DinoObj;
        public List<CreateDino> mlist_CreateObj = new List<CreateDino>();
        public List<DinoBehaviourHandler> mlist_Dinos = new List<DinoBehaviourHandler>();
        /// <summary>
        /// Starts at the number of dinos collected and drops by one per kill. The level completes
        /// when it reaches zero or below.
        /// </summary>
        public int mi_LevelTarget;
    }

    public AssaultLevelInfo AssaultInfo;
    [System.Serializable]
    public class AssaultLevelInfo
    {
        public Waves[] m_Waves;                 // Special Opt for Assault
    }
    /// <summary>
    /// Each wave has its own dino parent and lists, and Set_Target fills them only when the wave
    /// becomes current. mt_PlayerPos is where the player is moved for this wave on levels below 6.
    /// </summary>
    [System.Serializable]
    public class Waves
    {
        public GameObject mg_WaveObj;
        public GameObject mg_DinoObj;           // Special Opt for Assault
        public List<CreateDino> mlist_CreateObj = new List<CreateDino>();
        public List<DinoBehaviourHandler> mlist_Dinos = new List<DinoBehaviourHandler>();
        public Transform mt_PlayerPos;          // Special Opt for Assault
        /// <summary>
        /// Set by Set_Target to the wave's dino count and counted down by Check_LevelTargets. A
        /// value of 0 ends the wave.
        /// </summary>
        public int mi_TargetsinWaves;
    }

    /// <summary>
    /// Sum of the child counts of every wave's dino parent, shown as the assault total. For waves
    /// with 3 and 4 children it is 7.
    /// </summary>
    int _iTotalTargets;
    /// <summary>
    /// Index into AssaultInfo.m_Waves of the active wave. Set_Target, AssignPlayer and every
    /// per-wave loop read it.
    /// </summary>
    public int _iWavenum;
    /// <summary>
    /// Kills across the whole level, including all waves. It is shown as the current target count.
    /// </summary>
    int _iKilledCount;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // If the saved gun type is neither Sniper nor Assault, m_PlayerType keeps its inspector
        // value and no dino lists are filled.
        if (StaticVariables.mi_Guntype == (int)e_PlayerType.Sniper)
        {
            m_PlayerType = e_PlayerType.Sniper;

            for (int x = 0; x < SniperInfo.mg_DinoObj.transform.childCount; x++)
            {
                // Every child of mg_DinoObj must carry a CreateDino, because the next loop reads
                // the first child of each collected component.
                SniperInfo.mlist_CreateObj.Add(SniperInfo.mg_DinoObj.transform.GetChild(x).transform.gameObject.GetComponent<CreateDino>());
            }
            for (int x = 0; x < SniperInfo.mlist_CreateObj.Count; x++)
            {
                SniperInfo.mlist_Dinos.Add(SniperInfo.mlist_CreateObj[x].transform.GetChild(0).transform.gameObject.GetComponent<DinoBehaviourHandler>());
                // Every dino is pointed at the player instance before any alert or movement uses
                // mg_Player.
                SniperInfo.mlist_Dinos[x].mg_Player = GameManager._instance.mg_PlayerIns;
            }
            // With 5 dino children the target is 5, so the fifth kill completes the level.
            SniperInfo.mi_LevelTarget = SniperInfo.mlist_Dinos.Count;
            InGameUIHandler._instance.Text_TtlTargets.text = "" + SniperInfo.mi_LevelTarget;

        }
        else if (StaticVariables.mi_Guntype == (int)e_PlayerType.Assault)
        {
            m_PlayerType = e_PlayerType.Assault;
            // Only wave 0 (or whichever index _iWavenum holds) is prepared here. Later waves are
            // prepared as they are reached.
            Set_Target();

            for (int x = 0; x < AssaultInfo.m_Waves.Length; x++)
            {
                _iTotalTargets += AssaultInfo.m_Waves[x].mg_DinoObj.transform.childCount;
            }
            InGameUIHandler._instance.Text_TtlTargets.text = "" + _iTotalTargets;
        }
        // Resets the slow-motion count to 1 at each level start.
        StaticVariables._iSlowMotionCount = 1;

        // Wave-based sniper levels freeze every dino first, then release them one by one through
        // Call_SniperWaveBase.
        if (SniperInfo.mb_WaveBased)
        {
            for (int x = 0; x < SniperInfo.mlist_Dinos.Count; x++)
            {
                SniperInfo.mlist_Dinos[x].mb_CanMove = false;
            }
            StartCoroutine(Call_SniperWaveBase(2));
        }
    }

    /// <summary>
    /// Releases dinos in list order, setting each to Run. Random.Range with int arguments excludes
    /// its maximum, so each gap is 4 or 5 seconds.
    /// </summary>
    IEnumerator Call_SniperWaveBase(float _delay)
    {
        for (int x = 0; x < SniperInfo.mlist_Dinos.Count; x++)
        {
            SniperInfo.mlist_Dinos[x].mb_CanMove = true;
            SniperInfo.mlist_Dinos[x].m_DinoState = DinoBehaviourHandler.e_DinoState.Run;
            yield return new WaitForSeconds(Random.Range(4,6));
        }
    }

    /// <summary>
    /// Activates the current wave's object, appends its dinos to the wave's lists, and sets
    /// mi_TargetsinWaves to their count. The lists are appended to and not cleared, so a second
    /// call for the same wave adds every dino again and doubles the count.
    /// </summary>
    public void Set_Target()
    {
        AssaultInfo.m_Waves[_iWavenum].mg_WaveObj.SetActive(true);
        for (int x = 0; x < AssaultInfo.m_Waves[_iWavenum].mg_DinoObj.transform.childCount; x++)
        {
            AssaultInfo.m_Waves[_iWavenum].mlist_CreateObj.Add(AssaultInfo.m_Waves[_iWavenum].mg_DinoObj.transform.GetChild(x).transform.gameObject.GetComponent<CreateDino>());
        }
        for (int x = 0; x < AssaultInfo.m_Waves[_iWavenum].mlist_CreateObj.Count; x++)
        {
            AssaultInfo.m_Waves[_iWavenum].mlist_Dinos.Add(AssaultInfo.m_Waves[_iWavenum].mlist_CreateObj[x].transform.GetChild(0).transform.gameObject.GetComponent<DinoBehaviourHandler>());
            AssaultInfo.m_Waves[_iWavenum].mlist_Dinos[x].mg_Player = GameManager._instance.mg_PlayerIns;
        }
        AssaultInfo.m_Waves[_iWavenum].mi_TargetsinWaves = AssaultInfo.m_Waves[_iWavenum].mlist_Dinos.Count;
    }

    /// <summary>
    /// Counts one kill for the active mode, updates the kill text with a punch-scale on the target
    /// panel, and ends the level or wave when its counter runs out.
    /// </summary>
    public void Check_LevelTargets()
    {
        if (m_PlayerType == e_PlayerType.Sniper)                        // For Sniper
        {
            SniperInfo.mi_LevelTarget--;
            _iKilledCount++;
            InGameUIHandler._instance.Text_CurrentTargets.text = "" + _iKilledCount;

            iTween.PunchScale(InGameUIHandler._instance.mg_TargetPanel.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.5f));
            // Because the test is <= 0, kills after the target is reached still pass it. The state
            // check below stops completion from firing again.
            if (SniperInfo.mi_LevelTarget <= 0)
            {
                // Once the game state is LC or LF, further kills change only the counters and
                // text.
                if(GameManager._instance.m_GameState != GameManager.e_GameState.LC && GameManager._instance.m_GameState != GameManager.e_GameState.LF)
                {
                    Debug.Log("----  Sniper Level Tareget Done :::: LC");
                    GameManager._instance.m_GameState = GameManager.e_GameState.LC;
                    StartCoroutine(InGameUIHandler._instance.Show_UIObj(GameManager.e_GameState.LC, 3f));

                    if (Sound_Manager._instance)
                    {
                        Sound_Manager._instance.Stop_AllSounds();
                        Sound_Manager._instance.Sound_Levelcomplete.Play();
                    }
                }
            }
        }
        else                        // For Assault
        {
            // Kills reported after the wave counter hits zero are ignored, so neither the wave
            // counter nor _iKilledCount moves.
            if (AssaultInfo.m_Waves[_iWavenum].mi_TargetsinWaves > 0)
            {
                AssaultInfo.m_Waves[_iWavenum].mi_TargetsinWaves--;
                _iKilledCount++;
                InGameUIHandler._instance.Text_CurrentTargets.text = "" + _iKilledCount;

                iTween.PunchScale(InGameUIHandler._instance.mg_TargetPanel.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.5f));

                if (AssaultInfo.m_Waves[_iWavenum].mi_TargetsinWaves == 0)
                {
                    // With 3 waves the last one has index 2, so 3 == 2 + 1 ends the level.
                    if (AssaultInfo.m_Waves.Length == _iWavenum + 1)                               // Completed all waves
                    {
                        if (GameManager._instance.m_GameState != GameManager.e_GameState.LC && GameManager._instance.m_GameState != GameManager.e_GameState.LF)
                        {
                            Debug.Log("----  Assault Level Tareget Done :::: LC");
                            GameManager._instance.m_GameState = GameManager.e_GameState.LC;
                            StartCoroutine(InGameUIHandler._instance.Show_UIObj(GameManager.e_GameState.LC, 3f));   
                        }
                    }
                    else
                    {
                        // _iWavenum must be incremented before Set_Target and AssignPlayer,
                        // because both index the wave by it. AssignPlayer also clears
                        // mb_DinosAlert for the new wave.
                        StartCoroutine(InGameUIHandler._instance.im_FadeObj.GetComponent<FadeInOut>().Call_Fade(.1f));

                        _iWavenum++;
                        Set_Target();
                        AssignPlayer();

                        Debug.Log("---- Activate Next Wave :::: " + _iWavenum);
                        // On levels below 6 the player is moved to the new wave's mt_PlayerPos
                        // after 2 seconds. mb_Reached is cleared first so Make_AllDinoAlert waits
                        // for arrival. Level 6 and above skip the move and show the alert after 1
                        // second instead.
                        if (StaticVariables.mi_CurrentLevel < 6)
                        {
                            AssaultMovement._instance.mb_Reached = false;
                            InGameUIHandler._instance.mg_PlayArea.Invoke("Call_TweenOut", .2f);
                            AssaultMovement._instance.mt_MovetoPos = AssaultInfo.m_Waves[_iWavenum].mt_PlayerPos;
                            AssaultMovement._instance.Invoke("MovetoNextWavePos", 2);
                        }
                        if (StaticVariables.mi_CurrentLevel >= 6)
                        {
                            InGameUIHandler._instance.Invoke("Show_Alert", 1);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Alerts the sniper dinos, or the current assault wave's dinos, at most once until
    /// mb_DinosAlert is cleared.
    /// </summary>
    public void Make_AllDinoAlert()
    {
        if(!mb_DinosAlert)
        {
            mb_DinosAlert = true;
            if (StaticVariables.mi_Guntype == (int)e_PlayerType.Sniper)
            {
                for (int x = 0; x < SniperInfo.mlist_Dinos.Count; x++)
                {
                    SniperInfo.mlist_Dinos[x].Alert();

                    // Weak points are set only on sniper levels with mb_WeakpointDino enabled.
                    if (SniperInfo.mb_WeakpointDino)
                    {
                        SniperInfo.mlist_Dinos[x].Set_Wkpt();
                    }
                }
            }
            else
            {
                // Assault dinos are only alerted after the player has reached the wave position;
                // until then the flag stays clear, so the first shot from there alerts the wave.
                if (AssaultMovement._instance.mb_Reached)
                {
                    for (int x = 0; x < AssaultInfo.m_Waves[_iWavenum].mlist_Dinos.Count; x++)
                    {
                        AssaultInfo.m_Waves[_iWavenum].mlist_Dinos[x].Alert();
                    }
                }
                else
                {
                    mb_DinosAlert = false;
                }
            }
        }
    }

    /// <summary>
    /// Points the dinos of the active mode at the player's GameObject. Check_LevelTargets calls
    /// this after Set_Target for each new wave.
    /// </summary>
    public void AssignPlayer()
    {
        if (StaticVariables.mi_Guntype == (int)e_PlayerType.Sniper)
        {
            for (int x = 0; x < SniperInfo.mlist_Dinos.Count; x++)
            {
                SniperInfo.mlist_Dinos[x].mg_Player = GameManager._instance.mg_PlayerIns.gameObject;
            }
        }
        else if (StaticVariables.mi_Guntype == (int)e_PlayerType.Assault)
        {
            mb_DinosAlert = false;
            for (int x = 0; x < AssaultInfo.m_Waves[_iWavenum].mlist_Dinos.Count; x++)
            {
                AssaultInfo.m_Waves[_iWavenum].mlist_Dinos[x].mg_Player = GameManager._instance.mg_PlayerIns.gameObject;
            }
        }
    }

    /// <summary>
    /// Always works on the sniper list, whatever the mode. It also records the state in
    /// GameManager.mb_XRayOn.
    /// </summary>
    public void Call_XRayMode(bool _isActive)
    {
        if (_isActive == true)
        {
            GameManager._instance.mb_XRayOn = true;
            for (int i = 0; i < SniperInfo.mlist_Dinos.Count; i++)
            {
                SniperInfo.mlist_Dinos[i].GetComponent<DinoBehaviourHandler>().Set_TransparancyShader();
            }
        }
        else
        {
            GameManager._instance.mb_XRayOn = false;
            for (int i = 0; i < SniperInfo.mlist_Dinos.Count; i++)
            {
                SniperInfo.mlist_Dinos[i].GetComponent<DinoBehaviourHandler>().Set_NormalShader();
            }
        }
    }

    /// <summary>
    /// The mode is taken from GameManager._isSniperLevel and not from mi_Guntype. The assault
    /// branch touches only the current wave's dinos.
    /// </summary>
    public void Enable_SlowMotion()
    {
        if (GameManager._instance._isSniperLevel)
        {
            for (int i = 0; i < SniperInfo.mlist_Dinos.Count; i++)
            {
                SniperInfo.mlist_Dinos[i].GetComponent<DinoBehaviourHandler>().Call_SlowMotion(true);
            }
        }
        else
        {
            for (int i = 0; i < AssaultInfo.m_Waves[_iWavenum].mlist_Dinos.Count; i++)
            {
                AssaultInfo.m_Waves[_iWavenum].mlist_Dinos[i].GetComponent<DinoBehaviourHandler>().Call_SlowMotion(true);
            }
        }
    }

    /// <summary>
    /// Mirrors Enable_SlowMotion with false, using the same choice of list.
    /// </summary>
    public void Disable_SlowMotion()
    {
        if (GameManager._instance._isSniperLevel)
        {
            for (int i = 0; i < SniperInfo.mlist_Dinos.Count; i++)
            {
                SniperInfo.mlist_Dinos[i].GetComponent<DinoBehaviourHandler>().Call_SlowMotion(false);
            }
        }
        else
        {
            for (int i = 0; i < AssaultInfo.m_Waves[_iWavenum].mlist_Dinos.Count; i++)
            {
                AssaultInfo.m_Waves[_iWavenum].mlist_Dinos[i].GetComponent<DinoBehaviourHandler>().Call_SlowMotion(false);
            }
        }
    }
}
