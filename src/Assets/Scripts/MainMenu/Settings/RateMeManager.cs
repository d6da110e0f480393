using UnityEngine;
using System;
using FindingMonstersSaveManager;
using Messaging;
using Messaging.EventSystem;

/// <summary>
/// Drives the rate and share popups on Android. The rated and shared flags live in GLOBAL keys, so
/// they apply to every save slot.
/// </summary>
public class RateMeManager : MonoBehaviour {

    public static readonly int SHARE_HAPPENED = Messaging.MessagingManager.Hash("shareHappened");
	private static RateMeManager m_Instance;
	/// <summary>
	/// Found lazily by scene search. It returns null while no RateMeManager exists in the loaded
	/// scenes.
	/// </summary>
	public static RateMeManager Instance { get { if(null == m_Instance) { m_Instance = GameObject.FindObjectOfType<RateMeManager>(); } return m_Instance; } }

    public Texture2D m_ShareMeNowPhoto;

    /**
     * Package id, used to jump into the appropriate store for rating the project.
     * 
     **/
    [SerializeField] string m_ProjectPackage;

    /// <summary>
    /// Amount of events to trigger.
    /// </summary>
    [SerializeField] int m_AmountOfEventsToTrigger = 3;

    /// <summary>
    /// Boolean to activate the rateMe mechanics.
    /// </summary>
    [SerializeField] bool m_Activated;


    //private values

    bool m_Loaded;
    bool m_Rated;
    public bool m_Shared;
    bool m_StopAskingForShare;
    int m_CurrentIteration;

	/// <summary>
	/// Marks the game as rated and opens the store page for rating it.
	/// </summary>
	public void RateMeNow () {
        // The rated flag is stored before the store page opens. Leaving the app for the store
        // cannot lose it, and the rate popup is not chosen again.
        this.NeverRate();

		//Choose which store to open
		switch(BuildInfoController.Instance.m_BuildInfo.m_StoreType) {
		case BuildInfo.StoreType.GOOGLE_PLAY_STORE: //Open google play store
			Application.OpenURL("market://details?id=" + m_ProjectPackage);
			break;
		case BuildInfo.StoreType.GALAXY_APPS_STORE:
			Application.OpenURL("http://www.samsungapps.com/appquery/appDetail.as?appId=" + m_ProjectPackage);
			break;
		// Any other store type falls back to the Google Play link.
		default: //Default open google play store, also in case of Shipping
			Application.OpenURL("market://details?id=" + m_ProjectPackage);
			break;
		}
    }

    public void ShareMeNow() {
		if(Application.platform == RuntimePlatform.Android) {
            // This is set before the mask reload below. UnlockableManager treats SHARE_GIFT masks
            // as unlocked from this in-memory flag, so LoadMaskInfos now reports them.
            this.m_Shared = true;
            SaveManager.Instance.SaveInt(SaveRateMeStatusTokens.SHARED, 1, SaveManager.SaveType.GLOBAL);

            byte[] bytes = m_ShareMeNowPhoto.EncodeToJPG();

			using AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			using AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

			//Second parameter will put this in the intent, while the third one is the title of Share action to produce
			object[] args = { currentActivity, bytes, FMLocalizationManager.Instance.GetTermTranslation("Social_Intent_Message"), FMLocalizationManager.Instance.GetTermTranslation("Social_Post_Message") };

			//Call to java, to see the receiver inside the java plugin under Android Studio
			using AndroidJavaObject contentShareHandler = new AndroidJavaObject("br.org.lanrevio.findingmonster.support.ContentShareHandler");
			//Call to message to make it save and build the intent
			contentShareHandler.Call<bool>("invokeShare", args);

            //Unlock a mask at share event
            MaskManager.Instance.LoadMaskInfos();

            //Dispatch share event
            MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, SHARE_HAPPENED);
		}

