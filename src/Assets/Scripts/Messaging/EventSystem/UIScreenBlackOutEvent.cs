/*
 * Carries a black-out percentage under one hashed ID; the value is stored as passed, without
 * clamping.
 */
namespace Messaging.EventSystem
{
    public class UIScreenBlackOutEvent : SimpleEvent
    {
        public static readonly int SCREEN_BLACK_OUT = MessagingManager.Hash("screenblackout");

        public float mPercentage;

        public UIScreenBlackOutEvent(float percentage)
        {
            mPercentage = percentage;
        }
    }
}
