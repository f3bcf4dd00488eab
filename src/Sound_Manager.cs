/*
 * Keeps one set of menu and gameplay audio sources alive across scenes, reachable through
 * _instance, and toggles the global volume. Awake collects each child's AudioSource into
 * mlist_Sounds, which Stop_AllSounds stops in turn. ChangeSoundState switches iSoundStatus between
 * 0 and 1 and applies it as AudioListener.volume.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sound_Manager : MonoBehaviour 
{
    public static Sound_Manager _instance;

    [Header("Default Sounds:")]
    public AudioSource Sound_Menu;
    public AudioSource Sound_PlayBG;
    public AudioSource Sound_LeveFail;
    public AudioSource Sound_Levelcomplete;
    public AudioSource Sound_LevelcompleteAnim;
    public AudioSource Sound_ForestTheme;
    public AudioSource Sound_DesertTheme;
    public AudioSource Sound_Snow;
    public AudioSource Sound_BulletMove;
    public AudioSource Sound_Button;
    public AudioSource Sound_GunUnlocked;
    public AudioSource Sound_BloodSplit;

    [Header("Dino Sounds")]
    public AudioSource Sound_DinoAttack;
    public AudioSource Sound_DinoDie;

    [HideInInspector]
    public List<AudioSource> mlist_Sounds = new List<AudioSource>();

    /// <summary>
    /// Persists across scenes; every child must hold an AudioSource for Stop_AllSounds. A copy that
    /// a scene brings while one is kept removes itself.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
            // Returning here keeps the duplicate from collecting its own children before it is
            // destroyed.
            return;
        }

        // Passing the component keeps its whole GameObject, along with the child sources, across
        // scene loads.
        DontDestroyOnLoad(this);

        for (int i = 0; i < transform.childCount; i++)
        {
            mlist_Sounds.Add(transform.GetChild(i).gameObject.GetComponent<AudioSource>());
        }

    }

    public void Stop_AllSounds()
    {
        for (int i = 0; i < mlist_Sounds.Count; i++)
        {
           mlist_Sounds[i].Stop();
        }
    }

    public void ChangeSoundState()
    {
        // Only a status of exactly 1 turns sound off. Any other value becomes 1, so the status is
        // always 0 or 1 afterwards.
        if (StaticVariables.iSoundStatus == 1)
        {
            StaticVariables.iSoundStatus = 0;
        }
        else
        {
            StaticVariables.iSoundStatus = 1;
        }
        AudioListener.volume = StaticVariables.iSoundStatus;
    }


}
