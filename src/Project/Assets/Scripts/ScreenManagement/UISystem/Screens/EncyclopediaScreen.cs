/*
 * Runs the encyclopedia's 3D book: it slides the book in from off-screen, drives its intro, page
 * and outro animator triggers, and slides it back out before handing control to UIManager. Init
 * must run before OnShow, since it records both book positions and the animator. OnShow either
 * plays the full intro or, when a previous-screen message is queued, restores that encyclopedia
 * screen at once. Page turns store a callback that OnNextPage or OnPreviousPage later invoke.
 */
using UnityEngine;
using UISystem;
using Messaging;
using Messaging.EventSystem;
using Achievements;
using Encyclopedia;

namespace UISystem.Screens
{
    public class EncyclopediaScreen : BaseScreen
    {
        public GameObject book;
        public GameObject content;
        public Camera camera3DUI = null;

        private Animator m_Animator;

        private int m_IntroTrigger = Animator.StringToHash("Intro");
        private int m_NextTrigger = Animator.StringToHash("Next");
        private int m_PreviousTrigger = Animator.StringToHash("Previous");
        private int m_OutroTrigger = Animator.StringToHash("Outro");

        private OnAnimationEnd onNextPage;
        private OnAnimationEnd onPreviousPage;

        [SerializeField]
        private Renderer m_ItemBookGeo;

        public EncyclopediaController m_EncyclopediaController;

        private Vector3 m_BookInitialPosition;
        private Vector3 m_BookFinalPosition;

        private int m_BookSpacement;


        void OnDestroy()
        {
            // Pairs with the registration in Init.
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.FINISHED_ENCYCLOPEDIA_BOOK_OUTRO_ANIMATION, BookOutroAnimation);
        }

        public override void Init()
        {
            base.Init();

            m_Animator = book.GetComponent<Animator>();

            m_BookInitialPosition = book.transform.localPosition;
            // Init records the resting local position, then pushes the book right in world space
            // by the width of m_ItemBookGeo's bounds, at z 0.5, and records that as the off-screen
            // position used by the outro tween.
            book.transform.position = new Vector3(book.transform.position.x + m_ItemBookGeo.bounds.size.x, book.transform.position.y, 0.5f);
            m_BookFinalPosition = book.transform.localPosition;

            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.FINISHED_ENCYCLOPEDIA_BOOK_OUTRO_ANIMATION, BookOutroAnimation);
        }

        public override void OnShow()
        {
            // The check only peeks at the queue; SkipIntro dequeues the message, so the check must
            // come first.
            if (WasEncyclopediaOpened())
            {
                SkipIntro();
            }
            else
            {
                BookIntroMove();
                AchievementsManager.Instance.DispatchTrigger(Triggers.OPEN_ENCYCLOPEDIA, null);
            }
        }

        private bool WasEncyclopediaOpened()
        {
            return MessagingManager.Instance.HasQueueItems(DefaultChannels.ENCYCLOPEDIA_PREVIOUS_SCREEN);
        }

        private void SkipIntro()
        {
            QueuedMessage.EncyclopediaPreviousScreenMessage messagePreviousScreen = (QueuedMessage.EncyclopediaPreviousScreenMessage) MessagingManager.Instance.DequeueMessage(DefaultChannels.ENCYCLOPEDIA_PREVIOUS_SCREEN);
            book.transform.localPosition = m_BookInitialPosition;
            // The Menu screen is disabled before the stored screen name is set and shown.
            m_EncyclopediaController.GetScreen(EncyclopediaController.ScreenName.Menu).DisableScreen();
            ShowContent();
            m_EncyclopediaController.CurrentScreen = messagePreviousScreen.m_ScreenName;
            m_EncyclopediaController.ShowScreen();
        }

        private void BookIntroMove()
        {
            // iTween calls the oncomplete method by name on this GameObject, so renaming
            // BookIntroAnimation or ExitEncyclopedia breaks the chain without a compile error.
            iTween.MoveTo(book, iTween.Hash("name", "bookIntroTween", "position", m_BookInitialPosition, "islocal", true, "ignoretimescale", true, "oncomplete", "BookIntroAnimation", "oncompletetarget", this.gameObject));
        }

        public void BookOutroAnimation(SimpleEvent evt)
        {
            m_Animator.SetTrigger(m_OutroTrigger);
        }

        public void BookIntroAnimation()
        {
            m_Animator.SetTrigger(m_IntroTrigger);
        }

        public void BookOutroMove()
        {
            // Reuses the intro's tween name and ends in ExitEncyclopedia; touch input is unlocked
            // right away, not when the tween finishes.
            iTween.MoveTo(book, iTween.Hash("name", "bookIntroTween", "position", m_BookFinalPosition, "islocal", true, "ignoretimescale", true, "oncomplete", "ExitEncyclopedia", "oncompletetarget", this.gameObject));
            InputManagerUtil.UnlockTouchInput();
        }

        public override void OnHide()
        {
        }

        public void ShowContent()
        {
            content.SetActive(true);
            InputManagerUtil.UnlockTouchInput();
        }

        public void ExitEncyclopedia()
        {
            UIManager.Instance.ExitEncyclopedia();
            InputManagerUtil.UnlockTouchInput();
        }

        public void NextPage(OnAnimationEnd onAnimationEnd)
        {
            m_Animator.SetTrigger(m_NextTrigger);
            // Only one pending callback per direction is kept: a later NextPage replaces it, and
            // it is not cleared after OnNextPage runs, so repeated calls run it again.
            onNextPage = onAnimationEnd;
        }

        public void PreviousPage(OnAnimationEnd onAnimationEnd)
        {
            m_Animator.SetTrigger(m_PreviousTrigger);
            onPreviousPage = onAnimationEnd;
        }

        #region Delegate Callbacks

        public void OnNextPage()
        {
            if(onNextPage != null)
            {
                onNextPage();
            }
        }

        public void OnPreviousPage()
        {
            if(onPreviousPage != null)
            {
                onPreviousPage();
            }
        }

        #endregion

        public delegate void OnAnimationEnd();
    }
}
