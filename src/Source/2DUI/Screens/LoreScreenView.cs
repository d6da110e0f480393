/*
 * Shows one encyclopedia lore entry in two steps. ChangeContent stores the entry and fires the
 * animator's change trigger, and Populate later writes the stored data to the page. A locked entry
 * shows its title and a fixed locked description with no image. An unlocked entry shows its
 * translated title, description and optional signature, plus an image chosen by lore type. Mask,
 * cast and world or level types each turn on their own image object and turn off the others; any
 * other type only fires a ShowDefault trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using Encyclopedia;

public class LoreScreenView : EncyclopediaScreenBase
{
	[SerializeField]
	private GameObject m_LoreContent;
	[SerializeField]
	private Image m_defaultImage;
	[SerializeField]
	private Image m_characterImage;
	[SerializeField]
	private Image m_LevelImage;
	[SerializeField]
	private Image m_maskImage;
	[SerializeField]
	private Text m_titleText;
	[SerializeField]
	private Text m_descriptionText;
	[SerializeField]
	private Text m_signatureText;

	private GameProgress.LoreType m_type;
	private Sprite m_imageSprite;
	private string m_title;
	private string m_description;
	private string m_signature;
	private bool m_isUnlocked;

	public void ChangeContent(GameProgress.LoreType p_contentType, bool p_isUnlocked, string p_title, string p_description, string p_signature, Sprite p_image = null)
	{
		m_title = p_title;
		m_description = p_description;
		m_imageSprite = p_image;
		m_isUnlocked = p_isUnlocked;
		m_type = p_contentType;
		m_signature = p_signature;
		// Texts and images are not changed here; they change only when Populate runs.
		ScreenAnimator.SetTrigger("ChangeContent");
	}

	public void Populate()
	{
		if(!m_isUnlocked)
		{
			ShowLocked();

		}else
		{
			m_titleText.text = GetTranslation(m_title).ToUpper();
			m_descriptionText.text = GetTranslation(m_description);

			// An empty signature hides the signature text instead of showing the translation of an
			// empty key.
			if (!m_signature.Equals(string.Empty))
			{
				m_signatureText.text = GetTranslation(m_signature);
				m_signatureText.enabled = true;
			}
			else
			{
				m_signatureText.enabled = false;
			}
			switch(m_type)
			{
				// World and level entries share the level image slot.
				case GameProgress.LoreType.WORLD:
				case GameProgress.LoreType.LEVEL:
					ShowLevelImage();
					break;
				case GameProgress.LoreType.MASK:
					ShowMaskImage();
					break;
				case GameProgress.LoreType.CAST:
					ShowCharacterImage();
					break;
				default:
					ShowDefaultImage();
					break;
			}
		}
	}

	/// <summary>
	/// Only fires the ShowDefault trigger; every image object keeps whatever active state it
	/// already had.
	/// </summary>
	public void ShowDefaultImage()
	{
		ScreenAnimator.SetTrigger("ShowDefault");
	}

	public void ShowLocked()
	{
		m_defaultImage.gameObject.SetActive(false);
		m_characterImage.gameObject.SetActive(false);
		m_maskImage.gameObject.SetActive(false);
		m_LevelImage.gameObject.SetActive(false);
		m_LoreContent.SetActive(true);
		m_signatureText.enabled = false;

		m_titleText.text = GetTranslation(m_title).ToUpper();
		m_descriptionText.text = GetTranslation("Encyclopedia_lore_locked_content");
	}
	
	private void ShowMaskImage()
	{
		m_maskImage.sprite = m_imageSprite;
		m_defaultImage.gameObject.SetActive(false);
		m_characterImage.gameObject.SetActive(false);
		m_maskImage.gameObject.SetActive(true);
		m_LevelImage.gameObject.SetActive(false);
		m_LoreContent.SetActive(true);
	}

	private void ShowCharacterImage()
	{
		m_characterImage.sprite = m_imageSprite;
		m_defaultImage.gameObject.SetActive(false);
		m_characterImage.gameObject.SetActive(true);
		m_maskImage.gameObject.SetActive(false);
		m_LevelImage.gameObject.SetActive(false);
		m_LoreContent.SetActive(true);
	}

	private void ShowLevelImage()
	{
		m_LevelImage.sprite = m_imageSprite;
		m_defaultImage.gameObject.SetActive(false);
		m_characterImage.gameObject.SetActive(false);
		m_maskImage.gameObject.SetActive(false);

		// A world or level entry with no sprite shows no image rather than an empty image.
		if(m_imageSprite != null)
		{
			m_LevelImage.gameObject.SetActive(true);
		}else
		{
			m_LevelImage.gameObject.SetActive(false);
		}
		
		m_LoreContent.SetActive(true);
	}

	public void PlayLoreIntroSound()
	{
		Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.LORE_INTRO);
		Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.RIGHT_PAGE_DRAWING);
	}

	private string GetTranslation(string p_key)
	{
		return I2.Loc.LocalizationManager.GetTermTranslation(p_key);
	}
}