        // This runs on every platform, so outside Android the share prompt is also stopped without
        // sharing.
        this.NeverShare();
    }

    /// <summary>
    /// Resetting the count to 0 makes the next popup wait another full m_AmountOfEventsToTrigger
    /// triggers.
    /// </summary>
    public void LaterRate() {
        SaveManager.Instance.SaveInt(SaveRateMeStatusTokens.ITERATION, 0, SaveManager.SaveType.GLOBAL);
    }

    public void LaterShare() {
        SaveManager.Instance.SaveInt(SaveRateMeStatusTokens.ITERATION, 0, SaveManager.SaveType.GLOBAL);
    }

    public void NeverRate() {
        this.m_Rated = true;
        SaveManager.Instance.SaveInt(SaveRateMeStatusTokens.RATED, 1, SaveManager.SaveType.GLOBAL);
    }

    public void NeverShare() {
        this.m_StopAskingForShare = true;
        SaveManager.Instance.SaveInt(SaveRateMeStatusTokens.SHARED, 1, SaveManager.SaveType.GLOBAL);
    }

    /// <summary>
    /// Counts triggers and, once the count reaches m_AmountOfEventsToTrigger, shows either the rate
    /// or the share popup. Example with 3: the first and second calls store 1 and 2, and the third
    /// shows a popup.
    /// </summary>
    public void RateMeTrigger()
    {
		if(Application.platform != RuntimePlatform.Android || !m_Activated) return;

        //We will load from save the already rated or shared attributes
        if (!m_Loaded)
        {
            // Saved flags are read once per instance. Later changes come through NeverRate,
            // NeverShare and ShareMeNow, which set the fields as well as the keys.
            this.m_Rated = SaveManager.Instance.LoadInt(SaveRateMeStatusTokens.RATED, 0, SaveManager.SaveType.GLOBAL) == 1 ? true : false;
            this.m_Shared = SaveManager.Instance.LoadInt(SaveRateMeStatusTokens.SHARED, 0, SaveManager.SaveType.GLOBAL) == 1 ? true : false;
            this.m_StopAskingForShare = SaveManager.Instance.LoadInt(SaveRateMeStatusTokens.SHARED, 0, SaveManager.SaveType.GLOBAL) == 1 ? true : false;
            this.m_Loaded = true;
        }


        //If both options were already taken... no point in continuing
        if (m_Rated && m_StopAskingForShare /* also a shared boolean would work */)
        {
            // With nothing left to ask for, the iteration and turn counters are left as stored.
            return;
        }

        //Load last trigged iteration number and last shown popup
        int iteration = SaveManager.Instance.LoadInt(SaveRateMeStatusTokens.ITERATION, 0, SaveManager.SaveType.GLOBAL);
        int rateTurn = SaveManager.Instance.LoadInt(SaveRateMeStatusTokens.RATE_TURN, 0, SaveManager.SaveType.GLOBAL);

        //To keep track of how many times the rate me popup has been trigged
        iteration++;
        // When a popup is shown the count is not saved, so the stored value stays one short of the
        // threshold. Every later trigger then shows a popup until LaterRate or LaterShare sets it
        // to 0.
        if (iteration >= m_AmountOfEventsToTrigger)
        { //Show popup
            // Even turns ask for a rating and odd turns ask for a share, so turns 0, 1, 2 give
            // rate, share, rate. Once rated, only share is shown.
            if (m_Rated || rateTurn % 2 != 0) //we already have rated OR rateTurn is odd (2k-1)... 
            {
                ShowShareMePopup();
            }
            else
            {
                ShowRateMePopup();
            }

            // The turn advances only when a popup is shown, while the save below runs on both
            // paths.
            rateTurn++;

        }
        else { //Didn't show socialization popup, just save the iteration
            SaveManager.Instance.SaveInt(SaveRateMeStatusTokens.ITERATION, iteration, SaveManager.SaveType.GLOBAL);
        }

        //Either way its necessary to keep the rateTurn updated
        SaveManager.Instance.SaveInt(SaveRateMeStatusTokens.RATE_TURN, rateTurn, SaveManager.SaveType.GLOBAL);

        return;
	}

    public void ShowRateMePopup() {
        //Send message - Shows up the popup - Which redirects to the rate me logic, if any.
        Messaging.MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UIEvent.SHOW_RATE_ME);
    }

    public void ShowShareMePopup()
    {
        //Send message - Shows up the popup - Which redirects to the share logic, if any.
        Messaging.MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UIEvent.SHOW_SHARE_ME);
    }
}

// The main menu's namespace, imported by AudioManager; this manager of the main menu's settings stays global for its callers
namespace MainMenu
{
}
