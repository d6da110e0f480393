/*
 * Records Unity Time.time stamps at tutorial milestones, turns them into durations, and sends the
 * durations as four analytics events in milliseconds. Durations are measured from the latest
 * BalloonPop, except the finish time, which is measured from TakeFirstPicture. Fields start at 0,
 * so a milestone reached before its reference stamp gives the raw game time.
 */
using UnityEngine;

namespace CameraGame
{
    class TutorialTimings
    {
        float m_BalloonPopTime;
        float m_TakeFirstPictureTime;

        float m_FindMonsterSinceBalloonPop;
        float m_TapSinceBalloonPop;
        float m_TakeFirstPictureSinceBalloonPop;
        float m_FinishStageAfterFirstPicture;

        public TutorialTimings()
        { }

        public void BalloonPop()
        {
            // Each call overwrites the reference, so later deltas measure from the most recent
            // popup.
            m_BalloonPopTime = Time.time;
        }

        public void TakeFirstPicture()
        {
            m_TakeFirstPictureTime = Time.time;
            m_TakeFirstPictureSinceBalloonPop = Time.time - m_BalloonPopTime;
        }

        public void FoundMonster()
        {
            m_FindMonsterSinceBalloonPop = Time.time - m_BalloonPopTime;
        }

        public void TapRedBalloon()
        {
            m_TapSinceBalloonPop = Time.time - m_BalloonPopTime;
        }

        public void FinishTutorial()
        {
            m_FinishStageAfterFirstPicture = Time.time - m_TakeFirstPictureTime;
        }

        public void SendAnalyticsInfo()
        {
            Messaging.AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.TUTORIAL_MILLISECONDS_FIND_MONSTER, string.Empty, ConvertSecondsToMilliseconds(m_FindMonsterSinceBalloonPop));
            Messaging.AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.TUTORIAL_MILLISECONDS_TAP_RED_BALLOON, string.Empty, ConvertSecondsToMilliseconds(m_TapSinceBalloonPop));
            Messaging.AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.TUTORIAL_MILLISECONDS_TAKE_FIRST_PHOTO, string.Empty, ConvertSecondsToMilliseconds(m_TakeFirstPictureSinceBalloonPop));
            Messaging.AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.TUTORIAL_MILLISECONDS_FINISH_AFTER_FIRST_PHOTO, string.Empty, ConvertSecondsToMilliseconds(m_FinishStageAfterFirstPicture));
        }

        long ConvertSecondsToMilliseconds(float sec)
        {
            // Rounds up to whole milliseconds. Example: 0.0015 s becomes about 1.5 and then 2 ms.
            // The int result is widened to long.
            return Mathf.CeilToInt(sec * 1000);
        }
    }
}
