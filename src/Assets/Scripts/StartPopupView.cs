/*
 * Fills and closes the objectives popup shown before a level. When the camera screen's init event
 * arrives, InitScreen handles tutorial levels differently: it hides the popup and dispatches
 * COUNTDOWN_ENDED. For any other level it calls PopulatePopup and plays a sound. PopulatePopup
 * reads the current level from MapManager and shows either a dare checklist for special levels or
 * three star-score thresholds with area-themed star sprites. ClosePopup relies on the level fields
 * that PopulatePopup cached, then opens either the help popup or the countdown popup.
 */
using Achievements;
using UnityEngine;
using UnityEngine.UI;
using Audio;

public class StartPopupView : MonoBehaviour {

    /// <summary>
    /// Pairs the check mark and the text for one row of the dare list; both are wired up in the
    /// inspector.
    /// </summary>
    [System.Serializable] public class DareListItem
    {
        public GameObject CheckMarkImage;
        public Text DescriptionText;
    }

    [SerializeField] private GameObject m_CountDownPopup;
    [SerializeField] private HelpPopupView m_HelpPopupView;
    [SerializeField] private Animator m_animator;

    [SerializeField] private Text m_gameModeName;
    [SerializeField] private Text m_gameModeDescription;
    [SerializeField] private Text m_oneStarScore;
    [SerializeField] private Text m_twoStarScore;
    [SerializeField] private Text m_threeStarScore;
    [SerializeField] private Image[] m_Stars;
    [SerializeField] private Sprite m_StarGrasslands;
    [SerializeField] private Sprite m_StarIceMountain;
    [SerializeField] private Sprite m_StarMoon;
    [SerializeField] private GameObject m_Score;
    [SerializeField] private GameObject m_DareList;
    [SerializeField] private DareListItem[] m_DareListItems;
    [SerializeField] private Color m_CheckedColor;
    [SerializeField] private Color m_UncheckedColor;

    /// <summary>
    /// Cached by PopulatePopup and read by ClosePopup. ClosePopup therefore must not run before a
    /// populate that found a current area manager.
    /// </summary>
    private LevelInfo m_CurrentLevelInfo;
    private LevelDescriptor m_CurrentLevel;

    /// <summary>
    /// Indices past the configured rows are ignored. A level with five dare controllers but three
    /// rows shows only the first three dares. The description is a localization term key translated
    /// here, and the text colour follows the check state.
    /// </summary>
    public void PopulateDareListItem(int index, bool p_check = false, string p_description = "")
    {
        if (index < m_DareListItems.Length)
        {
            m_DareListItems[index].DescriptionText.text = FMLocalizationManager.Instance.GetTermTranslation(p_description);
            m_DareListItems[index].CheckMarkImage.SetActive(p_check);
            Color result = p_check ? m_CheckedColor : m_UncheckedColor;
            m_DareListItems[index].DescriptionText.color = result;
        }
    }

    public void PopulatePopup()
    {
        //message itself
        if(MapManager.Instance.GetCurrentAreaManager() != null)
        {
            m_CurrentLevelInfo = MapManager.Instance.m_CurrentLevelPlayed;
            m_CurrentLevel = m_CurrentLevelInfo.LvlDescriptor;

            m_gameModeName.text = FMLocalizationManager.Instance.GetTermTranslation(m_CurrentLevel.m_MonsterTitle);
            m_gameModeDescription.text = FMLocalizationManager.Instance.GetTermTranslation(m_CurrentLevel.m_LevelDescription);

            // Special levels swap the score panel for the dare list. Each controller's completion
            // flag and title term fill the row at the same index.
            if(m_CurrentLevel.m_SpecialLevel)
            {
                int count = m_CurrentLevelInfo.m_DareListManager.m_DareListControllers.Count;
                for(int i = 0; i < count; ++i)
                {
                    DareListController dareListController = m_CurrentLevelInfo.m_DareListManager.m_DareListControllers[i];
                    PopulateDareListItem(i, dareListController.m_Complete, dareListController.m_Descriptor.m_Title);
                }
                m_Score.SetActive(false);
                m_DareList.SetActive(true);
            }
            else
            {
                
                ChangeStars();

                // Requires at least three entries in m_CogMinimumScores, with indices 0, 1 and 2
                // mapping to the one-, two- and three-star labels.
                m_oneStarScore.text = m_CurrentLevel.m_CogMinimumScores[0].ToString();
                m_twoStarScore.text = m_CurrentLevel.m_CogMinimumScores[1].ToString();
                m_threeStarScore.text = m_CurrentLevel.m_CogMinimumScores[2].ToString();
            }
        }
    }
    void OnEnable()
    {
  // Registered on each enable. DisablePopup and OnDestroy unregister this same handler.
  Messaging.MessagingManager.Instance.RegisterSingleEvent
        (
            Messaging.DefaultChannels.CAMERA_GAME,
            Messaging.EventSystem.CameraEvent.INIT_CAMERA_SCREEN,
            InitScreen
        );

    }

