/*
 * One mask slot in the encyclopedia grid. Setup binds the mask info and writes the cog
 * requirement. A locked mask then shows the locked sprite, a requirement background and an area
 * star; an unlocked mask shows its thumbnail. Either way, the image is resized to its sprite.
 * Select, Deselect and the notification methods only toggle their marker objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class MasksScreenItemView : MonoBehaviour
{
	[SerializeField]
	private Text m_maskRequirementText;
	[SerializeField]
	private Image m_Mask;
	[SerializeField]
	private Image m_RequirementBg;
	[SerializeField]
	private Sprite m_MaskLocked;
	[SerializeField]
	private GameObject m_MaskSelected;
	[SerializeField]
	private GameObject m_NotificationAlert;

	private Image m_RequirementStar;
	private Sprite[] m_StarSprites;

	public MaskUnlockableInfo m_MaskUnlockableInfo;

	public void Setup(MaskUnlockableInfo mui, Sprite[] starSprites)
	{
		m_RequirementStar = Util.FindInChildren(transform, "Star").GetComponent<Image>();
		m_StarSprites = starSprites;

		m_MaskUnlockableInfo = mui;

		// Requirement text rules. If there are required levels and no play cost, it shows the sum
		// of their cogs (levels needing 3 and 5 give 8). Otherwise it shows a positive play cost,
		// and with neither the text is left unchanged.
		if (mui.m_MaskUnlockableDescriptor.m_RequiredLevelsToUnlock.Count > 0 &&
		    mui.m_MaskUnlockableDescriptor.m_CogsCountToPlay == 0)
		{
			int totalCogs = 0;
		
			foreach (var info in mui.m_MaskUnlockableDescriptor.m_RequiredLevelsToUnlock)
			{
				totalCogs += info.m_CogsNecessary;
			}
		
			m_maskRequirementText.text = totalCogs.ToString();
		}
		else if (mui.m_MaskUnlockableDescriptor.m_CogsCountToPlay > 0)
		{
			m_maskRequirementText.text = mui.m_MaskUnlockableDescriptor.m_CogsCountToPlay.ToString();
		}
		
		var locked = !UnlockableManager.RequirementsMet(m_MaskUnlockableInfo.m_MaskUnlockableDescriptor);
		m_RequirementBg.gameObject.SetActive(locked);

		if (locked)
		{
			m_Mask.sprite = m_MaskLocked;
			SetRequirementStarByArea();
		}
		else
		{
			m_Mask.sprite = m_MaskUnlockableInfo.m_MaskUnlockableDescriptor.m_MaskThumb;
		}
		
		m_Mask.SetNativeSize();
	}
	
	private void SetRequirementStarByArea()
	{
		int index = 0;
		// A mask tied to exactly one area uses that area's enum value as the star index; zero or
		// several areas use star 0.
		if (m_MaskUnlockableInfo.m_MaskUnlockableDescriptor.m_AreasType.Count == 1)
		{
			index = (int)m_MaskUnlockableInfo.m_MaskUnlockableDescriptor.m_AreasType[0];
		}
		
		m_RequirementStar.sprite = m_StarSprites[index];
	}

	public void Select()
	{
		m_MaskSelected.SetActive(true);
	}

	public void Deselect()
	{
		m_MaskSelected.SetActive(false);
	}

	public void ShowNotificationAlert()
	{
		m_NotificationAlert.SetActive(true);
	}

	public void HideNotificationAlert()
	{
		m_NotificationAlert.SetActive(false);
	}
}
