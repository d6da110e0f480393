/// <summary>
/// Holds the names of analytics events as static readonly strings. Regions group them into startup,
/// settings, photo sharing and saving, story mode stages, encyclopedia pages, the world screen,
/// cinematics and tutorial timing; a dialog screen name and an EMPTY value sit outside any region.
/// The values are fixed once the type is initialized, so code can compare against them but cannot
/// change them. Each value is a PascalCase string that mostly mirrors its field name.
/// </summary>
public class AnalyticsEvent
{
    /// <summary>
    /// This holds the word "Empty", not an empty string, so string.IsNullOrEmpty does not treat it
    /// as empty.
    /// </summary>
    public static readonly string EMPTY = "Empty";

    #region Initial

    public static readonly string ENTER_GAME = "EnterGame";
    public static readonly string RESUME_GAME = "ResumeGame";

    #endregion

    #region Settings

    public static readonly string SCREEN_SETTINGS = "ScreenSettings";
    public static readonly string SCREEN_SETTINGS_HELP = "ScreenSettingsHelp";
    public static readonly string SCREEN_SETTINGS_POLICY = "ScreenSettingsPolicy";
    public static readonly string SCREEN_SETTINGS_CREDITS = "ScreenSettingsCredits";
    public static readonly string TURN_MUSIC_OFF = "TurnMusicOff";
    public static readonly string TURN_SOUND_OFF = "TurnSoundOff";
    public static readonly string CAMERA_MOVEMENT_GYRO = "CameraMovementGyro";
    public static readonly string CAMERA_MOVEMENT_SWIPE = "CameraMovementSwipe";
    public static readonly string AUTO_SAVE_PHOTOS_ALL = "AutoSavePhotosAll";
    public static readonly string AUTO_SAVE_PHOTOS_BEST = "AutoSavePhotosBest";
    public static readonly string CHANGE_LANGUAGE_TO = "ChangeLanguageTo";
    /// <summary>
    /// Achievement and dare completion sit under the Settings region even though they are not
    /// settings; the region is only a grouping label.
    /// </summary>
    public static readonly string ACHIEVEMENT_COMPLETE = "AchievementComplete";
    public static readonly string DARE_COMPLETE = "DareComplete";

    #endregion

    #region PhotoSharing

    public static readonly string PHOTO_SHARING_FACEBOOK = "PhotoSharingFacebook";
    public static readonly string PHOTO_SHARING_TWITTER = "PhotoSharingTwitter";
    public static readonly string PHOTO_SHARING = "PhotoSharing";
    #endregion

    #region PhotoSaving

    public static readonly string PHOTO_SAVING = "PhotoSaving";

    #endregion

    #region StoryMode

    public static readonly string SAVE_LOAD = "SaveLoad";
    public static readonly string SAVE_DELETE = "SaveDelete";
    public static readonly string SCREEN_STAGE = "ScreenStage";
    public static readonly string STAGE_START = "StageStart";
    /// <summary>
    /// There is one key for each star result from zero to three, so a caller with a star count
    /// picks among these four rather than formatting a number into the name.
    /// </summary>
    public static readonly string STAGE_FINISHED_ZERO_STARS = "StageFinishedZeroStars";
    public static readonly string STAGE_FINISHED_ONE_STAR = "StageFinishedOneStar";
    public static readonly string STAGE_FINISHED_TWO_STARS = "StageFinishedTwoStars";
    public static readonly string STAGE_FINISHED_THREE_STARS = "StageFinishedThreeStars";
    public static readonly string STAGE_QUIT = "StageQuit";
    public static readonly string STAGE_SELFIE_ACTIVATED = "StageSelfieActivated";
    public static readonly string STAGE_FIREWORKS_ACTIVATED = "StageFireworksActivated";
    public static readonly string MASK_UNLOCKED = "MaskUnlocked";
    public static readonly string MASK_EQUIPPED = "MaskEquipped";

    #endregion

    #region Encyclopedia

    public static readonly string ENCYCLOPEDIA_MAIN = "EncyclopediaMain";
    public static readonly string ENCYCLOPEDIA_PROGRESS = "EncyclopediaProgress";
    public static readonly string ENCYCLOPEDIA_ACHIEVEMENTS = "EncyclopediaAchievements";
    public static readonly string ENCYCLOPEDIA_MASKS = "EncyclopediaMasks";
    public static readonly string ENCYCLOPEDIA_LORE = "EncyclopediaLore";
    public static readonly string ENCYCLOPEDIA_FAST_TRAVEL = "EncyclopediaFastTravel";
    /// <summary>
    /// The value is spelled "EncyclopediaRewatchetCinematic", so any match must use that text and
    /// not the field name.
    /// </summary>
    public static readonly string ENCYCLOPEDIA_REWATCH_CINEMATIC = "EncyclopediaRewatchetCinematic";

    #endregion

    #region World

    public static readonly string WORLD_SCREEN = "WorldScreen";
    public static readonly string WORLD_PAUSE = "WorldPause";
    public static readonly string SELECTED_TESS = "SelectedTess";
    public static readonly string SELECTED_JAKE = "SelectedJake";

    #endregion

    #region Cinematic

    public static readonly string SKIPPED_CINEMATIC = "SkippedCinematic";

    #endregion

    #region Tutorial

    /// <summary>
    /// These four names state milliseconds in their text, but nothing here carries a value; the
    /// timing is whatever the caller sends with the event. The red balloon key is spelled "Baloon"
    /// with one l.
    /// </summary>
    public static readonly string TUTORIAL_MILLISECONDS_FIND_MONSTER = "TutorialMillisecondsToFindMonster";
    public static readonly string TUTORIAL_MILLISECONDS_TAP_RED_BALLOON = "TutorialMillisecondsToTapRedBaloon";
    public static readonly string TUTORIAL_MILLISECONDS_TAKE_FIRST_PHOTO = "TutorialMillisecondsToTakeFirstPhoto";
    public static readonly string TUTORIAL_MILLISECONDS_FINISH_AFTER_FIRST_PHOTO = "TutorialMillisecondsToFinishAfterFirstPhoto";

    #endregion

    public static readonly string SCREEN_DIALOG = "ScreenDialog";
}
