/*
 * Payload-free teaser event whose IDs enable the camera-game, random-unlock and expression
 * teasers, signal whether a teaser may show, and mark the main menu closing.
 */
namespace Messaging.EventSystem
{
    public class UITeaserScreenEvent : SimpleEvent
    {
        public static readonly int ENABLE_CAMERA_GAME_TEASER = MessagingManager.Hash("enablecameragameteaser");
        public static readonly int ENABLE_RANDOM_UNLOCK_TEASER = MessagingManager.Hash("enablerandomunlockteaser");
        public static readonly int ENABLE_EXPRESSION_TEASER = MessagingManager.Hash("enableexpressionteaser");
        public static readonly int CAN_SHOW_TEASER = MessagingManager.Hash("canshowteaser");
        public static readonly int DONT_SHOW_TEASER = MessagingManager.Hash("dontshowteaser");
        /// <summary>
        /// The class declares no constructor, so C# supplies a public parameterless one.
        /// </summary>
        public static readonly int ON_MAIN_MENU_CLOSED = MessagingManager.Hash("onmainmenuclosed");
    }
}
