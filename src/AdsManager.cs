using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Joins the menu and gameplay screens to the ad service: the banner on the menu, the interstitial on
/// the other screens.
/// </summary>
public class AdsManager : MonoBehaviour {

    private static AdsManager _instance;

    public static AdsManager Instance
    {
        get
        {
            // Made on first use and cached after that.
            if (!_instance)
            {
                _instance = new GameObject("AdsManager").AddComponent<AdsManager>();
            }
            return _instance;
        }
    }

    public void ShowBanner()
    {
        Advertisement.Banner.Show("banner");
    }

    /// <summary>
    /// Shows the interstitial only when its placement is ready; otherwise nothing happens.
    /// </summary>
    public void ShowAdmobInterstetials()
    {
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }

    public void OnExitScreen()
    {
        ShowAdmobInterstetials();
    }

    public void OnSettingsScreen()
    {
        ShowAdmobInterstetials();
    }

    public void OnLoading()
    {
        ShowAdmobInterstetials();
    }

    public void OnGameComplete()
    {
        ShowAdmobInterstetials();
    }

    public void OnGamePause()
    {
        ShowAdmobInterstetials();
    }

    public void OnHomeButton()
    {
        ShowAdmobInterstetials();
    }

    public void OnReplayButton()
    {
        ShowAdmobInterstetials();
    }

    public void OnNextButton()
    {
        ShowAdmobInterstetials();
    }
}
