/*
 * Shows an ad through Unity Ads for the scene's single AdsManager.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : Singleton<AdsManager>
{
    public void ShowAd()
    {
        Advertisement.Show();
    }
}
