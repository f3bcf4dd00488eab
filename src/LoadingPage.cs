/*
 * Shows a loading screen that waits two seconds, then loads the scene named in
 * StaticVariables._sSceneToLoad asynchronously. While loading, it fills a progress image and a
 * percentage text. Awake mutes global audio and stops any playing sounds. A separate timer cycles
 * a "Loading" label through zero to three dots.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadingPage : MonoBehaviour
{
    AsyncOperation _async;

    [SerializeField]
    Image _ProgressBarSlider;

	public Text txt_Loading1;
	public Text txt_Loading;

	private int length=0;
	private float timer = 0.0f;
	
	private string _str="Loading";
	
	private void Awake()
	{
		AudioListener.volume=0;
		if(Sound_Manager._instance)
		Sound_Manager._instance.Stop_AllSounds();
	}
	
    private void Start()
    {
        // The load starts only after this two-second delay. Until then the bar and the text stay
        // at zero.
        Invoke("RequestToLoadNextScene",2);
		_ProgressBarSlider.fillAmount=0;
		txt_Loading1.text="0 %";
    }

    void RequestToLoadNextScene()
    {
        StartCoroutine(ieRequestToLoadNextScene());
    }

    IEnumerator ieRequestToLoadNextScene()
    {
        // With an empty scene name nothing loads, _async stays null, and the progress display
        // never moves.
        if (StaticVariables._sSceneToLoad == string.Empty)
            yield break;

        _async = Application.LoadLevelAsync(StaticVariables._sSceneToLoad);

        yield return _async;
    }

    void Update()
    {
        SetLoadingText();
        if (_async != null)
        {
            // Worked example: progress 0.5 gives a fill of 0.6, so the text shows "60 %".
            _ProgressBarSlider.fillAmount = _async.progress+0.1f;
			txt_Loading1.text=""+(int)(_ProgressBarSlider.fillAmount *100) +" %";
        }
    }

    void SetLoadingText()
    {
        timer += Time.deltaTime;
        if (timer >= 0.1f)
        {
            timer = 0.0f;

            // Each step lasts 0.1 s. Values 1–3 add dots, and 4 resets to no dots, so a full cycle
            // takes 0.4 s.
            length++;
            if (length == 1)
            {
                _str = "Loading.";
            }
            else if (length == 2)
            {
                _str = "Loading..";
            }
            else if (length == 3)
            {
                _str = "Loading...";
            }
            else if (length == 4)
            {
                length = 0;
                _str = "Loading";
            }

            txt_Loading.text = _str;
			
		}
    }


}
