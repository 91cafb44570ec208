/*
 * Connects Unity to an Android offer-wall plugin. Start checks that both IDs are nonzero, gets the
 * current activity and passes it with the IDs to the plugin's singleton instance. OnOfferCompleted
 * takes a reward amount as text, parses it and raises OnOfferCompletedEvent with the number.
 * ShowOfferWall asks the plugin to open the wall.
 */
using UnityEngine;

public class AlriLin : Singleton<AlriLin>
{

    AndroidJavaObject plugin;
    public int affiliateId;
    public int wallId;

    /// <summary>
    /// Serializable so this int-carrying event shows in the Inspector and listeners can be assigned
    /// there.
    /// </summary>
    [System.Serializable]
    public class OfferEvent : UnityEngine.Events.UnityEvent<int>
    {

    }

    public OfferEvent OnOfferCompletedEvent;


    // Use this for initialization
    void Start()
    {
        if (affiliateId == 0 || wallId == 0)
        {
            Debug.LogError("Please supply your affiliate ID and Offer Wall ID");
        }
        else
        {
            if (plugin == null)
            {
                using (var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                    /* We need to call the ads plugin to initialize us 
                     * with the current activity and our IDs. */

                    Debug.Log("Calling ads");
                    plugin = AndroidPluginUtility.GetSingletonInstance("com.halfd.yodaadsofferwall.YodaAdsUnity", "getInstance");
                    plugin.Call("Initilize", activity, affiliateId, wallId);
                }
            }
        }
    }

    public void OnOfferCompleted(string rewardAmountStr)
    {
        // int.Parse throws on non-numeric or out-of-range text, and no event is raised in that
        // case.
        int rewardAmount = int.Parse(rewardAmountStr);
        Debug.Log("Offer Completed for " + rewardAmount);

        if (OnOfferCompletedEvent != null)
        {
            OnOfferCompletedEvent.Invoke(rewardAmount);
        }
        else
        {
            Debug.Log("No event listener found for OnOfferCompletedEvent");
        }
    }

    public void ShowOfferWall()
    {
        Debug.Log("showing offerwall");
        // Requires Start to have set up the plugin, which it does only when both IDs are nonzero.
        plugin.Call("ShowOfferWall");
    }
}
