/*
 * Represents one save-slot button on the slot selection screen. It fills itself from the save data
 * of its SlotNumber: cogs per area, time played and the chosen character's portrait. Otherwise it
 * switches to its new-game look. Clicks and delete requests go to the owning
 * SlotSelectionScreenView. Between Start and OnDestroy it listens for language changes to rebuild
 * the localized time-played text.
 */
using OverGame;
using UnityEngine;
using Audio;
using UnityEngine.UI;
using Messaging;
using Messaging.EventSystem;
using FindingMonstersSaveManager;
using UISystem;

public class SlotSelectionItemView : MonoBehaviour
{
	[SerializeField] private SlotSelectionScreenView m_slotSelectionScreen;
	[SerializeField] private GameObject m_continueContent;
	[SerializeField] private GameObject m_newGameContent;
	[SerializeField] private Text m_StarsGrasslandsCollected;
    [SerializeField] private Text m_StarsIcelandsCollected;
    [SerializeField] private Text m_StarsMoonCollected;
	[SerializeField] private Text m_timePlayedText;
	[SerializeField] private Image m_portrait;
	[SerializeField] private Sprite m_jute;
	[SerializeField] private Sprite m_taffeta;
	public int SlotNumber;

	private Sprite m_characterSprite;
	/// <summary>
	/// SlotClick branches on this flag. With its initial value true, clicks go to the screen's
	/// NewGame, which itself checks whether the slot already holds a save and loads it if so.
	/// </summary>
	private bool m_IsNewGame = true;

	public void Start()
	{
		Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.LOCALIZATION, FMLocalizationManager.LANGUAGE_CHANGED, LanguageChanged);
	}

	public void PopulateSlotInfo()
	{
        // Each area's count is peeked from this slot's save without selecting the slot.
        m_StarsGrasslandsCollected.text = MapManager.Instance.GetTotalCogsDone(MapManager.Instance.PeekLevelInfosOfType(SlotNumber, AreaDescriptor.AreaType.FOREST)).ToString();
        m_StarsIcelandsCollected.text = MapManager.Instance.GetTotalCogsDone(MapManager.Instance.PeekLevelInfosOfType(SlotNumber, AreaDescriptor.AreaType.ICE)).ToString();
        m_StarsMoonCollected.text = MapManager.Instance.GetTotalCogsDone(MapManager.Instance.PeekLevelInfosOfType(SlotNumber, AreaDescriptor.AreaType.MOON)).ToString();
		LoadTimePlayedString();

		m_newGameContent.SetActive(false);
		m_continueContent.SetActive(true);
        // The stored int is cast to the enum; the default case shares the Jute branch, so any
        // unknown value shows the Jute portrait.
        int character = SaveManager.Instance.LoadInt("CharacterSelected", 0, SaveManager.SaveType.SLOT, SlotNumber);
        switch((SlotSelectionScreenView.Character)character)
        {
			default:
			case SlotSelectionScreenView.Character.Jute:
				m_portrait.sprite = m_jute;
                break;
			case SlotSelectionScreenView.Character.Taffeta:
				m_portrait.sprite = m_taffeta;
				break;
        }
		// Cached so OpenPopup can pass the same portrait to the confirmation popup.
		m_characterSprite = m_portrait.sprite;
    }

    public void LanguageChanged(SimpleEvent evt = null)
    {
		LoadTimePlayedString();
    }

	public void LoadTimePlayedString()
	{
		var time = SaveManager.Instance.PeekTimePlayed(SlotNumber);
		// Hours are the whole TotalHours, truncated, and minutes the Minutes component; 1 day, 2 h
		// and 5 min reads as 26 hours and 5 minutes.
		m_timePlayedText.text = FMLocalizationManager.Instance.GetTermTranslation("Slot_selection_Time_played") + ": " + ((int)(time.TotalHours)).ToString() + FMLocalizationManager.Instance.GetTermTranslation("Slot_selection_Time_played_hours") + time.Minutes.ToString() + FMLocalizationManager.Instance.GetTermTranslation("Slot_selection_Time_played_minutes");
	}

	public void ClearSlot()
	{
		m_newGameContent.SetActive(true);
		m_continueContent.SetActive(false);
	}

	public void OpenPopup()
	{
		// The popup copies the texts currently shown, so the slot must be populated first for the
		// values to match its save.
		m_slotSelectionScreen.OpenConfirmationPopup(SlotNumber, m_characterSprite, m_StarsGrasslandsCollected.text, m_StarsIcelandsCollected.text, m_StarsMoonCollected.text, m_timePlayedText.text);
	}

    public void SlotClick()
    {
        if(m_IsNewGame)
        {
            m_slotSelectionScreen.NewGame(SlotNumber);

        }
        else
        {
            m_slotSelectionScreen.LoadGame(SlotNumber);
        }
		m_slotSelectionScreen.gameObject.SetActive(false);
		AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.MAIN_CLICK);
    }

	public void OnDestroy()
	{
		Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.LOCALIZATION, FMLocalizationManager.LANGUAGE_CHANGED, LanguageChanged);
	}

}
