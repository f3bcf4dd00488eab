/*
 * Spawner that, on Awake, loads a dinosaur prefab from Resources by name, creates it as a child at
 * its own position and copies its inspector choices onto the new DinoBehaviourHandler.
 * Set_Properties works the other way, reading a DinoBehaviourHandler found in its parents back
 * into these fields.
 */
using UnityEngine;

public class CreateDino : MonoBehaviour
{
    public string _sDinoName;
    public enum e_InitialState
    {
        Idle,
        Walk,
        Run,
    }

    public e_InitialState m_InitialState;
 
    public enum e_MainBehavior
    {
        RunAway,
        AttackPlayer,
        AttackOthers,

    }

    public e_MainBehavior m_MainBehavior;
    public bool _isRespondinStart;

    public bool _isFlyingDino;
    public Transform _tRunawayPos;
    public Transform _tAttackPos;
    public GameObject _gFlyingPath;

    /// <summary>
    /// Holds the instantiated dinosaur's handler; Set_Properties overwrites it with one taken from
    /// the parents.
    /// </summary>
    DinoBehaviourHandler scr_Dino;

    // Use this for initialization
    void Awake()
    {
    
        Set_ForGamePlay();
    }
    public bool _isHeart;
    public bool _isLungs;
    public bool _isBrain;

    GameObject _gDino;
    void Set_ForGamePlay()
    {

        // _sDinoName must name a prefab under a Resources folder; a name that loads nothing makes
        // Instantiate fail.
        _gDino = Instantiate(Resources.Load(_sDinoName), transform.position, Quaternion.identity) as GameObject;
        _gDino.transform.SetParent(transform);
        scr_Dino = _gDino.GetComponent<DinoBehaviourHandler>();
        scr_Dino.mb_RespondinStart = _isRespondinStart;
        scr_Dino.mb_Brain = _isBrain;
        scr_Dino.mb_Heart = _isHeart;
        scr_Dino.mb_Lungs = _isLungs;
        // GameManager._instance must already be set when this Awake runs.
        scr_Dino.mg_Player = GameManager._instance.mg_PlayerIns;
        if (_isFlyingDino)
        {
            // The path is assigned before StartMove, so movement begins on this spawner's path.
            scr_Dino.transform.GetComponent<hoMove>().pathContainer = _gFlyingPath.gameObject.GetComponent<PathManager>();
            scr_Dino.transform.GetComponent<hoMove>().StartMove();

        }


        // Run has no branch here, so a Run choice keeps whatever state the prefab already has.
        if (m_InitialState == e_InitialState.Idle)
        {
            scr_Dino.m_DinoState = DinoBehaviourHandler.e_DinoState.Idle;
        }
        else if (m_InitialState == e_InitialState.Walk)
        {
            scr_Dino.m_DinoState = DinoBehaviourHandler.e_DinoState.Walk;
        }

        if (m_MainBehavior == e_MainBehavior.RunAway)
        {
            scr_Dino.m_DinoBihaviour = DinoBehaviourHandler.e_DinoBihaviour.RunAway;
            scr_Dino.mt_TargetPos = _tRunawayPos;
        }
        if (m_MainBehavior == e_MainBehavior.AttackPlayer)
        {
            scr_Dino.m_DinoBihaviour = DinoBehaviourHandler.e_DinoBihaviour.AttacktoPlayer;


        }
        // AttackOthers needs _tAttackPos assigned; RunAway likewise uses _tRunawayPos as its
        // target.
        if (m_MainBehavior == e_MainBehavior.AttackOthers)
        {
            scr_Dino.AttackOthersObj = _tAttackPos.gameObject;
            scr_Dino.m_DinoBihaviour = DinoBehaviourHandler.e_DinoBihaviour.AttackOthers;

        }



    }

    void Set_Properties()
    {
        // The dinosaur name comes from the parent object's name, and the flying path from its
        // hoMove path container.
        _sDinoName = transform.parent.name;
        scr_Dino = GetComponentInParent<DinoBehaviourHandler>();
        _isFlyingDino = scr_Dino.Is_FlyingDino;
        if (_isFlyingDino)
        {

            _gFlyingPath = scr_Dino.gameObject.GetComponent<hoMove>().pathContainer.gameObject;
        }

        // States other than Idle, Walk or Run leave m_InitialState unchanged.
        if (scr_Dino.m_DinoState == DinoBehaviourHandler.e_DinoState.Idle)
        {
            m_InitialState = e_InitialState.Idle;
        }
        else if (scr_Dino.m_DinoState == DinoBehaviourHandler.e_DinoState.Walk)
        {
            m_InitialState = e_InitialState.Walk;
        }
        else if (scr_Dino.m_DinoState == DinoBehaviourHandler.e_DinoState.Run)
        {
            m_InitialState = e_InitialState.Run;
        }

        // Target fields of the behaviours that are not chosen keep their current values.
        if (scr_Dino.m_DinoBihaviour == DinoBehaviourHandler.e_DinoBihaviour.RunAway)
        {
            m_MainBehavior = e_MainBehavior.RunAway;
            _tRunawayPos = scr_Dino.mt_TargetPos;
        }
        if (scr_Dino.m_DinoBihaviour == DinoBehaviourHandler.e_DinoBihaviour.AttacktoPlayer)
        {
            m_MainBehavior = e_MainBehavior.AttackPlayer;

        }
        if (scr_Dino.m_DinoBihaviour == DinoBehaviourHandler.e_DinoBihaviour.AttackOthers)
        {
            m_MainBehavior = e_MainBehavior.AttackOthers;
            _tAttackPos = scr_Dino.AttackOthersObj.transform;
        }
        _isRespondinStart = scr_Dino.mb_RespondinStart;
        Debug.Log("---- Is Lungs :::: " + scr_Dino.mb_Lungs);
        _isBrain = scr_Dino.mb_Brain;
        _isHeart = scr_Dino.mb_Heart;
        _isLungs = scr_Dino.mb_Lungs;
    }

}
