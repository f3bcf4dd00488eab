/*
 * Drains the player's health bar while an attacking dinosaur touches this trigger during gameplay,
 * shows blood effects, and on an empty bar plays a death animation and asks GameManager for
 * Call_LF after 1.5 s.
 */
using UnityEngine;
using System.Collections;

public class CharcterHandler : MonoBehaviour
{

    public float mf_Healthval = 1;
    public UnityEngine.UI.Image im_HealthBar;

    public GameObject mg_BloodProj;
    public GameObject mg_BloodPart;

	public Collider _col;
	// Each physics step runs before its trigger calls, so _col holds only an attacker still in contact.
	void FixedUpdate(){
		_col = null;
	}
    void OnTriggerStay(Collider _obj)
    {
        if (GameManager._instance.m_GameState != GameManager.e_GameState.GamePlay)
            return;
        if (_obj.gameObject.layer == 10)
        {
            if (_obj.GetComponentInParent<DinoBehaviourHandler>().m_DinoState == DinoBehaviourHandler.e_DinoState.Attack)
            {
                if (_obj.GetComponentInParent<DinoBehaviourHandler>().m_DinoState != DinoBehaviourHandler.e_DinoState.Died)
                {
					_col = _obj;
                    mf_Healthval -= 0.0001f * Time.deltaTime;
                    // The bar falls by about a tenth of the health value per second: with health
                    // near 1 and a 0.02 s frame that is 0.002 per frame, so it empties in about 10
                    // s.
                    im_HealthBar.fillAmount -= mf_Healthval / 10f * Time.deltaTime;
					if (mg_BloodProj.activeInHierarchy == false) {
						mg_BloodProj.SetActive (true);
					}
					if(isdone==false){
						// isdone is never reset, so the blood chain starts only once per
						// component.
						isdone = true;
						StartCoroutine (BloodEffect (.25f));
					}
					if (mf_Healthval <= 0 ||_obj == null) {
						StopCoroutine ("BloodEffect");
						
					}
                    if (im_HealthBar.fillAmount <= 0)
                    {
						GetComponent<Animator> ().SetInteger ("Animval",100);
                        GameManager._instance.Invoke("Call_LF", 1.5f);
                        // Setting the dinosaur to Idle ends the Attack check above, so this runs
                        // once.
                        _obj.GetComponentInParent<DinoBehaviourHandler>().m_DinoState = DinoBehaviourHandler.e_DinoState.Idle;
                    }
                }
            }
        }
    }
	bool isdone;
	/// <summary>
	/// Plays blood particles after the delay, then repeats every second while health remains and an
	/// attacker is in contact.
	/// </summary>
	IEnumerator BloodEffect(float _delay){
		if (mf_Healthval > 0 && _col!=null) {
			yield return new WaitForSeconds (_delay);
			mg_BloodPart.GetComponent<ParticleSystem> ().Play ();
			StartCoroutine (BloodEffect (1));
		}
	}
	void Update(){
		if (_col == null && isdone) {
			mg_BloodPart.SetActive (false);
		}
	}
}
