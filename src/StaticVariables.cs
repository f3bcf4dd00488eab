/*
 * Holds game-wide settings of two kinds. Static fields last only for the session. Static
 * properties read and write PlayerPrefs under the key strings declared here. Each getter supplies
 * a default when its key is absent: level 1, gun type 1, zero coins, and 1 for sound status. Scene
 * choice passes through _sSceneToLoad, which the loading screen reads. Fixed arrays list level
 * numbers by gun type and by environment.
 */
using UnityEngine;

public class StaticVariables : MonoBehaviour
{
	
    /// <summary>
    /// These strings are PlayerPrefs key names, not values. Renaming one leaves saved data under
    /// the old key unread.
    /// </summary>
    private static string _sGunType = "GunTypeA";
    private static string _sTotalCoins = "TotalCoinsA";
	private static string _sSlowMotionCount="SlowMotionCountA";
	
	private static string _sSelectedGun_Sniper = "SelectedGun_SniperA";
	private static string _sSelectedGun_Assault = "SelectedGun_AssaultA";
	
    private static string _sSelectedLevel = "SelectedLevelA";
	private static string _sUnlockedLevels="UnlockedLevelsA";
	/// <summary>
	/// The only key string that is public, so other classes can use it directly with PlayerPrefs.
	/// </summary>
	public static string Sensitivityvalue="SensitivityA";
	
	public static string strUnlockedSnipers
	{
		get
		{
			// Stored as a fifteen-character string. The default has 1 only in the first position.
			return PlayerPrefs.GetString("strUnlockedSnipers","100000000000000");
		}
		
		set
		{
			PlayerPrefs.SetString("strUnlockedSnipers",value);
		}
	}
	public static string strUnlockedAssaults
	{
		get
		{
			return PlayerPrefs.GetString("strUnlockedAssaults","100000000000000");
		}
		
		set
		{
			PlayerPrefs.SetString("strUnlockedAssaults",value);
		}
	}
	
	private static string str_SoundStatus="SC_Sound";
	
	private static string str_MovementTuto="MovementTutoA";
	
	public static int _iMovementTuto
	{
		get
		{
			return PlayerPrefs.GetInt(str_MovementTuto,0);
		}
		
		set
		{
			PlayerPrefs.SetInt(str_MovementTuto,value);
		}
	}
	public static int iSoundStatus
	{
		get
		{
			return PlayerPrefs.GetInt(str_SoundStatus,1);
		}
		
		set
		{
			PlayerPrefs.SetInt(str_SoundStatus,value);
		}
	}
	
	
    public static int mi_Guntype
    {
        get
        {
            return PlayerPrefs.GetInt(_sGunType,1);
        }             			
        set
        {
            PlayerPrefs.SetInt(_sGunType,value);
        }   
    }	
	
	public static int mi_TotalCoins
    {
        get
        {
            return PlayerPrefs.GetInt(_sTotalCoins,0);
        }           			
        set
        {
            PlayerPrefs.SetInt(_sTotalCoins,value);
        }   
    }
	public static int _iSlowMotionCount
    {
        get
        {
            return PlayerPrefs.GetInt(_sSlowMotionCount,1);
        }           			
        set
        {
            PlayerPrefs.SetInt(_sSlowMotionCount,value);
        }   
    }
	
	/// <summary>
	/// Fifteen characters of 1, the same length as the stored unlock strings.
	/// </summary>
	public static string strUnlockedSniperRef="111111111111111";
	public static string strUnlockedAssaultRef="111111111111111";
	
	public static int mi_Selected_Sniper
	{
		get
		{
			return PlayerPrefs.GetInt(_sSelectedGun_Sniper,1);
		}
		set
		{
			
			PlayerPrefs.SetInt(_sSelectedGun_Sniper,value);
		}
		
	}	
	public static int mi_Selected_Assault
	{
		get
		{
			return PlayerPrefs.GetInt(_sSelectedGun_Assault,1);
		}
		set
		{
			
			PlayerPrefs.SetInt(_sSelectedGun_Assault,value);
		}
		
	}
	public static int mi_CurrentLevel
	{
		get
		{
			return PlayerPrefs.GetInt(_sSelectedLevel,1);
		}
		
		set
		{
			PlayerPrefs.SetInt(_sSelectedLevel,value);
		}
	}
	
	public static int mi_UnlockedLevels
	{
		get
		{
			return PlayerPrefs.GetInt(_sUnlockedLevels,1);
		}
		
		set
		{
			PlayerPrefs.SetInt(_sUnlockedLevels,value);
		}
	}
	
	/// <summary>
	/// A session-only value that callers overwrite before loading the loading scene.
	/// </summary>
	public static string _sSceneToLoad="0_Menu";
	
	/// <summary>
	/// Together these two arrays hold each of levels 1–20 exactly once, ten levels each.
	/// </summary>
	public static int[] _iSniperLevels={1,3,5,8,10,13,14,16,17,19};
	public static int[] _iAssaultLevels={2,4,6,7,9,11,12,15,18,20};
	
	
	/// <summary>
	/// Forest, desert and snow hold each of levels 1–20 exactly once. Every rainy level also
	/// appears among the forest levels.
	/// </summary>
	public static int[] _iForestLevels={1,4,7,10,12,15,18,19};
	public static int[] _iDesertLevels={2,6,9,13,16,20};
	public static int[] _iSnowLevels={3,5,8,11,14,17};
	public static int[] _iRainyLevels={4,12,15,19};
	
	public static bool mb_ShowLevelsel=false;
	
	/// <summary>
	/// Matches the twenty levels listed in the arrays above.
	/// </summary>
	public static int mi_TotalLevels=20;
	
}
