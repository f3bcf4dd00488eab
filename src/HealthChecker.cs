/*
 * Drains a health bar while this trigger touches an attacking dinosaur collider on layer 10 during
 * GamePlay, and calls GameManager.Call_LF once the fill reaches 0.05 or less.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthChecker : MonoBehaviour
{

    public Image im_HealthBar;
    public float mf_Healthval = 1;
    void OnTriggerStay(Collider _obj)
    {
        if (GameManager._instance.m_GameState != GameManager.e_GameState.GamePlay)
        {
            return;
        }
        if (_obj.gameObject.layer == 10 && _obj.GetComponentInParent<DinoBehaviourHandler>().m_DinoState == DinoBehaviourHandler.e_DinoState.Attack && _obj.GetComponentInParent<DinoBehaviourHandler>().m_DinoState != DinoBehaviourHandler.e_DinoState.Died)
        {
            // The bar loses mf_Healthval / 100 per second; at the starting value of 1, that is
            // about 0.01 per second.
            mf_Healthval -= 0.005f * Time.deltaTime;
            im_HealthBar.fillAmount -= (mf_Healthval / 100) * Time.deltaTime;
            if (im_HealthBar.fillAmount <= 0.05f)
            {
                GameManager._instance.Call_LF();
            }
        }
    }
}