    private void InitScreen(Messaging.EventSystem.SimpleEvent evt)
    {
        // In a tutorial level the popup is skipped and COUNTDOWN_ENDED is sent at once, so
        // listeners proceed as if the countdown had already run.
        if (MapManager.Instance.IsInTutorialLvl() == true)
		{
			 gameObject.SetActive(false);
			
			Messaging.MessagingManager.Instance.DispatchEvent
			(
			    Messaging.DefaultChannels.UI_EVENTS,
			    Messaging.EventSystem.UIEvent.COUNTDOWN_ENDED,
			    null
			);
		}
		else
        {
		    PopulatePopup();
            AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.OBJECTIVES);
		}
		
    }

    public void ClosePopup()
    {
        // The outro animation starts regardless of which popup follows.
        m_animator.SetTrigger("PlayOutro");
        
        // check if current level has tutorial view
        if (m_CurrentLevel.m_TutorialSpriteSequences.Count > 0 && m_CurrentLevelInfo.m_LevelState == LevelInfo.LevelState.PLAYED_NOT_FINISHED)
        {
            // Help content opens only when the level has tutorial sprite sequences and its state
            // is PLAYED_NOT_FINISHED. Otherwise the countdown popup opens directly.
            m_HelpPopupView.PopulateHelpContent(m_CurrentLevel.m_TutorialTitle, m_CurrentLevel.m_TutorialSpriteSequences, true);
            m_HelpPopupView.gameObject.SetActive(true);
        }
        else
        {
            m_CountDownPopup.SetActive(true);
        }
    }

    /// <summary>
    /// Removes the init subscription before deactivating, so later init events do not reach the
    /// hidden popup until OnEnable registers again.
    /// </summary>
    public void DisablePopup()
    {
        Messaging.MessagingManager.Instance.UnregisterEvent
        (
          Messaging.DefaultChannels.CAMERA_GAME,
          Messaging.EventSystem.CameraEvent.INIT_CAMERA_SCREEN,
          InitScreen
        );
        gameObject.SetActive (false);
    }

    public void OnDestroy()
    {
        Messaging.MessagingManager.Instance.UnregisterEvent
        (
            Messaging.DefaultChannels.CAMERA_GAME,
            Messaging.EventSystem.CameraEvent.INIT_CAMERA_SCREEN,
            InitScreen
        );
    }

    /// <summary>
    /// Picks the star sprite from the current area's map type. FOREST and any unlisted type use the
    /// grasslands sprite, while ICE and MOON use their own. For example, an ICE area sets every
    /// image in m_Stars to m_StarIceMountain.
    /// </summary>
    private void ChangeStars()
    {
        Sprite starSprite = m_StarGrasslands;

        switch (MapManager.Instance.GetCurrentAreaManager().m_AreaDescriptor.m_MapType)
        {
            case AreaDescriptor.AreaType.FOREST:
                starSprite = m_StarGrasslands;
                break;
            case AreaDescriptor.AreaType.ICE:
                starSprite = m_StarIceMountain;
                break;
            case AreaDescriptor.AreaType.MOON:
                starSprite = m_StarMoon;
                break;
            default:
                starSprite = m_StarGrasslands;
                break;
        };

        foreach (Image star in m_Stars)
        {
            star.sprite = starSprite;
        }
    }
}
