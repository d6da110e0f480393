/*
 * Fills a level popup from a LevelInfo and chooses whether its start button or lock panel is
 * shown. m_PlatformLevelInfo must be set and InitPopupInfo called before UpdatePlayability, which
 * uses the lock text and objects that InitPopupInfo finds. StartLevel dispatches a load event on
 * the explorer channel that carries the same LevelInfo.
 */
using Messaging;
using UISystem;
using UISystem.Screens;
using UnityEngine;
using UnityEngine.UI;

public class LevelInfoPopupController : InfoPopupController
{
    [SerializeField]
    private Text m_LevelNumber;

    [SerializeField]
    private Image m_LevelPhoto;

    [SerializeField]
    private Image m_MonsterIcon;

    [SerializeField]
    private Sprite m_UnknownMonsterIcon;

    [SerializeField]
    private Sprite m_LockedCog;

    [SerializeField]
    private Sprite m_UnlockedCog;

    [SerializeField]
    private Image[] m_Cogs;

    [SerializeField]
    private Image m_DarelistCog;

    [SerializeField]
    private Sprite[] m_StarsSprites;

    public LevelInfo m_PlatformLevelInfo;

    private GameObject m_StartButton;
    private GameObject m_Locked;
    private Text m_LockedText;

    public override void InitPopupInfo()
    {
        base.InitPopupInfo();

        bool specialLevel = m_PlatformLevelInfo.LvlDescriptor.m_SpecialLevel;

        // Relies on children named 'Button' and 'Locked'. The first Text under Locked, inactive
        // ones included, becomes the counter label.
        m_StartButton = Util.FindInChildren(transform, "Button").gameObject;
        m_Locked = Util.FindInChildren(transform, "Locked").gameObject;        
        UnityEngine.UI.Text[] texts = m_Locked.GetComponentsInChildren<UnityEngine.UI.Text>(true);
        if (texts.Length > 0) {
            m_LockedText = texts[0];
        }

        // The area's map type indexes m_StarsSprites, so the unlocked-cog art varies by map, and
        // an out-of-range index keeps the current sprite. The replacement overwrites
        // m_UnlockedCog, so later calls start from it.
        int mapIndex = (int) MapManager.Instance.GetCurrentAreaManager().m_AreaDescriptor.m_MapType;
        if (m_StarsSprites != null && (mapIndex < m_StarsSprites.Length)) {
            m_UnlockedCog = m_StarsSprites[mapIndex];
        }

        m_LevelNumber.text = FMLocalizationManager.Instance.GetTermTranslation(m_PlatformLevelInfo.LvlDescriptor.m_LevelDisplayName);        

        // Tutorial levels skip the cog display entirely.
        if(!m_PlatformLevelInfo.LvlDescriptor.m_TokenNumberOnScene.Equals(TokenController.TokenNumber.TUTORIAL)){
            // The dare cog is left out here because m_DarelistCog shows it separately. For
            // example, 2 cogs with 3 images gives unlocked sprites on images 0 and 1 and a locked
            // one on image 2. On special levels the count is 0 and the Image components are
            // disabled, though their objects are still activated.
            int cogsCount = m_PlatformLevelInfo.CheckCogsOnLevel(false);            
            for (int i = 0; i < m_Cogs.Length; ++i) {
                m_Cogs[i].enabled = !specialLevel;
                if (cogsCount > i){
                    m_Cogs[i].sprite = m_UnlockedCog;
                }else{
                    m_Cogs[i].sprite = m_LockedCog;
                }
                m_Cogs[i].SetNativeSize();
                m_Cogs[i].gameObject.SetActive(true);
            }

            if (m_PlatformLevelInfo.m_DareListManager.m_DareListCompleted){
                m_DarelistCog.sprite = m_UnlockedCog;
                m_DarelistCog.gameObject.SetActive(true);
            } else {
                m_DarelistCog.gameObject.SetActive(false);
            }
            m_DarelistCog.SetNativeSize();
        }
        
        // Relies on LevelState order: states declared from PLAYED_NOT_FINISHED onward reveal the
        // monster thumbnail.
        if(m_PlatformLevelInfo.m_LevelState >= LevelInfo.LevelState.PLAYED_NOT_FINISHED){
            m_MonsterIcon.sprite = m_PlatformLevelInfo.LvlDescriptor.m_MonsterThumbnail;
        }else{
            m_MonsterIcon.sprite = m_UnknownMonsterIcon;
        }        
        m_MonsterIcon.SetNativeSize();

        m_LevelPhoto.sprite = m_PlatformLevelInfo.LvlDescriptor.m_LevelPhoto;
        m_LevelPhoto.SetNativeSize();
    }

    public void StartLevel ()
    {
        // Listeners on the explorer channel receive this LevelInfo itself inside the
        // LoadLevelEvent.
        MessagingManager.Instance.DispatchEvent (DefaultChannels.EXPLORER, TokenController.LOAD_LEVEL_MESSAGE, new Messaging.EventSystem.LoadLevelEvent (m_PlatformLevelInfo));
        Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.ENTER_LEVEL);
    }

    /// <summary>
    /// Records this level's token as last visited for the current map and shows progress as
    /// 'have/needed'. The popup unlocks once the area count reaches the requirement: 7 of 10 shows
    /// '7/10' and stays locked, while 10 of 10 unlocks.
    /// </summary>
    internal void UpdatePlayability(int areaCogsCount)
    {
        MapManager.Instance.SaveLastVisitedToken(m_PlatformLevelInfo.LvlDescriptor.m_TokenNumberOnScene, MapManager.Instance.GetCurrentAreaManager().m_AreaDescriptor.m_MapType);
        m_LockedText.text = areaCogsCount + "/" + m_PlatformLevelInfo.LvlDescriptor.m_CogsCountToPlay;

        bool playable = areaCogsCount >= m_PlatformLevelInfo.LvlDescriptor.m_CogsCountToPlay;
        SetPlayable(playable);
    }

    private void SetPlayable(bool isPlayable)
    {
        m_Locked.SetActive(!isPlayable);
        m_StartButton.SetActive(isPlayable);
    }
}
