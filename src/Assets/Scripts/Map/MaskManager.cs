using UnityEngine;
using System;
using System.Collections.Generic;

using Messaging.EventHash.FindingMonstersHashList;
using Messaging;
using Messaging.EventSystem;

using Achievements;
using FindingMonstersSaveManager;

/**
 * The Mask manager will manage every logic necessary to handle masks.
 * Masks are alternative clothing/equipment avaible for the user.
 * It will on init register the descriptor (Mask Unlockable) for editor time info, as well as the
 * progression/info that we keep track in runtime.
 * After performing Init, we need to load the masks, done by the call of the method LoadMaskInfos,
 * which will perform the initial procedures, such as checking for new masks unlocked, and fire his
 * respective notifications (achievement and/or notification bars from profile)
 * 
 * 
 ***/
public class MaskManager : MonoBehaviour {
	[SerializeField]
	private List<MaskUnlockableDescriptor> m_MaskUnlockableDescriptors; //Data container of editor-time mask info

    public List<MaskUnlockableInfo> m_MaskUnlockableInfos; //Data container of runtime masks info
	/// <summary>
	/// Filled once in Init from the descriptor list. Descriptors that are not in that list have no
	/// entry.
	/// </summary>
	private Dictionary<MaskUnlockableDescriptor, MaskUnlockableInfo> m_MasksInfoByDescriptor; //Dictionary used for quick retrieving of a mask info using its descriptor

    private MaskUnlockableInfo m_CurrentMask; // Information related to our own selected mask 
    public MaskUnlockableInfo CurrentMask
    {
        get
        {
            return this.m_CurrentMask;
        }
        set
        {
            this.m_CurrentMask = value;
        }
    }


    private bool m_MaskInUse = false;
    /// <summary>
    /// Seconds of use toward the next minute achievement, carried across sessions through
    /// MASK_IN_USE_DURATION.
    /// </summary>
    private float m_MaskInUseDuration = 0; 

	#region Awake Functions
    void Awake() {
		//Awake performs the instance setup, reset of save time listener (if any), and Init
        m_Instance = this;
        // Subscribed so that a slot reset in SaveManager also deletes this manager's slot keys.
        SaveManager.Instance.ResetData += this.PerformReset;
		// Runs in Awake, so the runtime infos exist before any mask is loaded or selected.
		Init();
    }

	/**
	 * Performs the Masks Runtime Info creation, as well as the Dictionary containing the entries
	 * 
	 **/
	void Init() {
        //Descriptor prefab provided before Awake, create runtime container
        this.m_MaskUnlockableInfos = new List<MaskUnlockableInfo>();
        this.m_MasksInfoByDescriptor = new Dictionary<MaskUnlockableDescriptor, MaskUnlockableInfo>();

		//Create effectively the mask runtime info containers
		foreach(MaskUnlockableDescriptor descriptor in this.m_MaskUnlockableDescriptors) {
			MaskUnlockableInfo mui = new MaskUnlockableInfo();
			mui.m_MaskUnlockableDescriptor = descriptor;
			m_MaskUnlockableInfos.Add(mui);
			// Dictionary.Add throws on a repeated descriptor, so each descriptor may appear only
			// once in the serialized list.
			this.m_MasksInfoByDescriptor.Add(descriptor, mui);
		}
	}

    #endregion Awake Functions


    #region Loading and Saving

