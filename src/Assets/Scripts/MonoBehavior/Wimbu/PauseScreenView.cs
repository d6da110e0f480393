/*
 * Drives the pause screen: score thresholds with a three-segment progress bar and stars, the dare
 * list, the last-unlocked-level text, the give-up button, exit-notification animations, and sound
 * and music toggles that are saved as global ints. Awake caches the Animator and subscribes
 * LanguageChanged so the last-level text is translated again when the language changes; OnDestroy
 * unsubscribes. The explorer and camera-mode screens must be injected through their setters before
 * the matching exit-animation callbacks run, because those callbacks call ResumeClick on them.
 * m_NotificationShown gates ResumeGame, so the outro plays only while no exit notification is
 * showing.
 */
using Messaging;
using Messaging.EventSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PauseScreenView : MonoBehaviour
{
	/// <summary>
	/// Fill positions on the progress bar where each star threshold is reached: 22%, 53% and full.
	/// </summary>
	private const float STAR_01_PERCENT = 0.22f;
	private const float STAR_02_PERCENT = 0.53f;
	private const float STAR_03_PERCENT = 1f;

	public enum StarType
	{
		Grasslands = 0,
		IceMountain = 1,
		Moon = 2,
	}

	[Serializable]
	public class Star
	{
		public PauseScreenView.StarType Type;

		public Sprite StarSprite;
	}

	[Serializable]
	public class DareListItem
	{
		public GameObject CheckMarkImage;

		public Text DescriptionText;
	}


	[SerializeField]
	private Text m_Score01Text;
	[SerializeField]
	private Text m_Score02Text;
	[SerializeField]
	private Text m_Score03Text;

	[SerializeField]
	private GameObject m_NoScore;

	[SerializeField]
	private Image m_ProgressFill;

	[SerializeField]
	private Image m_Star01Image;

	[SerializeField]
	private Image m_Star02Image;

	[SerializeField]
	private Image m_Star03Image;

	[SerializeField]
	private Star[] Stars;

	[SerializeField]
	private GameObject[] m_DareListItens;

	[SerializeField]
	private DareListItem[] m_DareList;

	[SerializeField]
	private Color m_CheckedColor;

	[SerializeField]
	private Color m_UncheckedColor;

	[SerializeField]
	private Button m_GiveUpButton;

	private UISystem.Screens.ExplorerScreen m_ExplorerScreen;

	private UISystem.Screens.CameraModeScreen m_CameraModeScreen;

	private Animator m_Animator;

	public bool m_NotificationShown;

	[SerializeField]
	private Text m_LastLevelPlayedText;

	[SerializeField]
	private CustomToggle m_SoundToggle;

	[SerializeField]
	private CustomToggle m_MusicToggle;

	private void Awake()
	{
		this.m_Animator = base.GetComponent<Animator>();
		MessagingManager.Instance.RegisterEvent(DefaultChannels.LOCALIZATION, FMLocalizationManager.LANGUAGE_CHANGED, new Action<SimpleEvent>(this.LanguageChanged));
	}

	public void ShowNoScore()
	{
		this.m_NoScore.SetActive(true);
	}

	public void PopulateScore(int p_star01Score, int p_star02Score, int p_star03Score, int p_currentScore, PauseScreenView.StarType p_starType)
	{
		this.m_Score01Text.text = p_star01Score.ToString();
		this.m_Score02Text.text = p_star02Score.ToString();
		this.m_Score03Text.text = p_star03Score.ToString();
		// Each Star whose Type matches sets one sprite on all three star images. If several match,
		// the last one wins; if none match, the sprites are left unchanged.
		Star[] stars = this.Stars;
		for (int i = 0; i < stars.Length; i++)
		{
			PauseScreenView.Star star = stars[i];
			if (star.Type == p_starType)
			{
				this.m_Star01Image.sprite = (this.m_Star03Image.sprite = (this.m_Star02Image.sprite = star.StarSprite));
			}
		}
		// Each segment maps scores between two thresholds onto the bar range between two stars.
		// For example, with thresholds 100/200/400 and score 150: (0.53-0.22)*50/100 = 0.155, so
		// the fill is 0.375 and star 1 shows. A float constant leads each product, so the division
		// is not integer division. Star images are only ever activated here, so they depend on
		// starting inactive.
		if (p_currentScore == 0)
		{
			this.m_ProgressFill.fillAmount = 0f;
		}
		else if (p_currentScore < p_star01Score)
		{
			this.m_ProgressFill.fillAmount = PauseScreenView.STAR_01_PERCENT * p_currentScore / p_star01Score;
		}
		else if (p_currentScore < p_star02Score)
		{
			float fill = (PauseScreenView.STAR_02_PERCENT - PauseScreenView.STAR_01_PERCENT) * (p_currentScore - p_star01Score) / (p_star02Score - p_star01Score);
			this.m_ProgressFill.fillAmount = PauseScreenView.STAR_01_PERCENT + fill;
			this.m_Star01Image.gameObject.SetActive(true);
			print("PORCENT= " + fill);
		}
		else if (p_currentScore < p_star03Score)
		{
			float fill = (PauseScreenView.STAR_03_PERCENT - PauseScreenView.STAR_02_PERCENT) * (p_currentScore - p_star02Score) / (p_star03Score - p_star02Score);
			this.m_ProgressFill.fillAmount = PauseScreenView.STAR_02_PERCENT + fill;
			this.m_Star01Image.gameObject.SetActive(true);
			this.m_Star02Image.gameObject.SetActive(true);
		}
		else if (p_currentScore >= p_star03Score)
		{
			this.m_ProgressFill.fillAmount = 1f;
			this.m_Star01Image.gameObject.SetActive(true);
			this.m_Star02Image.gameObject.SetActive(true);
			this.m_Star03Image.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Rebuilds the text as the translated map name, a space, then the translated level name, using
	/// MapManager's last unlocked area and level.
	/// </summary>
	public void LanguageChanged(SimpleEvent evt)
	{
		AreaDescriptor lastUnlockedLevelArea = MapManager.Instance.GetLastUnlockedLevelArea();
		LevelInfo lastUnlockedLevel = MapManager.Instance.GetLastUnlockedLevel();
		this.m_LastLevelPlayedText.text = FMLocalizationManager.Instance.GetTermTranslation(lastUnlockedLevelArea.m_MapName) + " " + FMLocalizationManager.Instance.GetTermTranslation(lastUnlockedLevel.LvlDescriptor.m_LevelDisplayName);
	}

	/// <summary>
	/// Hides every dare list row. PopulateDareList does not reactivate them.
	/// </summary>
	public void TurnOffDareList()
	{
		GameObject[] dareListItens = this.m_DareListItens;
		for (int i = 0; i < dareListItens.Length; i++)
		{
			GameObject dareListItem = dareListItens[i];
			dareListItem.SetActive(false);
		}
	}

	public void UpdateLastLevelUnlockedText(AreaDescriptor area, LevelInfo level)
	{
		if (null != this.m_LastLevelPlayedText)
		{
			this.m_LastLevelPlayedText.text = FMLocalizationManager.Instance.GetTermTranslation(area.m_MapName) + " " + FMLocalizationManager.Instance.GetTermTranslation(level.LvlDescriptor.m_LevelDisplayName);
		}
	}

	/// <summary>
	/// Expects at least three m_DareList entries. Each row gets its translated description,
	/// checkmark visibility, and the checked or unchecked colour.
	/// </summary>
	public void PopulateDareList(bool p_check_01 = false, string p_description_01 = "", bool p_check_02 = false, string p_description_02 = "", bool p_check_03 = false, string p_description_03 = "")
	{
		this.m_DareList[0].DescriptionText.text = FMLocalizationManager.Instance.GetTermTranslation(p_description_01);
		this.m_DareList[1].DescriptionText.text = FMLocalizationManager.Instance.GetTermTranslation(p_description_02);
		this.m_DareList[2].DescriptionText.text = FMLocalizationManager.Instance.GetTermTranslation(p_description_03);
		this.m_DareList[0].CheckMarkImage.SetActive(p_check_01);
		this.m_DareList[1].CheckMarkImage.SetActive(p_check_02);
		this.m_DareList[2].CheckMarkImage.SetActive(p_check_03);
		if (p_check_01)
		{
			this.m_DareList[0].DescriptionText.color = this.m_CheckedColor;
		}
		else
		{
			this.m_DareList[0].DescriptionText.color = this.m_UncheckedColor;
		}
		if (p_check_02)
		{
			this.m_DareList[1].DescriptionText.color = this.m_CheckedColor;
		}
		else
		{
			this.m_DareList[1].DescriptionText.color = this.m_UncheckedColor;
		}
		if (p_check_03)
		{
			this.m_DareList[2].DescriptionText.color = this.m_CheckedColor;
		}
		else
		{
			this.m_DareList[2].DescriptionText.color = this.m_UncheckedColor;
		}
	}

	public void InitSoundButtons()
	{
		InitSoundButton(Audio.AudioManager.Instance.SfxIsOn);
		InitMusicButton(Audio.AudioManager.Instance.MusicIsOn);
	}

	public void SetExplorerScreen(UISystem.Screens.ExplorerScreen explorerScreen)
	{
		this.m_ExplorerScreen = explorerScreen;
	}

	public void SetCameraModeScreen(UISystem.Screens.CameraModeScreen cameraModeScreen)
	{
		this.m_CameraModeScreen = cameraModeScreen;
	}

	public void OnExitAnimationEnd()
	{
		this.m_ExplorerScreen.ResumeClick();
	}

	public void OnInGameExitAnimationEnd()
	{
		Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.PAUSE_OUT_ANIMATION_RESUME_BUTTON);
		this.m_CameraModeScreen.ResumeClick();
	}

	/// <summary>
	/// ICE and MOON map to their own star types; FOREST and any other area fall back to Grasslands.
	/// </summary>
	public PauseScreenView.StarType GetStarTypeByAreaType(AreaDescriptor.AreaType type)
	{
		PauseScreenView.StarType result = PauseScreenView.StarType.Grasslands;
		switch (type)
		{
		case AreaDescriptor.AreaType.ICE:
			result = PauseScreenView.StarType.IceMountain;
			break;
		case AreaDescriptor.AreaType.MOON:
			result = PauseScreenView.StarType.Moon;
			break;
		}
		return result;
	}

	/// <summary>
	/// Reuses the three score texts to show star totals per area instead of thresholds.
	/// </summary>
	public void PopulateOverworldPause(int p_starsGrasslands, int p_starsIceMountain, int p_starsMoon)
	{
		this.m_Score01Text.text = p_starsGrasslands.ToString();
		this.m_Score02Text.text = p_starsIceMountain.ToString();
		this.m_Score03Text.text = p_starsMoon.ToString();
	}

	public void DisableGiveUpButton()
	{
		this.m_GiveUpButton.interactable = false;
		// Plays the button animator state directly so its look matches the interactable flag. The
		// state names must exist on the button's animator.
		this.m_GiveUpButton.animator.Play("Disabled");
	}

	public void EnableGiveUpButton()
	{
		this.m_GiveUpButton.interactable = true;
		this.m_GiveUpButton.animator.Play("Normal");
	}

	public void PlayAnimationOutro()
	{
		this.m_Animator.SetTrigger("PlayOutro");
	}

	/// <summary>
	/// Raises the flag that blocks ResumeGame. CancelExitNotification acts only while this flag is
	/// set, so a second cancel sends no extra hide trigger or sound.
	/// </summary>
	public void ShowExitNotification()
	{
		this.m_NotificationShown = true;
		this.m_Animator.SetTrigger("ShowNotification");
		MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, Messaging.EventSystem.AudioEvent.RED_BUTTON_CLICKED, null);
	}

	public void CancelExitNotification()
	{
		if (this.m_NotificationShown)
		{
			this.m_NotificationShown = false;
			this.m_Animator.SetTrigger("HideNotification");
			MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, Messaging.EventSystem.AudioEvent.RED_BUTTON_CLICKED, null);
		}
	}

	public void ResumeGame()
	{
		if (!this.m_NotificationShown)
		{
			this.PlayAnimationOutro();
		}
	}

	public void PauseInSound()
	{
		Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.PAUSE_IN_ANIMATION);
	}

	public void PauseOutSound()
	{
		MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, Messaging.EventSystem.AudioEvent.RED_BUTTON_CLICKED, null);
		Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.PAUSE_OUT_ANIMATION_RESUME_BUTTON);
	}

	/// <summary>
	/// The toggle and the SFX state change first, so the click sound plays only when sound ends up
	/// on, and turning it off is silent. The saved value comes from the toggle's state: 1 for on, 0
	/// for off.
	/// </summary>
	public void SoundToggled(bool isOn)
	{
		this.SetSoundButton(isOn);
		if (Audio.AudioManager.Instance.SfxIsOn)
		{
			this.SettingSmallButtonSound();
		}
		FindingMonstersSaveManager.SaveManager.Instance.SaveInt("SoundSetting", this.m_SoundToggle.isOn ? 1 : 0, FindingMonstersSaveManager.SaveManager.SaveType.GLOBAL, -1);
	}

	public void SetSoundButton(bool isOn)
	{
		this.m_SoundToggle.SetIsOn(isOn, true);
		Audio.AudioManager.Instance.SfxToggle(isOn);
	}

	public void MusicToggled(bool isOn)
	{
		// The click plays before music changes and regardless of the music state, because it
		// depends on SFX.
		this.SettingSmallButtonSound();
		this.SetMusicButton(isOn);
		FindingMonstersSaveManager.SaveManager.Instance.SaveInt("MusicSetting", this.m_MusicToggle.isOn ? 1 : 0, FindingMonstersSaveManager.SaveManager.SaveType.GLOBAL, -1);
	}

	public void SetMusicButton(bool isOn)
	{
		this.m_MusicToggle.SetIsOn(isOn, false);
		Audio.AudioManager.Instance.MusicToggle(isOn);
	}

	/// <summary>
	/// Used by InitSoundButtons to set the toggles from the AudioManager's current state, through
	/// Init instead of SetIsOn.
	/// </summary>
	private void InitSoundButton(bool isOn)
	{
		this.m_SoundToggle.Init(isOn);
		Audio.AudioManager.Instance.SfxToggle(isOn);
	}

	private void InitMusicButton(bool isOn)
	{
		this.m_MusicToggle.Init(isOn);
		Audio.AudioManager.Instance.MusicToggle(isOn);
	}

	private void SettingSmallButtonSound()
	{
		Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.SETTINGS_MINI_BUTTONS);
	}

	private void OnDestroy()
	{
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.LOCALIZATION, FMLocalizationManager.LANGUAGE_CHANGED, new Action<SimpleEvent>(this.LanguageChanged));
	}
}
