/*
 * Animates the end-of-level score screen. Setting PlayerScore tweens the shown number from 0 up to
 * the score, and when the tween ends a coroutine reveals earned cogs one by one, enabling images,
 * spawning particle effects and playing numbered sounds. A click released during that sequence
 * skips it, jumping to the final number and enabling the remaining cogs at once. The screen also
 * pages through qualified photos, shows the dare list and may dispatch the four-star achievement.
 * ActivateNoScoreScreen sets m_SpecialLevel, which hides the score elements and silences every
 * score sound.
 */
using System;
using System.Collections.Generic;
using UISystem;
using UnityEngine;
using Audio;
using UISystem.Screens;
using Messaging;
using OverGame;
using UnityEngine.UI;

public class ScoreScreenView : MonoBehaviour
{

    bool m_isZoomedIn;

    bool m_isGalleryOpen;

    [SerializeField] private List<RawImage> m_DisplayImages;

    //The Image cogs displayed and animated 
    [SerializeField] private List<Image> m_DisplayCogs;

    //Cog representation on the score slot
    [SerializeField] private List<GameObject> m_SlotCogs;

    [SerializeField] private Animator m_screenAnimator;

    [SerializeField] private Text m_scoreText;

    [SerializeField] private Text m_scoreTitleText;

    /// <summary>
    /// Number of cogs earned this run; it, not m_PlayerScore, decides how many cog images are
    /// enabled in both the animated and the skipped reveal.
    /// </summary>
    public int m_TotalCogs;

    public GameObject m_CenterPicture;

    public GameObject m_CenterNoPicture;

    [SerializeField] private PicturesTakenController m_PicturesTakenController;

    [SerializeField] private ScoreScreenTooltipView m_TooltipView;

    public DareListView m_DareListView;

    /// <summary>
    /// True while the dare list is shown; ShowStars returns early on it, so no reveal starts if the
    /// dare list opened before the score tween finished.
    /// </summary>
    public bool IsDareListChecked;

    [SerializeField] private GameObject m_NoScoreText;
    
    [SerializeField] private GameObject m_GaleryText;

    [SerializeField] private GameObject m_PhotoInfo;

    [SerializeField] private Text m_NoPictureText;

    [SerializeField] private string m_ScoreScreenLevelComplete;

    [SerializeField] private Text m_totalPhotosText;

    [SerializeField] private Button m_nextButton;

    [SerializeField] private Button m_prevButton;

    [SerializeField] private Text m_qualifiedPhotosText;

    /// <summary>
    /// 1-based position of the photo in the single viewer; ShowCurrentPhoto subtracts one to index
    /// m_ValidPhotos.
    /// </summary>
    private int m_currentPhoto = 1;

    [SerializeField] private int m_qualifiedPhotosAmount;

    [SerializeField] private Sprite m_StarGrasslands;

    [SerializeField] private Sprite m_StartIce;

    [SerializeField] private Sprite m_StartMoon;

    [SerializeField] private List<Photo> m_ValidPhotos;
    private List<GameObject> m_StarVFXs;
    private Sprite m_StarSprite;


    public int TotalPhotos
    {
        set {
            m_totalPhotosText.text = value.ToString();
        }
    }

    public int QualifiedPhotosAmount
    {
        set
        {
            m_qualifiedPhotosAmount = value;
            // A new amount rewinds the viewer to the first photo before the counter text and
            // button states are refreshed.
            m_currentPhoto = 1;
            UpdateQualifiedPhotosCounter();
        }
    }

    public List<Photo> QualifiedPhotos
    {
        set
        {
            m_ValidPhotos = value;
            // The same list feeds the pictures controller and the display images, so both show the
            // same photos in the same order.
            m_PicturesTakenController.Setup(value);
            SwapPhotos();
        }
    }

    private int m_PlayerScore;

    public bool m_SpecialLevel;

    /// <summary>
    /// Becomes true once the reveal finishes or is skipped; after that Update stops watching
    /// clicks, so a skip happens at most once.
    /// </summary>
    private bool m_ScoreSkipped;

