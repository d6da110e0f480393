/*
 * Fills an encyclopedia popup card for one level when a SHOW_POPUP_MONSTER event arrives on the UI
 * events channel. OnShowPopupMonster stores the event's LevelInfo in m_CurrentLevelInfo, sets the
 * leaderboard button's visibility, fires the intro trigger if an Animator is present, then calls
 * SetupPopup to write the texts, photo, cog sprites, best score and portrait. The stored LevelInfo
 * is shared state: OpenLeaderboard and FastTravel both read it, so they need a popup to have been
 * shown first. FastTravel sends the map either to another area or to the level's token in the
 * current area, then records an achievement trigger, an analytics hit and a sound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Messaging;
using Messaging.EventSystem;
using Encyclopedia;
using Achievements;
using UISystem;
using UnityEngine.UI;
using UISystem.MonoBehaviors;
using UISystem.Screens;
using Audio;

public class PopupMonsterScreen : MonoBehaviour 
{
	/// <summary>
	/// Animator trigger for the entry animation; it is only set when the GameObject has an
	/// Animator.
	/// </summary>
	private static string ENTER_ANIMATOR_TRIGGER = "PlayIntro";

	// Info popup
	private LevelInfo m_CurrentLevelInfo;
	public EncyclopediaController m_Encyclopedia;

	[SerializeField]
	private Text m_MonsterLevel;
	[SerializeField]
	private Sprite m_LockedCog;
	/// <summary>
	/// Not serialized: SetupPopup picks it from the level's area. If the area matches no case, it
	/// keeps the sprite from the previous popup, or null before the first one.
	/// </summary>
	private Sprite m_UnlockedCog;
	[SerializeField]
	private Sprite m_StarGrasslands;
	[SerializeField]
	private Sprite m_StartIce;
	[SerializeField]
	private Sprite m_StartMoon;
	[SerializeField]
	private Sprite m_SlotCog;
	[SerializeField]
	private Image[] m_Cogs;
	[SerializeField]
	private Image m_DarelistCog;
	[SerializeField]
	private GameObject m_BestScoreObject;
	[SerializeField]
	private Text m_BestScore;

	[SerializeField]
	private Text m_Description;

	// Portrait
	[SerializeField]
	private Image m_MonsterImage;
	[SerializeField]
	private Sprite m_UnknownMonsterIcon;

	[SerializeField]
	private GameObject m_DareStarBackground;

	// Photo
	[SerializeField]
	private Image m_LevelPhoto;

	[SerializeField]
	private GameObject m_LeaderboardButton;

	void Awake()
	{
		// Subscribes for the object's whole lifetime. OnDestroy removes the same handler method.
		MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, EncyclopediaEvent.SHOW_POPUP_MONSTER,
			new System.Action<SimpleEvent>(OnShowPopupMonster));
	}
	
	void OnDestroy()
	{
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, EncyclopediaEvent.SHOW_POPUP_MONSTER,
			new System.Action<SimpleEvent>(OnShowPopupMonster));
	}
	
	public void OpenLeaderboard()
	{
		// Depends on m_CurrentLevelInfo from an earlier popup. The button is only active when this
		// ID is non-empty.
		FMGooglePlayServicesManager.Instance.OpenLeaderboardWindow(m_CurrentLevelInfo.LvlDescriptor.m_LeaderboardID);
	}

	public void CardClickIn()
	{
		AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.CARD_CLICK_IN);
	}

	public void CardClickOut()
	{
		AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.CARD_CLICK_OUT);
	}

	// Receive the show popup message and launch the popup
	private void OnShowPopupMonster(SimpleEvent evt)
	{
		EncyclopediaEvent convertedEvt = (EncyclopediaEvent)evt;
		m_CurrentLevelInfo = convertedEvt.m_LevelInfo;

		// Hides the button when Google Play Services is missing or the level has a null or empty
		// leaderboard ID.
		if (!PermissionHandler.Instance.GooglePlayServicesInstalled() || string.IsNullOrEmpty(m_CurrentLevelInfo.LvlDescriptor.m_LeaderboardID))
		{
			m_LeaderboardButton.SetActive(false);
		}
		else
		{
			m_LeaderboardButton.SetActive(true);
		}

		// The Animator is optional, so a popup without one skips the intro animation and is still
		// populated.
		if (gameObject.GetComponent<Animator>() != null)
		{
			gameObject.GetComponent<Animator>().SetTrigger(ENTER_ANIMATOR_TRIGGER);
		}
		
		SetupPopup();
	}

	private void SetupPopup()
	{
		string lvlDisplayName = m_CurrentLevelInfo.LvlDescriptor.m_LevelDisplayName;
		m_MonsterLevel.text = FMLocalizationManager.Instance.GetTermTranslation(lvlDisplayName);
		
		m_BestScore.text = m_CurrentLevelInfo.m_Score.ToString();

		m_Description.text = FMLocalizationManager.Instance.GetTermTranslation(m_CurrentLevelInfo.LvlDescriptor.m_LevelDescription);

		m_LevelPhoto.sprite = m_CurrentLevelInfo.LvlDescriptor.m_LevelPhoto;
		// Resizes the Image to the sprite's own pixel size, so photos of different sizes are not
		// stretched.
		m_LevelPhoto.SetNativeSize();

		// Tutorial-token levels and special levels hide the cog slots and the best score.
		// Tutorial-token levels also hide the dare star background.
		bool isGraffitiMonster = m_CurrentLevelInfo.LvlDescriptor.m_TokenNumberOnScene.Equals(TokenController.TokenNumber.TUTORIAL);
		bool isSpecialLevel = m_CurrentLevelInfo.LvlDescriptor.m_SpecialLevel;

		// The level's area chooses which star sprite marks earned cogs and a completed dare list.
		AreaDescriptor.AreaType areaType = MapManager.Instance.FindAreaByDescriptor(m_CurrentLevelInfo.LvlDescriptor);
		switch(areaType)
		{
		case AreaDescriptor.AreaType.FOREST:
			m_UnlockedCog = m_StarGrasslands;
			break;
		case AreaDescriptor.AreaType.ICE:
			m_UnlockedCog = m_StartIce;
			break;
		case AreaDescriptor.AreaType.MOON:
			m_UnlockedCog = m_StartMoon;
			break;
		default:
			break;
		}
			
		// Every slot gets the empty-slot sprite on a locked level. Otherwise slot i is earned when
		// the cog count exceeds i. For example, a count of 2 with three slots gives slots 0 and 1
		// the area star and slot 2 the locked cog.
		for (int i = 0; i < m_Cogs.Length; i++)
		{
			m_Cogs[i].enabled = !(isGraffitiMonster || isSpecialLevel);
			m_DareStarBackground.SetActive(!isGraffitiMonster);

			if (m_CurrentLevelInfo.m_LevelState.Equals(LevelInfo.LevelState.LOCKED))
			{
				m_Cogs[i].sprite = m_SlotCog;
			}
			else
			{
				if (m_CurrentLevelInfo.CheckCogsOnLevel(false) > i)
				{
					m_Cogs[i].sprite = m_UnlockedCog;
				}
				else
				{
					m_Cogs[i].sprite = m_LockedCog;
				}
			}
		}
		m_BestScoreObject.SetActive(!isGraffitiMonster && !isSpecialLevel);

		// The dare list cog is shown only for an unlocked level whose dare list is completed, and
		// it uses the same area sprite as earned cogs.
		if (m_CurrentLevelInfo.m_LevelState.Equals(LevelInfo.LevelState.LOCKED))
		{
			m_DarelistCog.gameObject.SetActive(false);
		}
		else
			if (m_CurrentLevelInfo.m_DareListManager.m_DareListCompleted)
		{
			m_DarelistCog.sprite = m_UnlockedCog;
			m_DarelistCog.gameObject.SetActive(true);
		}
		else
		{
			m_DarelistCog.gameObject.SetActive(false);
		}
		m_DarelistCog.SetNativeSize();

		// A positive count reveals the monster thumbnail; zero shows the unknown-monster icon.
		if (m_CurrentLevelInfo.CheckCogsOnLevel(true) > 0)
		{
			m_MonsterImage.sprite = m_CurrentLevelInfo.LvlDescriptor.m_MonsterThumbnail;
		}
		else
		{
			m_MonsterImage.sprite = m_UnknownMonsterIcon;
		}
		m_MonsterImage.SetNativeSize();
	}

	/// <summary>
	/// Moves the map to the current popup's level. If the level is outside the current area, the
	/// game is unpaused and the map travels to that level's area. If it is inside, the map travels
	/// to the level's token and the popup, the screen and the encyclopedia are closed. Both paths
	/// then dispatch the achievement trigger, the analytics event and the enter-level sound.
	/// </summary>
	public void FastTravel()
	{
		List<LevelDescriptor> localGrid = MapManager.Instance.GetCurrentAreaManager().m_AreaDescriptor.m_LevelsOnArea;

		if (!localGrid.Contains(m_CurrentLevelInfo.LvlDescriptor))
		{
			OverGame.GameManager.Instance.UnPause();
			MapManager.Instance.FastTravelToDescriptorArea(m_CurrentLevelInfo.LvlDescriptor);
		}
		else
		{
			MapManager.Instance.FastTravelToDescriptorToken(m_CurrentLevelInfo.LvlDescriptor);
			m_Encyclopedia.HideScreenOrPopup();
			m_Encyclopedia.HideScreen();
			UIManager.Instance.ExitEncyclopedia();
		}

		AchievementsManager.Instance.DispatchTrigger(Triggers.ENCYCLOPEDIA_QUICK_TRAVEL, null);
		Messaging.AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.ENCYCLOPEDIA_FAST_TRAVEL, string.Empty, 0);
		AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.ENTER_LEVEL);
	}
}
