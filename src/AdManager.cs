/*
 * Shows Unity Ads at a limited rate and turns offer-wall rewards into coins. Callers check
 * ShouldShowAd, then call Show, which sets a saved flag, records the time and, whatever the
 * playback result, tells SceneTransition when the ad ends.
 */
using UnityEngine;

using UnityEngine.Advertisements;

public class AdManager : Singleton<AdManager> {

    private float lastAdShownTime;

	// Use this for initialization
	void Start () {
        if(Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }
    }
	
    public bool AdIsReady()
    {
        return Advertisement.IsReady();
    }

    public bool ShouldShowAd()
    {
        if(PlayerPrefs.GetInt("HasShownAd", 0) == 1)
        {
            // The last-shown time is not saved, so in a new session it starts at 0: at Time.time
            // 200 the gap is 200, which allows an ad.
            if(Time.time - lastAdShownTime < 180f)
            {
                return false;
            }
            else
            {
                return true;
            }
        } else
        {
            // Before any ad has ever been shown, the player gets 300 seconds of play first.
            if(Time.time > 300f)
            {
                return true;
            } else
            {
                return false;
            }
        }
    }

    public void Show()
   {
        if(AdIsReady())
        {
            PlayerPrefs.SetInt("HasShownAd", 1);
            lastAdShownTime = Time.time;

            ShowOptions opts = new ShowOptions();
            opts.resultCallback = result =>
            {
                Singleton<SceneTransition>.Instance.AdShown();
            };
            Advertisement.Show(null, opts);
        }
   }

    public void OfferWallCompleted(int coins)
    {
        Singleton<CoinManager>.Instance.AddCoins(coins);
    }
}