    /**
	 * LoadMaskInfos will be responsible to perform the initial processing for masks
	 * 
	 * It will load the info related to already unlocked masks, such as,
	 * Notification viewed, Unlock achievement triggered, or popup viewed!
	 * Also, this method will get such info from known masks (already on Init, or processed here), so
	 * that we can perform the:
	 * 
	 *  - New Mask notification
	 *  - New Mask Popup
	 *  - New Mask Unlock Achievement
	 *  
	 * Please note that after the new mask unlock, the popups and achievements will be stopped from being
	 * fired by not performing this checks and saving that popups/achivements were consumed.
	 **/
	public void LoadMaskInfos() {
		// Every key here is a prefix plus m_UnlockableName in the current slot. The names must
		// stay unique and match those built in the Save methods and PerformReset.
		foreach(MaskUnlockableInfo mui in this.m_MaskUnlockableInfos) { //Iterate through available masks, load previous information for this unlockable (see SaveMaskXXX methods for further info about the key)
			string TOKEN = Encyclopedia.EncyclopediaNotificationType.MASK.ToString() + mui.m_MaskUnlockableDescriptor.m_UnlockableName;
			mui.m_NotificationViewed = SaveManager.Instance.LoadInt (TOKEN, 0, SaveManager.SaveType.SLOT) == 0 ? false : true;

			TOKEN = SaveTokensMask.MASK_ACHIEVEMENT_TRIGGER + mui.m_MaskUnlockableDescriptor.m_UnlockableName;
			mui.m_AchievementTriggered = SaveManager.Instance.LoadInt (TOKEN, 0, SaveManager.SaveType.SLOT) == 0 ? false : true;
			
			TOKEN = SaveTokensMask.MASK_POPUP_VIEWED + mui.m_MaskUnlockableDescriptor.m_UnlockableName;
			mui.m_PopupViewed = SaveManager.Instance.LoadInt (TOKEN, 0, SaveManager.SaveType.SLOT) == 0 ? false : true;

			//if we have unlocked (so far) this particular mask and it isn't the default mask, attempt to report its notifications and triggers of unlocked mask
			if (mui.m_MaskUnlockableDescriptor.m_MaskType != MaskUnlockableDescriptor.MaskType.BARE_FACE && UnlockableManager.RequirementsMet (mui.m_MaskUnlockableDescriptor)) {
				// The notification and popup repeat on each load until SaveMaskViewed and
				// SaveMaskPopupViewed store their flags. Only the achievement is marked here,
				// right after it fires, so it fires once.
				if (!mui.m_NotificationViewed) { //Report Profile Notification Unlock case
					MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, EventSystem.EncyclopediaNotificationEvent.NEW_NOTIFICATION, new EventSystem.EncyclopediaNotificationEvent(Encyclopedia.EncyclopediaNotificationType.MASK, mui.m_MaskUnlockableDescriptor.m_MaskType.ToString()));
				}
				if (!mui.m_PopupViewed) { //Report Unlock Popup case
					MessagingManager.Instance.QueueMessage(DefaultChannels.POPUP_CHANNEL, new EventSystem.MaskPopupEvent(mui.m_MaskUnlockableDescriptor));
				}
				if (!mui.m_AchievementTriggered) { //Trigger Achievement on case
					AchievementsManager.Instance.DispatchTrigger(Triggers.UNLOCK_MASK, mui.m_MaskUnlockableDescriptor);
					SaveMaskAchievementTriggered(mui);
				}
			}
		}

