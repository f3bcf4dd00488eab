/*
 * Sets the quality level at start from graphics memory in megabytes: 512 or less gives 0, up to
 * 1024 gives 2, and anything larger gives 3.
 */
using UnityEngine;

public class QualitySettingsInGame : MonoBehaviour
{
	void Start ()
	{
	    if (SystemInfo.graphicsMemorySize <= 512) 
	    {
	        QualitySettings.SetQualityLevel(0);
	    }
	    else if (SystemInfo.graphicsMemorySize > 512 && SystemInfo.graphicsMemorySize <= 1024)
	    {
	        QualitySettings.SetQualityLevel(2);
	    }
	    else
	    {
	       QualitySettings.SetQualityLevel(3);
	    }
	}
}