    //This is the sound sufix for the StarOn sounds. 
    //It is the same sound path plus the number of the Star (1,2,3) matching the score normal level complete
    private string STAR_SOUND_SUFIX = "STAR_ON_SCORE_0";

    public int PlayerScore
    {
        set
        {
            m_PlayerScore = value;

            // iTween calls SetPlayerScore with the interpolated value each update, linearly over 2
            // s after a 0.5 s delay. The start and complete callbacks are looked up by method
            // name, so renaming PlayerScoreStarted or OnScorePopulateEnd breaks them.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", value, "time", 2, "delay", 0.5f, "easetype", iTween.EaseType.linear,
                "onstart", "PlayerScoreStarted", "onupdate", "SetPlayerScore", "oncomplete", "OnScorePopulateEnd"));
        }
    }

    private void PlayerScoreStarted()
    {
        if(!m_SpecialLevel)
            AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.SCORE_COUNTER_LOOP);
    }

    private void SetPlayerScore(float value)
    {
        // Rounds the tweened float up, so 41.2 shows as 42 while the final value equal to the
        // score shows exactly.
        m_scoreText.text = Mathf.CeilToInt(value).ToString();
    }

    private void OnScorePopulateEnd()
    {
        if(!m_SpecialLevel)
            AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.SCORE_COUNTER_END);
        // The cogs appear only after the counter has reached the final score.
        SetPlayerStars();
    }
    
	private void SetPlayerStars()
	{
		ShowStars(m_TotalCogs);
	}

    
	private void ShowStars(int starCount)
	{
        if (m_DisplayCogs == null)
            return;

        if (IsDareListChecked)
            return;
        
        // A fresh list for each reveal holds the spawned effects; SkipScoreAnimation uses its
        // count to know how many earned cogs were already revealed.
        m_StarVFXs = new List<GameObject>();

        StartCoroutine(ShowAnimatedStar(starCount));
	}

    private System.Collections.IEnumerator ShowAnimatedStar(int starCount)
    {
        int index = 0;

        //For each image star displayed on the score screen
        foreach (Image star in m_DisplayCogs)
        {
            //Set if it should be enabled or not (if it was a star the player got or not)
            star.enabled = index < starCount;


            //If it is enabled means that we have a new star, so spawn the particle and play an animation
            if (star.enabled)
            {
                SetStarSpriteByArea(star);
                // The effect prefab comes from m_SlotCogs at the same index, so that list needs an
                // entry for every earned cog. It is parented under the cog's parent and placed at
                // its local origin.
                GameObject starVFX = Instantiate(m_SlotCogs[index]);
                m_StarVFXs.Add(starVFX);

                starVFX.transform.parent = star.transform.parent;
                starVFX.transform.localPosition = Vector3.zero;
                starVFX.GetComponent<ParticleSystem>().Play();

                if(!m_SpecialLevel)
                    AudioManager.Instance.PlaySfx(STAR_SOUND_SUFIX + (index + 1).ToString());
            }

            // The wait follows every image, earned or not, so three images take about 0.9 s in
            // all.
            yield return new WaitForSeconds(0.3f);

            index++;
        }

        m_ScoreSkipped = true;
    }

    private void SetStarSpriteByArea(Image star)
    {
        // The sprite follows the current map's area type; for any area type not listed below, the
        // image keeps its existing sprite.
        AreaManager currentArea = MapManager.Instance.GetCurrentAreaManager();

        AreaDescriptor.AreaType areatype = currentArea.m_AreaDescriptor.m_MapType;

        switch (areatype)
        {
            case AreaDescriptor.AreaType.FOREST:
                star.sprite = m_StarGrasslands;
                break;

            case AreaDescriptor.AreaType.ICE:
                star.sprite = m_StartIce;
                break;

            case AreaDescriptor.AreaType.MOON:
                star.sprite = m_StartMoon;
                break;
        }
    }

    public void CloseTooltip()
    {
        if (m_TooltipView != null)
            m_TooltipView.CloseTooltip();
    }

    public void PlayDareListEnterSound()
    {
        AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.SCORE_SCREEN_TRANSITION_DARE_LIST);
    }

	
	private void SwapPhotos()
	{
		if(m_DisplayImages == null)
				return;

        int count = 0;
        // Fills the display images in order; images beyond the photo count keep their old texture,
        // and photos beyond the image count are not shown here.
        foreach (RawImage image in m_DisplayImages)
        {
            if(count >= m_ValidPhotos.Count)
                break;
            image.texture = m_ValidPhotos[count++].picture;
        }
	}

    public void NextPhoto()
    {
        // The button's enabled flag is kept in step with the bounds by
        // UpdateQualifiedPhotosCounter, which keeps m_currentPhoto within 1..m_ValidPhotos.Count.
        if(!m_nextButton.enabled)
            return;
        m_currentPhoto++;
        UpdateQualifiedPhotosCounter();
        ShowCurrentPhoto();
    }

    public void PrevPhoto()
    {
        if(!m_prevButton.enabled)
            return;
        m_currentPhoto--;
        UpdateQualifiedPhotosCounter();
        ShowCurrentPhoto();
    }

    private void ShowCurrentPhoto()
    {
        // Only the first display image serves as the paging viewer.
        m_DisplayImages[0].texture = m_ValidPhotos[m_currentPhoto-1].picture;

    }

    public void UpdateQualifiedPhotosCounter()
    {
        // The text uses m_qualifiedPhotosAmount, but the button bounds use m_ValidPhotos.Count.
        // With 3 photos, photo 1 enables only Next and photo 3 enables only Prev.
        m_qualifiedPhotosText.text = m_currentPhoto + "/" + m_qualifiedPhotosAmount;
        m_nextButton.enabled = m_currentPhoto < m_ValidPhotos.Count;
        m_prevButton.enabled = m_currentPhoto > 1;
    }

    internal void ShowPictures()
    {
        m_CenterNoPicture.SetActive(false);
        m_CenterPicture.SetActive(true);
    }

    internal void ShowNoPictures(int filmTotalCount)
    {
        // The bonus-locked note is shown exactly when the map manager reports the bonus as not
        // unlocked.
        m_PicturesTakenController.m_PrizesView.ShowBonusLockedNote(!MapManager.Instance.IsBonusUnlocked());
        m_CenterNoPicture.SetActive(true);
        m_NoPictureText.text = FMLocalizationManager.Instance.GetTermTranslation(m_ScoreScreenLevelComplete);
        m_CenterPicture.SetActive(false); 
        // The counter reads zero out of the film total, for example "0/12".
        m_qualifiedPhotosText.text = 0 + "/" + filmTotalCount;
        m_totalPhotosText.text = "0";
    }

    internal void CleanCogs()
    {
        foreach(Image img in m_DisplayCogs)
        {
            img.enabled = false;
        }
    }

    public void ScoreScreenStarted()
    {
        
        IsDareListChecked = false;

    }

    public int GetBestPreviousStarsCount()
    {
        // Counts the level's cog thresholds that its stored m_Score meets or exceeds; thresholds
        // 100, 200 and 300 with a stored 250 give 2. Each threshold is checked on its own, so
        // their order does not matter.
        int starCount = 0;

        List<int> scores = MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor.m_CogMinimumScores;

        int starAmount = scores.Count;

        float currentScore = MapManager.Instance.m_CurrentLevelPlayed.m_Score;

        for(int i = 0; i < starAmount; i++)
        {
            if(currentScore >= scores[i])
                starCount++;
        }

        return starCount;
    }

    public void ShowDareList()
    {
        // With no dare controllers nothing happens: the list is not shown and IsDareListChecked
        // keeps its value.
        if(MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.m_DareListControllers.Count > 0)
        {
            IsDareListChecked = true;

            for(int i = 0; i < MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.m_DareListControllers.Count; i++)
            {
				var currentDare = MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.m_DareListControllers[i];

                // Row i receives the completion flag and title of controller i, so the view needs
                // at least as many rows as controllers.
                m_DareListView.PopulateDareList(i, currentDare.m_Complete, currentDare.m_Descriptor.m_Title);
            }

            if(MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.m_DareListCompleted &&
                !MapManager.Instance.m_CurrentLevelPlayed.m_DareListStartNotified)
            {
                // The four-star path needs a completed, not-yet-notified dare list and either a
                // special level, three cogs this run, or three by the stored score. If none holds,
                // m_DareListStartNotified stays false and the check runs again next time.
                // m_FourStartNotified keeps the achievement to one dispatch per level.
                if(MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor.m_SpecialLevel
                    || m_TotalCogs == 3
                    || GetBestPreviousStarsCount() == 3)
                {
                    if(!MapManager.Instance.m_CurrentLevelPlayed.m_FourStartNotified)
                    {
                        Achievements.AchievementsManager.Instance.DispatchTrigger(Achievements.Triggers.ACHIEVED_FOUR_STARS, MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor);
                        MapManager.Instance.m_CurrentLevelPlayed.m_FourStartNotified = true;
                    }

                    MapManager.Instance.m_CurrentLevelPlayed.m_DareListStartNotified = true;
                }
            }

            m_screenAnimator.SetTrigger("ShowDareList");

        }
    }

    public void HideDareList()
    {
        IsDareListChecked = false;
    }

    public void ActivateNoScoreScreen()
    {
        // m_SpecialLevel also gates every counter and cog sound in this class, so this screen
        // stays silent.
        m_SpecialLevel = true;

        //Hide the score object
        m_scoreText.gameObject.SetActive(false);
        m_scoreTitleText.gameObject.SetActive(false);
        m_PhotoInfo.gameObject.SetActive(false);

        foreach (Image img in m_DisplayCogs)
        {
            // Hides each cog image's parent, taking the whole slot with it rather than just the
            // image.
            img.transform.parent.gameObject.SetActive(false);
        }

        m_GaleryText.SetActive(true);

        m_NoScoreText.SetActive(true);

        m_PicturesTakenController.HidePicturesScore();
    }

    bool mouseDown = false;

    void Update()
    {

        //If the score hasnt been skipped
        if(!m_ScoreSkipped)
        {
            //Check if the player clicked or not
            if(Input.GetMouseButtonDown(0))
                mouseDown = true;

            if(Input.GetMouseButtonUp(0))
            {
                // A skip needs a release that follows a press seen here, so a release left over
                // from an earlier click does not skip.
                if(mouseDown)
                    SkipScoreAnimation();

                mouseDown = false;
            }
        }
    }

    private void SkipScoreAnimation()
    {
        m_ScoreSkipped = true;

        // The tween and the reveal coroutine are stopped first, or they would keep overwriting the
        // final values written below.
        iTween.Stop(gameObject);

        //Get the stars
        StopAllCoroutines();
        SetPlayerScore(m_PlayerScore);

        //Check if we need to play the score end sound
        if(!m_SpecialLevel)
            AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.SCORE_COUNTER_END);

        //The loop below this instantiates the stars by index, but if the player skip in the middle we should not
        //instantiate the same stars before so we calculate from where it should start.
        int index = 0;

        //Avoid NulRef when user check the dare list
        if(m_StarVFXs != null)
        {
            // Cogs before this index keep the state the coroutine gave them and lose only their
            // particle objects. The rest are set without effects, for example effects spawned for
            // 1 of 3 earned cogs resume at index 1.
            index = m_StarVFXs.Count;

            foreach (GameObject vfx in m_StarVFXs)
            {
                Destroy(vfx);
            }
        }

        //For each image star displayed on the score screen
        for (int sizeStars = m_DisplayCogs.Count; index < sizeStars; index++)
        {
            //Set if it should be enabled or not (if it was a star the player got or not)
            Image star = m_DisplayCogs[index];
            star.enabled = index < m_TotalCogs;

            //If it is enabled means that we have a new star, so spawn the particle and play an animation
            if (star.enabled)
            {
                SetStarSpriteByArea(star);
                //Play the sound of star on
                if(!m_SpecialLevel)
                    AudioManager.Instance.PlaySfx(STAR_SOUND_SUFIX + (index + 1).ToString());
            }
        }
    }
    
}
