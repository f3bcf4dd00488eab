/*
 * Saves the chosen level, then picks the gun type and scene by parity before opening the loading
 * scene, which reads _sSceneToLoad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Test_Selection : MonoBehaviour
{
	public void SelectLevel(int _num)
	{
		StaticVariables.mi_CurrentLevel = _num;
		
		
		// Even levels go to the assault scene and odd levels to the sniper scene. For example,
		// level 6 goes to assault and level 7 to sniper.
		if(_num% 2==0)
		{
			Debug.Log ("---- Level == "+_num);
			StaticVariables.mi_Guntype = (int)LevelInfo.e_PlayerType.Assault;
	
			StaticVariables._sSceneToLoad = "Assault_Forest";
		
				
		}
		else 
		{
			Debug.Log ("---- Level == "+_num);
			StaticVariables.mi_Guntype = (int)LevelInfo.e_PlayerType.Sniper;
		
			StaticVariables._sSceneToLoad = "Sniper_Forest";
			
		}
		
		
		
		SceneManager.LoadScene("LoadingScene" );
				
	}	
	
	
}
