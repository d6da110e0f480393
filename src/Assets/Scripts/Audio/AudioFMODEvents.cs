/*
 * Collects string keys for audio into nested static classes: music asset names for the grasslands
 * and the menu, a long set of sound effect keys, and snapshot names with one snapshot parameter
 * name. Nothing here plays sound; the strings are only stored. Every field is public static but
 * neither readonly nor const, so any code can reassign a key at runtime, and later readers then
 * see the new value. Where a key is looked up by its text, the string value is what counts, not
 * the field name.
 */
namespace Audio
{
	public class AudioFMODEvents
	{

		/// <summary>
		/// Music asset names are lowercase with underscores, unlike most of the uppercase SFX keys,
		/// so keep the case as written if a lookup compares text exactly.
		/// </summary>
		public static class GRASSLANDS
		{
			public static string ASSET_NAME = "music_forest";
		}

		public static class Menu
		{
			public static string ASSET_NAME = "theme_music";
		}

		/// <summary>
		/// Most values repeat their field name, but several do not: CAMERA_SHOOT_REGULAR holds
		/// "CAMERA_REGULAR_SHOOT", GRAY_BUTTONS holds "GRAYBUTTONS" and LVL_CROW_PICTURED holds
		/// "LVL_CROWD_PICTURE". When tracing a key, search for its value rather than its field
		/// name.
		/// </summary>
		public static class SFX
		{
			public static string CAMERA_SHOOT_REGULAR = "CAMERA_REGULAR_SHOOT";
			public static string CAMERA_PERFECT_SHOOT = "CAMERA_PERFECT_SHOOT";
			public static string TICKBOX_BUTTON = "TICKBOX_BUTTON";
			public static string CLICK_PLAY_VIDEO = "CLICK_PLAY_VIDEO";
			public static string TRANSITION_SCREEN_R_TO_L = "TRANSITION_SCREEN_R_TO_L";
			public static string TRANSITION_SCREEN_L_TO_R = "TRANSITION_SCREEN_L_TO_R";
			public static string BOOK_CLOSING = "BOOK_CLOSING";
			public static string ITEMS_ANIMATION_OUT = "ITEMS_ANIMATION_OUT";
			public static string MAIN_CLICK = "MAIN_CLICK";
			public static string SETTINGS_OUT_SLIDING_RIGHT = "SETTINGS_OUT_SLIDING_RIGHT";
			public static string CHARACTER_SELECTION_MALE = "CHARACTER_SELECTION_MALE";
			public static string ITEM_CLICK_MENU = "ITEM_CLICK_MENU";
			public static string CARD_CLICK_OUT = "CARD_CLICK_OUT";
			public static string CHARACTER_SELECTION_FEMALE = "CHARACTER_SELECTION_FEMALE";
			public static string PROGRESS_BOX_FRAME_INTRO = "PROGRESS_BOX_FRAME_INTRO";
			public static string UNFOLD_NEW_GAME_BUTTONS = "UNFOLD_NEW_GAME_BUTTONS";
			public static string LORE_INTRO = "LORE_INTRO";
			public static string TURNING_LOT_OF_PAGES = "TURNING_LOT_OF_PAGES";
			public static string SINGLE_PAGE_TURNING = "SINGLE_PAGE_TURNING";
			public static string RADIO_ITEM_DISSAPPEAR = "RADIO_ITEM_DISSAPPEAR";
			public static string BOOK_MENU_ANIMATION_STICK = "BOOK_MENU_ANIMATION_STICK";
			public static string PROGRESS_BOX_FRAME_OUT = "PROGRESS_BOX_FRAME_OUT";
			public static string ITEMS_ANIMATION_INTRO = "ITEMS_ANIMATION_INTRO";
			public static string LOGO_GEAR_SPINNING = "LOGO_GEAR_SPINNING";
			public static string RIGHT_PAGE_DRAWING = "RIGHT_PAGE_DRAWING";
			public static string LORE_CLICK_SLIDE = "LORE_CLICK_SLIDE";
			public static string LOGO_INTRO_ANIMATION = "LOGO_INTRO_ANIMATION";
			public static string THROW_RADIO_ITEM = "THROW_RADIO_ITEM";
			public static string MENU_RED_BUTTONS = "MENU_RED_BUTTONS";
			public static string SETTINGS_OUT_SLIDING_LEFT = "SETTINGS_OUT_SLIDING_LEFT";
			public static string BOOK_MAIN_MENU_FALL = "BOOK_MAIN_MENU_FALL";
			public static string CARD_CLICK_IN = "CARD_CLICK_IN";
			public static string BACK_BUTTON = "BACK_BUTTON";
			public static string OPEN_BOOK = "OPEN_BOOK";
			public static string SETTINGS_MINI_BUTTONS = "SETTINGS_MINI_BUTTONS";
			public static string GRAY_BUTTONS = "GRAYBUTTONS";
			public static string TOKEN_START = "TOKEN_START";
			public static string CHARACTERS_FOOTSTEPS = "CHARACTERS_FOOTSTEPS";
			public static string ENTER_LEVEL = "ENTER_LEVEL";
			public static string LVL_FISH_PICTURED = "LVL_FISH_PICTURED";
			public static string LVL_RABBIT_PICTURED = "LVL_RABBIT_PICTURED";
			public static string LVL_CROW_PICTURED = "LVL_CROWD_PICTURE";
			public static string LVL_DUCK = "LVL_DUCK";
			public static string LVL_LIAM_ENTER_SELFIE_MODE = "LVL_LIAM_ENTER_SELFIE_MODE";
			public static string LVL_TESS_ENTER_SELFIE_MODE = "LVL_TESS_ENTER_SELFIE_MODE";
			public static string CAMERA_ZOOM_IN = "CAMERA_ZOOM_IN";
			public static string CAMERA_ZOOM_OUT = "CAMERA_ZOOM_OUT";
			public static string SCORE_SCREEN_TRANSITION_DARE_LIST = "SCORE_SCREEN_TRANSITION_DARE_LIST";
			public static string TIMER_LAST_5_SECONDS = "TIMER_LAST_5_SECONDS";
			/// <summary>
			/// There are three separate keys, one per star, rather than one key with a number; code
			/// that picks a star sound has to map a count of 1, 2 or 3 to the matching field
			/// itself.
			/// </summary>
			public static string STAR_ON_SCORE_01 = "STAR_ON_SCORE_01";
			public static string STAR_ON_SCORE_02 = "STAR_ON_SCORE_02";
			public static string STAR_ON_SCORE_03 = "STAR_ON_SCORE_03";
			public static string DARE_LIST_CHECK = "DARE_LIST_CHECK";
			public static string OBJECTIVES = "OBJECTIVES";
			public static string HELP_TUTORIAL_INTRO = "HELP_TUTORIAL_INTRO";
			public static string SCORE_COUNTER_LOOP = "SCORE_COUNTER_LOOP";
			public static string LEVEL_COMPLETE = "LEVEL_COMPLETE";
			public static string UNLOCKED_ACHIEVEMENT = "UNLOCKED_ACHIEVEMENT";
			public static string PROGRESS_SCREEN_CLICK_INSIDE = "PROGRESS_SCREEN_CLICK_INSIDE";
			public static string PAUSE_IN_ANIMATION = "PAUSE_IN_ANIMATION";
			public static string PAUSE_OUT_ANIMATION_RESUME_BUTTON = "PAUSE_OUT_ANIMATION_RESUME_BUTTON";
			public static string HELP_TUTORIAL_NEXT_PHOTO = "HELP_TUTORIAL_NEXT_PHOTO";
			public static string TAP_TO_START_COUNTER = "TAP_TO_START_COUNTER";
			public static string SCORE_COUNTER_END = "SCORE_COUNTER_END";
			public static string PLUS1_ITEM_PICK_UP = "PLUS1_ITEM_PICK_UP";
			public static string PLUS1_ITEM_LOT_BY_YETTI = "PLUS1_ITEM_LOT_BY_YETTI";
			public static string PLUS1_ITEM_FIRST_TAP = "PLUS1_ITEM_FIRST_TAP";
			public static string CHAT_POPUP = "CHAT_POPUP";
			public static string PLUS1_ITEM_POPS = "PLUS1_ITEM_POPS";
			/// <summary>
			/// This is the only lowercase SFX value and does not follow the uppercase pattern of
			/// the others.
			/// </summary>
			public static string FM_INTRO_WHOLE_AUDIO = "fm_intro_whole_audio";
			public static string SNOWMAN_TAP = "SNOWMAN_TAP";
		}

		/// <summary>
		/// Snapshot names are lowercase words, while the parameter name below is capitalized as
		/// "Intensity".
		/// </summary>
		public static class Snapshot
		{
			public static string PAUSE = "pause";
			public static string DIALOGUE = "dialogue";
			public static string VIDEO = "video";

			/// <summary>
			/// This is a plain nested class, not a static one, but it holds only the static
			/// INTENSITY key, so it is read as Snapshot.SnapshotParameter.INTENSITY with no
			/// instance needed.
			/// </summary>
			public class SnapshotParameter
			{
				public static string INTENSITY = "Intensity";
			}
		}
	}
	
}
