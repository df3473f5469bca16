/*
 * Polls the ad service once a second, starting after two seconds, and shows both rewarded-video
 * buttons only while a rewarded video is loaded.
 */
using UnityEngine;

public class CheckRewarded : MonoBehaviour
{
    [SerializeField]
    private AdMobService ad;
    [SerializeField]
    private GameObject rewVideoBtn;
    [SerializeField]
    private GameObject rewVideoBtn1;

    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("UpdateValue", 2f, 1f);
    }

    private void UpdateValue()
    {
        if (ad != null)
        {
            // This check can itself start an ad request when none exists yet.
            if (ad.isRewardedVideoLoaded())
            {
                rewVideoBtn.SetActive(true);
                rewVideoBtn1.SetActive(true);
            }
            else
            {
                rewVideoBtn.SetActive(false);
                rewVideoBtn1.SetActive(false);
            }
        }
    }
}
