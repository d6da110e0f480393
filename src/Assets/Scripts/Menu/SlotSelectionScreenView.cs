/*
 * Controls the save-slot selection screen. On enable it populates or clears each slot view,
 * depending on whether the save manager reports that index as used. It registers a back-button
 * handler and removes it on disable. Slot views call back into it to start a new game, load a game
 * or open a delete confirmation popup. The chosen slot is kept in m_selectedSlot until
 * ConfirmDeletion resets that save. While settings opened from here are showing, the back button
 * is ignored and DisableScreen does not return to the title screen.
 */
using UnityEngine;
using UISystem;
using Audio;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using OverGame;
using FindingMonstersSaveManager;
using Messaging;
using Messaging.EventSystem;


public class SlotSelectionScreenView : MonoBehaviour
{
	[SerializeField] private StartScreenView m_startScreenView;
	[SerializeField] private GameObject m_confirmationPopup;
	[SerializeField] private Text m_popupStarGrasslandsAmount;
	[SerializeField] private Text m_popupStarIcelandsAmount;
    [SerializeField] private Text m_popupStarMoonAmount;
	[SerializeField] private Text m_popupTimeText;
	[SerializeField] private Image m_popupCharacter;
	[SerializeField] private Animator m_screenAnimator;

	private int m_selectedSlot;

	/// <summary>
	/// Set when settings are opened from this screen; cleared by the callback handed to
	/// SettingsButtonHandler and on every enable.
	/// </summary>
	private bool m_SettingsClick = false;

	[SerializeField] private List<SlotSelectionItemView> m_slots;
    public enum Character
    {
		Jute,
		Taffeta
	}

    void Awake()
    {       
    }

	public void DisableScreen()
	{
		if(!m_SettingsClick)
			m_startScreenView.TitleScreenShow();

        MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.ON_BACK_BUTTON_PRESSED, OnBackPressed);

        gameObject.SetActive(false);
	}

	public void TransitionRightToLeft()
	{
		AudioManager.Instance.TransitionRightToLeft();
	}

	public void TransitionLeftToRight()
	{
		AudioManager.Instance.TransitionLeftToRight();
	}

	public void UnfoldSlotButtonSound()
	{
		AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.UNFOLD_NEW_GAME_BUTTONS);
	}

	public void OnEnable()
	{
        // The list index doubles as the save slot number, so m_slots must be ordered like the save
        // slots.
        for (int i = 0; i < m_slots.Count; ++i)
        {
            if (SaveManager.Instance.IsSlotUsed(i))
            {
                PopulateSlot(i);
            }    
            else
            {
                ClearSlot(i);
            }      
        }
		m_startScreenView.m_IsOnSlotScreen = true;
        MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.ON_BACK_BUTTON_PRESSED, OnBackPressed);
		m_SettingsClick = false;
	}

	public void OnDisable()
	{
		m_startScreenView.m_IsOnSlotScreen = false;
        MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.ON_BACK_BUTTON_PRESSED, OnBackPressed);
	}

	public void SettingsClick()
	{
		m_SettingsClick = true;
		m_startScreenView.SettingsButtonHandler(CloseSettings);
	}
	private void CloseSettings()
	{
		m_SettingsClick = false;
	}

    private void PopulateSlot(int p_slot)
    {
        m_slots[p_slot].PopulateSlotInfo();
    }

    public void ClearSlot(int p_slot)
    {
		m_slots[p_slot].ClearSlot();
    }

	public void OpenConfirmationPopup(int p_slot, Sprite p_character, string p_grasslandsStars, string p_icelandsStars, string p_moonStars, string p_timePlayed)
	{
		// Remembered so ConfirmDeletion resets this slot rather than whichever slot was clicked
		// last.
		m_selectedSlot = p_slot;
		m_popupStarGrasslandsAmount.text = p_grasslandsStars;
		m_popupStarIcelandsAmount.text = p_icelandsStars;
		m_popupStarMoonAmount.text = p_moonStars;
		m_popupTimeText.text = p_timePlayed;
		m_popupCharacter.sprite = p_character;
		m_confirmationPopup.SetActive(true);
	}

	public void DeleteSlot(int p_slot)
	{
		m_selectedSlot = p_slot;
		// The slot view answers by calling OpenConfirmationPopup with its own displayed texts and
		// portrait.
		m_slots[p_slot].OpenPopup();
		MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, AudioEvent.RED_BUTTON_CLICKED);
	}

	public void ConfirmDeletion()
	{
		// The save is reset before the view is cleared; ClosePopup also plays the red-button
		// sound.
		SaveManager.Instance.PerformReset(m_selectedSlot);
		ClearSlot(m_selectedSlot);
		ClosePopup();
		Messaging.AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.SAVE_DELETE);
	}

    public void ClosePopup()
    {
		MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, AudioEvent.RED_BUTTON_CLICKED);
		m_confirmationPopup.SetActive(false);
    }

	public void NewGame(int p_slot)
	{
		// Read before SelectSlot. An empty slot goes to character select; a used one shows the
		// loading screen and loads after a delay.
		bool isNew = !SaveManager.Instance.IsSlotUsed(p_slot);
		m_selectedSlot = p_slot;
		SaveManager.Instance.SelectSlot(p_slot);
		SaveManager.Instance.StartCountingPlaytime();
		if(isNew)
		{
			UIManager.Instance.ShowCharSelect();
		}
		else
		{
			AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.SAVE_LOAD);
			MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UIEvent.SHOW_LOADING_SCREEN);
			// The coroutine runs on the GameManager because SlotClick deactivates this screen
			// right after, which would stop coroutines started on it.
			OverGame.GameManager.Instance.StartCoroutine(LoadSavedGame());
		}
	}

	private IEnumerator LoadSavedGame()
	{
		yield return new WaitForSeconds(0.5f);
		// While the tutorial level is still NOT_ANIMATED, it becomes the current level with no
		// active token and its cutscene plays; otherwise the saved map loads.
		if(MapManager.Instance.GetTutorialLevel().m_LevelState.Equals(LevelInfo.LevelState.NOT_ANIMATED))
		{
			MapManager.Instance.m_CurrentActiveToken = null;
			MapManager.Instance.m_CurrentLevelPlayed = MapManager.Instance.GetTutorialLevel();
			MapManager.Instance.LoadCutscene();
		}
		else
		{
			MapManager.Instance.LoadCurrentMap();
		}
	}

	public void LoadGame(int p_slot)
	{
		m_selectedSlot = p_slot;
		MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UIEvent.SHOW_LOADING_SCREEN);
		SaveManager.Instance.SelectSlot(p_slot);
		SaveManager.Instance.StartCountingPlaytime();
		// Unlike the used-slot path in NewGame, this initializes the map manager and loads the map
		// right away, with no delay.
		MapManager.Instance.InitMapManager();
		MapManager.Instance.LoadCurrentMap();
		AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.SAVE_LOAD);
	}
    private void OnBackPressed(SimpleEvent evt)
    {
		// With settings open the press is ignored here. Otherwise an open popup is closed first,
		// and only with no popup does the press go back to the title screen.
		if(!m_SettingsClick)
		{
			if(!m_confirmationPopup.activeInHierarchy)
			{
				m_startScreenView.SlotScreenBackButtonHandler();
			}
			else
			{
				ClosePopup();
			}
		}
    }
}