		// Runs after the unlock checks and restores the selected mask from the current slot.
		LoadCurrentMask();
	}
    #endregion Loading and Saving

    #region Available Methods

    public bool IsSelfieLocked()
    {
        // With no mask selected, not even the bare face, the selfie is locked.
        return this.CurrentMask == null;
    }

    /// <summary>
    /// The bare face never counts as in use, so it never advances the minute achievement timer.
    /// </summary>
    public void SetMaskInUse(bool maskInUse)
    {
        //If CurrentMask is equipped, and its not the default one (bare face)
        this.m_MaskInUse = maskInUse && this.m_CurrentMask != null && !this.m_CurrentMask.m_MaskUnlockableDescriptor.m_MaskType.Equals(MaskUnlockableDescriptor.MaskType.BARE_FACE);
    }

    /**
     * Sets the mask as selected (in use)
     * 
     **/
    public void SetSelectedMask(MaskUnlockableInfo mui)
    {
        // A null info selects the bare face mask instead and is not reported to analytics.
        if (mui != null) {
            this.m_CurrentMask = mui;
			
			//Analytics Report
			Messaging.AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.MASK_EQUIPPED, 
				m_CurrentMask.m_MaskUnlockableDescriptor.name);
        }
        else
        {
            //If we are settingn default mask, pass bare face to it
            this.m_CurrentMask = this.m_MaskUnlockableInfos.Find(item => item.m_MaskUnlockableDescriptor.m_MaskType.Equals(MaskUnlockableDescriptor.MaskType.BARE_FACE));
        }

        SaveCurrentMask();
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException for a descriptor that was not in
    /// m_MaskUnlockableDescriptors when Init ran.
    /// </summary>
    public void SetSelectedMask(MaskUnlockableDescriptor mud)
    {
        //Pass the unlockable info using the descriptor dictionary
        this.SetSelectedMask(this.m_MasksInfoByDescriptor[mud]);
    }

    #endregion Available Methods

    #region Persistence Handling

    /// <summary>
    /// Enum.Parse throws if the stored text is not a MaskType name. With no stored value, the NONE
    /// default is used.
    /// </summary>
    void LoadCurrentMask() {
        //Take from the save manager, which is the current mask type selected
        MaskUnlockableDescriptor.MaskType maskType = (MaskUnlockableDescriptor.MaskType) Enum.Parse(typeof(MaskUnlockableDescriptor.MaskType), SaveManager.Instance.LoadString(SaveTokensMask.MASK_SELECTED, MaskUnlockableDescriptor.MaskType.NONE.ToString(), FindingMonstersSaveManager.SaveManager.SaveType.SLOT, -1));
        // Cleared first so that a selection made in another slot does not carry over. The bare
        // face is applied only if its requirements are met.
        this.m_CurrentMask = null;

        //Always equip the default mask, in case of trouble later.
        MaskUnlockableInfo defaultUnlockable = this.m_MaskUnlockableInfos.Find(item => item.m_MaskUnlockableDescriptor.m_MaskType.Equals(MaskUnlockableDescriptor.MaskType.BARE_FACE));
        if(UnlockableManager.RequirementsMet(defaultUnlockable.m_MaskUnlockableDescriptor)) {
			this.m_CurrentMask = defaultUnlockable;
        }

        //Iterate through our masks, and grab the one loaded from save manager
        foreach(MaskUnlockableInfo mui in this.m_MaskUnlockableInfos) { 
            // A saved type overrides the bare face without checking its own requirements. If
            // several infos share a type, the last one wins.
            if (maskType == mui.m_MaskUnlockableDescriptor.m_MaskType) { //If a mask type matches
                this.m_CurrentMask = mui; 
            }
        }

        //Load additional mask info
        this.m_MaskInUseDuration = SaveManager.Instance.LoadFloat(SaveTokensMask.MASK_IN_USE_DURATION, 0);
    }

    /// <summary>
    /// Writes with the default SLOT type to the current slot, using the same keys that
    /// LoadCurrentMask and PerformReset use.
    /// </summary>
    public void SaveCurrentMask() {
        string maskTypeStr = this.m_CurrentMask.m_MaskUnlockableDescriptor.m_MaskType.ToString();
        SaveManager.Instance.SaveString(SaveTokensMask.MASK_SELECTED, maskTypeStr);
        SaveManager.Instance.SaveFloat(SaveTokensMask.MASK_IN_USE_DURATION, this.m_MaskInUseDuration);
    }

    public void SaveMaskAchievementTriggered(MaskUnlockableInfo mui) {
        string key = SaveTokensMask.MASK_ACHIEVEMENT_TRIGGER + mui.m_MaskUnlockableDescriptor.m_UnlockableName;
        SaveManager.Instance.SaveInt(key, 1);
    }

    public void SaveMaskPopupViewed(MaskUnlockableDescriptor mud) {
        string key = SaveTokensMask.MASK_POPUP_VIEWED + mud.m_UnlockableName;
        SaveManager.Instance.SaveInt(key, 1);
    }

    /// <summary>
    /// The in-memory m_NotificationViewed is left unchanged here; it is refreshed from the save on
    /// the next LoadMaskInfos.
    /// </summary>
    public void SaveMaskViewed(MasksScreenItemView item) {
        if (!item.m_MaskUnlockableInfo.m_NotificationViewed) { //Save if wasn't viewed already
            string key = Encyclopedia.EncyclopediaNotificationType.MASK.ToString() + item.m_MaskUnlockableInfo.m_MaskUnlockableDescriptor.m_UnlockableName;
            SaveManager.Instance.SaveInt(key, 1);
        }
    }
    #endregion Persistence Handling

    #region Unity Frame Functions

    void Update() {
        if (this.m_CurrentMask != null && this.m_MaskInUse) {
            // Uses scaled time, so time spent with Time.timeScale at 0 does not count.
            this.m_MaskInUseDuration += Time.deltaTime;
            // Fires once per 60 seconds of use, and any remainder past 60 is dropped, so 60.02
            // becomes 0.
            if (this.m_MaskInUseDuration >= 60) {
                AchievementsManager.Instance.DispatchTrigger(Triggers.MASK_USED_FOR_A_MINUTE);
                this.m_MaskInUseDuration = 0;
            }
        }
    }

    #endregion Unity Frame Functions


    #region Save Manager Utility Methods

    /// <summary>
    /// Called through SaveManager.ResetData. The SLOT deletes target mSelectedSlot, which
    /// PerformReset(int) sets before raising the event.
    /// </summary>
    public void PerformReset()
    {

        //Obtain save instance
        SaveManager saveManager = SaveManager.Instance;
        
        //Reset player current mask
        saveManager.DeleteKey(SaveTokensMask.MASK_SELECTED, SaveManager.SaveType.SLOT);
        saveManager.DeleteKey(SaveTokensMask.MASK_IN_USE_DURATION, SaveManager.SaveType.SLOT);

        //Last we also iterate through unlockable mask info to remove that token as well
        foreach (MaskUnlockableDescriptor mud in this.m_MaskUnlockableDescriptors) {
            //Delete notification viewed key for this unlockable
			string TOKEN = Encyclopedia.EncyclopediaNotificationType.MASK.ToString() + mud.m_UnlockableName;
			saveManager.DeleteKey(TOKEN, SaveManager.SaveType.SLOT);
			
			//Delete achievement triggered
			TOKEN = SaveTokensMask.MASK_ACHIEVEMENT_TRIGGER + mud.m_UnlockableName;
			saveManager.DeleteKey(TOKEN, SaveManager.SaveType.SLOT);
			
			//Delete popup viewed
			TOKEN = SaveTokensMask.MASK_POPUP_VIEWED + mud.m_UnlockableName;
			saveManager.DeleteKey(TOKEN, SaveManager.SaveType.SLOT);
        }
    }

    #endregion Save Manager Utility Methods

    #region Singleton

    private static MaskManager m_Instance;
	/// <summary>
	/// Set only in Awake, so it is null until this component has woken.
	/// </summary>
	public static MaskManager Instance { get { return m_Instance; } }

    #endregion Singleton
}
