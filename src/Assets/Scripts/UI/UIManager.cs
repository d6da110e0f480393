/*
 * Builds UI screens from weakly linked prefabs, stores them by UIView and switches between them
 * when UI-channel messages arrive or public methods are called, through the single instance set in
 * Awake. LoadView is the hub. It destroys the screen shown before the current one, builds the
 * requested one if needed, hides the current one and shows the new one. So each switch keeps the
 * screen it leaves and frees the one before that. The achievement, rate and share popups stay
 * outside the screen dictionary and are shown by coroutines that wait while a loading, cutscene or
 * dialogue view is current.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Cambrian;
using Messaging;
using UISystem.Screens;
using Achievements;

namespace UISystem
{
    public class UIManager : MonoBehaviour
    {
		/// <summary>
		/// Each string here is passed to WeakLinkHelper.LoadAsset by InstantiatePrefab the first
		/// time its view is built; if that load yields null, InstantiatePrefab throws on
		/// go.transform.
		/// </summary>
		[WeakLink(null)]
		public string achievementNotificationPrefab;
		[WeakLink(null)]
		public string rateMePrefab;
		[WeakLink(null)]
		public string shareMePrefab;
		[WeakLink(null)]
		public string logoScreenPrefab;
		[WeakLink(null)]
		public string loadingScreenPrefab;
		[WeakLink(null)]
		public string startScreenPrefab;
		[WeakLink(null)]
		public string charSelectPrefab;
		[WeakLink(null)]
		public string explorerGamePrefab;
		[WeakLink(null)]
		public string cameraModePrefab;
		[WeakLink(null)]
		public string cameraResultPrefab;
		[WeakLink(null)]
		public string encyclopediaPrefab;
		[WeakLink(null)]
		public string popupPrefab;
		[WeakLink(null)]
		public string dialoguePrefab;
		[WeakLink(null)]
		public string cutscenePrefab;
		[WeakLink(null)]
		public string roundStartPrefab;
		[WeakLink(null)]
		public string roundEndingPrefab;

        /// <summary>
        /// Set as worldCamera on every canvas of each built screen and popup, except the
        /// encyclopedia, whose canvases get its own camera3DUI.
        /// </summary>
        public Camera uiCamera;

        /// <summary>
        /// Values double as keys of the screens dictionary, but only those with a case in
        /// InstantiateCustomView get a screen; SETTINGS_SCREEN_UI, CAMERA_TUTORIAL_UI, EMPTY_SLOT
        /// and ENDING_SCREEN_UI have none, and the three popups are built without being stored.
        /// ACHIEVEMENT_NOTIFY_UI is 0, so it is also what currentView and lastView hold before any
        /// view loads.
        /// </summary>
        public enum UIView
        {
            ACHIEVEMENT_NOTIFY_UI = 0,
            RATE_ME_UI,
            LOGO_SCREEN_UI,
            LOADING_SCREEN_UI,
            START_SCREEN_UI,
            CHAR_SELECT_UI,
            SETTINGS_SCREEN_UI,
            EXPLORER_GAME_UI,
            CAMERA_GAME_UI,
            CAMERA_RESULT_UI,
            CAMERA_TUTORIAL_UI,
            ENCYCLOPEDIA_UI,
            EMPTY_SLOT,
            DIALOGUE_UI,
            ENDING_SCREEN_UI,
            FRUIT_ROYALE_START_SCREEN,
            FRUIT_ROYALE_ENDING_SCREEN,
            CUTSCENE,
            SHARE_ME_UI
        }

        [HideInInspector]
        public Texture2D lastScreenshot;

        // UIViews
        AchievementsNotificationView achievementNotificationUI;
        /// <summary>
        /// IsRateMeScreen tests this and shareMeUI against null; once DestroyRateMeNow destroys the
        /// object, Unity's overloaded equality makes the field compare equal to null.
        /// </summary>
        RateGamePopup rateMeUI;
        ShareGamePopup shareMeUI;
        LogoScreen logoScreenUI;
        LoadingScreenView loadingScreenUI;
        StartScreen startScreenUI;
        CharSelectScreen charSelectUI;
        ExplorerScreen explorerGameUI;
        CameraModeScreen cameraGameUI;
        EndGameScreen cameraResultUI;
        EncyclopediaScreen encyclopediaUI;
        DialogueScreen dialogueUI;
        CutsceneOverlayScreen cutsceneUI;
        /// <summary>
        /// Both round screens share the RoundScreenView type but come from separate prefabs and
        /// separate keys, so both can exist at once.
        /// </summary>
        RoundScreenView roundStartUI;
        RoundScreenView roundEndingUI;

        bool isOverUiElement;
        bool isUILayerOpen = false;
        /// <summary>
        /// True only while the shown screen is the ExplorerScreen; LoadView clears it at the start
        /// of every switch that finds a screen.
        /// </summary>
        bool isGameInputEnabled;

        public bool IsUILayerOpen
        {
            get
            {
                return isUILayerOpen;
            }
        }

        /// <summary>
        /// Holds every built screen except the popups; a key's presence is what
        /// InstantiateCustomView treats as already loaded, so an entry must be removed whenever its
        /// screen is destroyed.
        /// </summary>
        Dictionary<UIView, BaseScreen> screens;

        /// <summary>
        /// LoadView shifts currentView into lastView on each switch that finds a screen.
        /// </summary>
        UIView currentView;
        UIView lastView;

        BaseScreen currentUI;
        BaseScreen lastUI;

        static UIManager instance;

        public static UIManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The dictionary is created before the message handlers are registered, so no handler can
        /// run against a null screens map; registration needs MessagingManager.Instance to be set
        /// before this Awake.
        /// </summary>
        void Awake()
        {
            isUILayerOpen = false;
            instance = this;
            InitThings();
            RegisterEvents();
            // Screens are parented under this object, so keeping it across scene loads keeps them
            // too.
            DontDestroyOnLoad(gameObject);
            isOverUiElement = false;
        }

        void Start()
        {
        }

        void Update()
        {
            // Checks the selected GameObject, not pointer hover: a control that stays selected
            // after a click keeps this true until the selection is cleared.
            isOverUiElement = (UnityEngine.EventSystems.EventSystem.current != null && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null);
        }

        void InitThings()
        {
            screens = new Dictionary<UIView, BaseScreen>();
        }

		/// <summary>
		/// Builds each listed view ahead of use; dictionary screens end up initialized and hidden,
		/// and views already in screens are left alone.
		/// </summary>
		public void PreloadScreens (params UISystem.UIManager.UIView[] preloadViews)
		{
			foreach(UIView view in preloadViews)
			{
				InstantiateCustomView(view,false);
			}
		}
		
		public void UnloadScreens (params UISystem.UIManager.UIView[] unloadViews)
		{
			foreach(UIView view in unloadViews)
			{
				UnloadView(view);
			}
		}
	
		void UnloadView (UISystem.UIManager.UIView view)
		{
			// The current and last screens are left alone because LoadView still hides or destroys
			// them through currentUI and lastUI.
			if(screens.ContainsKey(view)  && currentView != view && lastView != view)
			{
				BaseScreen screen = screens[view];
				if(screen != null)
				{
					// Sprites are released before the object goes; removing the key lets a later
					// InstantiateCustomView rebuild the view.
					UnloadAssets(screen);
					

                    screens.Remove(view);
                    Destroy(screen.gameObject);
                }	
			}
		}

        /// <summary>
        /// True while either popup object exists, including the short wait between its close
        /// callback and its destruction.
        /// </summary>
        public bool IsRateMeScreen()
        {
            return rateMeUI != null || shareMeUI != null;
        }

		
		/// <summary>
		/// Does nothing for a view already in screens. Otherwise it loads the prefab, stores the
		/// typed reference in its field, adds dictionary views under their key and points their
		/// canvases at the right camera. It then initializes any screen not yet initialized. Views
		/// with no case fall through the switch with nothing built.
		/// </summary>
		void InstantiateCustomView (UIView view, bool preloaded = false)
		{
			if (screens.ContainsKey (view))
				return;
			
			switch (view) {
			// This popup never enters screens, so the key check above never stops it; each call
			// destroys the previous instance and builds a fresh hidden one.
			case UIView.ACHIEVEMENT_NOTIFY_UI:
				if (achievementNotificationUI != null) {
					Destroy (achievementNotificationUI.gameObject);
				}
				achievementNotificationUI = (AchievementsNotificationView)InstantiatePrefab (achievementNotificationPrefab);
				achievementNotificationUI.gameObject.SetActive (false);

				SetUICamera (achievementNotificationUI.gameObject, uiCamera);
			break;
			
			case UIView.RATE_ME_UI:
                // Built hidden; it is only shown once ShowRateMe's wait ends.
                rateMeUI = (RateGamePopup)InstantiatePrefab(rateMePrefab);
                rateMeUI.gameObject.SetActive(false);
				SetUICamera (rateMeUI.gameObject, uiCamera);
			break;

            case UIView.SHARE_ME_UI:
                shareMeUI = (ShareGamePopup)InstantiatePrefab(shareMePrefab);
                shareMeUI.gameObject.SetActive(false);
                SetUICamera(shareMeUI.gameObject, uiCamera);
                break;

            case UIView.LOGO_SCREEN_UI:
				logoScreenUI = (LogoScreen)InstantiatePrefab(logoScreenPrefab);
				screens.Add (UIView.LOGO_SCREEN_UI, logoScreenUI);

				SetUICamera (logoScreenUI.gameObject, uiCamera);
			break;
				
			case UIView.LOADING_SCREEN_UI:
				loadingScreenUI = (LoadingScreenView)InstantiatePrefab (loadingScreenPrefab);
				screens.Add (UIView.LOADING_SCREEN_UI, loadingScreenUI);

				SetUICamera (loadingScreenUI.gameObject, uiCamera);
				break;

			case UIView.START_SCREEN_UI:
				startScreenUI = (StartScreen)InstantiatePrefab (startScreenPrefab);
				
				screens.Add (UIView.START_SCREEN_UI, startScreenUI);

				SetUICamera (startScreenUI.gameObject, uiCamera);
				break;

			case UIView.CHAR_SELECT_UI:
				charSelectUI = (CharSelectScreen)InstantiatePrefab (charSelectPrefab);
				
				screens.Add (UIView.CHAR_SELECT_UI, charSelectUI);

				SetUICamera (charSelectUI.gameObject, uiCamera);
				break;

		
			case UIView.EXPLORER_GAME_UI:
				explorerGameUI = (ExplorerScreen)InstantiatePrefab (explorerGamePrefab);
				
				screens.Add(UIView.EXPLORER_GAME_UI, explorerGameUI);

				SetUICamera (explorerGameUI.gameObject, uiCamera);
				break;

			case UIView.CAMERA_GAME_UI:
				cameraGameUI = (CameraModeScreen)InstantiatePrefab (cameraModePrefab);
				
				screens.Add(UIView.CAMERA_GAME_UI, cameraGameUI);

				SetUICamera (cameraGameUI.gameObject, uiCamera);
				break;

			case UIView.CAMERA_RESULT_UI:
				cameraResultUI = (EndGameScreen)InstantiatePrefab (cameraResultPrefab);
				
				screens.Add(UIView.CAMERA_RESULT_UI, cameraResultUI);

				SetUICamera (cameraResultUI.gameObject, uiCamera);
				break;

			case UIView.ENCYCLOPEDIA_UI:
				encyclopediaUI = (EncyclopediaScreen)InstantiatePrefab (encyclopediaPrefab);
				
				screens.Add(UIView.ENCYCLOPEDIA_UI, encyclopediaUI);

				// The encyclopedia's canvases use the camera held on the screen itself instead of
				// uiCamera.
				SetUICamera (encyclopediaUI.gameObject, encyclopediaUI.camera3DUI);
				break;

            case UIView.DIALOGUE_UI:
                dialogueUI = (DialogueScreen)InstantiatePrefab(dialoguePrefab);

                screens.Add(UIView.DIALOGUE_UI, dialogueUI);

                SetUICamera(dialogueUI.gameObject, uiCamera);
                break;

            case UIView.CUTSCENE:
                cutsceneUI = (CutsceneOverlayScreen)InstantiatePrefab(cutscenePrefab);

                screens.Add(UIView.CUTSCENE, cutsceneUI);

                SetUICamera(cutsceneUI.gameObject, uiCamera);
                break;

            case UIView.FRUIT_ROYALE_START_SCREEN:
                roundStartUI = (RoundScreenView)InstantiatePrefab(roundStartPrefab);
                screens.Add(UIView.FRUIT_ROYALE_START_SCREEN, roundStartUI);
                SetUICamera(roundStartUI.gameObject, uiCamera);
                break;

            case UIView.FRUIT_ROYALE_ENDING_SCREEN:
                roundEndingUI = (RoundScreenView)InstantiatePrefab(roundEndingPrefab);
                screens.Add(UIView.FRUIT_ROYALE_ENDING_SCREEN, roundEndingUI);
                SetUICamera(roundEndingUI.gameObject, uiCamera);
                break;
            }

			//////// Prepare (Init and Hide) all of the Screens ////////
			foreach(BaseScreen screen in screens.Values)
			{
				// Init runs once per screen thanks to the initialized flag, and each screen is
				// deactivated right after, so a freshly built screen stays hidden until LoadView
				// activates it. Popups are not in screens and are not passed to Init here.
				if(!screen.initialized)
				{
					screen.Init();
					screen.gameObject.SetActive (false);
					screen.initialized = true;
				}
			}
        }

		/// <summary>
		/// Returns the BaseScreen on the root of the loaded object, or null if the root has none.
		/// Callers cast the result to the concrete screen type, so a prefab with a different
		/// BaseScreen script throws InvalidCastException there, and a null result throws at the
		/// caller's .gameObject.
		/// </summary>
		BaseScreen InstantiatePrefab (string prefab)
		{
			GameObject go = (GameObject)WeakLinkHelper.LoadAsset (prefab, typeof(GameObject));
			
			go.transform.SetParent (transform, true);
			
			BaseScreen screen = go.GetComponent<BaseScreen> ();
			
			return screen;
		}

        void RegisterEvents()
        {
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEventAchievementNotification.SHOW_ACHIEVEMENT_NOTIFICATION, ShowAchievementNotification);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.SHOW_RATE_ME, ShowRateMePopup);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.SHOW_SHARE_ME, ShowShareMePopup);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.SHOW_LOGO_SCREEN, ShowLogoScreen);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.SHOW_EXPLORING_GAME, ShowExploringGame);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.SHOW_CAMERA_GAME_SCREEN, ShowCameraMode);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.SHOW_CAMERA_GAME_PHOTO_RESULT, ShowCameraResult);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.SHOW_CAMERA_TUTORIAL, ShowCameraTutorial);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.SHOW_LOADING_SCREEN, ShowLoadingScreen);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.SHOW_CUTSCENE_OVERLAY, ShowCutsceneOverlayScreen);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.SHOW_ENDING_SCREEN, ShowEndingScreen);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.HIDE_ENDING_SCREEN, HideEndingScreen);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.SHOW_START_SCREEN, ShowStartScreen);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.OPEN_GAME_MENU, OpenGameMenu);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.HIDE_GAME_MENU, ExitGameMenu);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.START_ROUND_SCREEN, ShowCollectibleItemRoyaleStartScreen);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.ENDING_ROUNDS_SCREEN, ShowCollectibleItemRoyaleEndingScreen);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.EXIT_START_ROUND_SCREEN, ExitCollectibleItemRoyaleStartScreen);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.EXIT_END_ROUND_SCREEN, ExitCollectibleItemRoyaleEndingScreen);
        }

        /// <summary>
        /// Includes inactive children, so canvases under hidden parts of the screen also get the
        /// camera.
        /// </summary>
        void SetUICamera(GameObject screenInstance, Camera camera)
		{
			Canvas[] allCanvas = screenInstance.GetComponentsInChildren<Canvas>(true);

            for(int i=0; i<allCanvas.Length; i++)
            {
				allCanvas[i].worldCamera = camera;
            }
        }

		void OpenGameMenu(Messaging.EventSystem.SimpleEvent evt = null)
		{
            isUILayerOpen = true;
		}
		
		/// <summary>
		/// Clears the flag and switches back to the explorer screen, which makes it current and
		/// re-enables game input.
		/// </summary>
		public void ExitGameMenu(Messaging.EventSystem.SimpleEvent evt = null)
		{
			isUILayerOpen = false;
			LoadView(UIManager.UIView.EXPLORER_GAME_UI);
		}
		
		public bool IsOverUIElement()
		{
			return isOverUiElement;
		}

        public bool IsGameInputEnabled()
        {
            return isGameInputEnabled;
        }

		/// <summary>
		/// Example: with EXPLORER current and START last, loading ENCYCLOPEDIA destroys START,
		/// builds ENCYCLOPEDIA, hides EXPLORER and shows ENCYCLOPEDIA, leaving EXPLORER as
		/// lastView. A view with no screen stops after RemoveLastView, leaving currentView,
		/// lastView and the input flag untouched.
		/// </summary>
		void LoadView (UIView view)
		{
			// Runs before the new screen is looked up, so the screen two switches back is gone
			// even when the requested view turns out to have no screen.
			RemoveLastView();

			// a view it has no screen for leaves the shown one as it was
			InstantiateCustomView(view);
			if (!screens.ContainsKey(view))
			{
				return;
			}

            isGameInputEnabled = false;
            
			// From here on the switch is committed: lastView and lastUI take the old current pair
			// so the next switch can destroy them.
			lastView = currentView;
			currentView = view;	

			// The key is present by this point, so this call returns at its first check.
			InstantiateCustomView(currentView);

			lastUI = currentUI;
			currentUI = screens[view];
            if (currentUI is ExplorerScreen)
            {
                isGameInputEnabled = true;
            }
			// lastUI is null on the first switch. Otherwise the old screen is hidden before the
			// new one is shown, each with its before and after hooks around the activation change.
			if(lastUI != null)
			{
				lastUI.BeforeHide ();
				lastUI.gameObject.SetActive (false);
				lastUI.OnHide ();
            }

            currentUI.BeforeShow();
            currentUI.gameObject.SetActive (true);
            currentUI.OnShow();
        }

		/// <summary>
		/// Releases the sprites of lastUI, removes lastView from screens and destroys the object;
		/// it does nothing during the first two switches, when lastUI is still null.
		/// </summary>
		void RemoveLastView()
		{
			if (lastUI != null)
			{
				UnloadAssets(lastUI);
				
				screens.Remove(lastView);
				Destroy (lastUI.gameObject);				
			}
		}
		
		
		/// <summary>
		/// Activates the screen first because GetComponentsInChildren without an include-inactive
		/// flag skips inactive objects, and hidden screens are deactivated; Images under children
		/// that are still inactive are not reached. Each found Image's sprite is released with
		/// Resources.UnloadAsset.
		/// </summary>
		void UnloadAssets (BaseScreen lastUI)
		{
			//Make sure assets are loaded
			lastUI.gameObject.SetActive (true);
			
			Image[] imagesRef = lastUI.GetComponentsInChildren<Image>();
			
			foreach (Image img in imagesRef)
			{
				Resources.UnloadAsset(img.sprite);
			}
		}
		
		/// <summary>
		/// Only toggles the GameObject; currentView stays the same and no BeforeHide or OnHide
		/// hooks run, so the notification coroutines still see the view as current.
		/// </summary>
		public void SetCurrentViewActive(bool isActive)
		{
			if (currentUI != null)
			{
				currentUI.gameObject.SetActive(isActive);
			}
		}
		
		/// <summary>
		/// Example: until a second switch has happened, lastView is still ACHIEVEMENT_NOTIFY_UI,
		/// which has no screen, so this only runs RemoveLastView.
		/// </summary>
		public void LoadLastView()
		{
			LoadView(lastView);
		}

        /// <summary>
        /// The event must be a UIEventAchievementNotification; any other SimpleEvent makes this
        /// cast throw.
        /// </summary>
        public void ShowAchievementNotification(Messaging.EventSystem.SimpleEvent evt)
        {
            Messaging.EventSystem.UIEventAchievementNotification evtAch = (Messaging.EventSystem.UIEventAchievementNotification)evt;
            StartCoroutine(ShowNotification(evtAch));
        }

        /// <summary>
        /// The do-while always waits at least 0.5 seconds, then keeps polling every 0.5 seconds
        /// while a loading, cutscene or dialogue view is current. For example, a cutscene that ends
        /// 1.2 seconds in lets the notice show at the 1.5 second check.
        /// </summary>
        IEnumerator ShowNotification(Messaging.EventSystem.UIEventAchievementNotification achEvt)
        {
            InstantiateCustomView(UIView.ACHIEVEMENT_NOTIFY_UI);

            do
            {
                yield return new WaitForSeconds(0.5f);
            }
            while (currentView == UIView.LOADING_SCREEN_UI || currentView == UIView.CUTSCENE || currentView == UIView.DIALOGUE_UI);
            ShowAchievement(achEvt.achievement);
        }

        /// <summary>
        /// Fills the notice before its show hooks run; nothing here hides or destroys it, and it is
        /// only replaced by the next notification.
        /// </summary>
        void ShowAchievement(AchievementDescriptor ach)
        {
            achievementNotificationUI.Populate(ach);

            achievementNotificationUI.BeforeShow();
            achievementNotificationUI.gameObject.SetActive(true);
            achievementNotificationUI.OnShow();
        }

        public void ShowRateMePopup(Messaging.EventSystem.SimpleEvent evt)
        {
            StartCoroutine(ShowRateMe());
        }

        public void ShowShareMePopup(Messaging.EventSystem.SimpleEvent evt)
        {
            StartCoroutine(ShowShareMe());
        }

        IEnumerator ShowRateMe()
        {
            InstantiateCustomView(UIView.RATE_ME_UI);

            do
            {
                yield return new WaitForSeconds(0.5f);
            }
            while (currentView == UIView.LOADING_SCREEN_UI || currentView == UIView.CUTSCENE || currentView == UIView.DIALOGUE_UI);

            // The close callback is wired just before showing, so closing the popup leads through
            // DestroyRateMe to its destruction 0.1 seconds later.
            rateMeUI.m_CloseCallback = DestroyRateMe;
            rateMeUI.BeforeShow();
            rateMeUI.gameObject.SetActive(true);
            rateMeUI.OnShow();
        }

        IEnumerator ShowShareMe()
        {
            InstantiateCustomView(UIView.SHARE_ME_UI);

            do
            {
                yield return new WaitForSeconds(0.5f);
            }
            while (currentView == UIView.LOADING_SCREEN_UI || currentView == UIView.CUTSCENE || currentView == UIView.DIALOGUE_UI);

            shareMeUI.m_CloseCallback = DestroyShareMe;
            shareMeUI.BeforeShow();
            shareMeUI.gameObject.SetActive(true);
            shareMeUI.OnShow();
        }

        void DestroyRateMe()
        {
            StartCoroutine(DestroyRateMeNow());
        }

        void DestroyShareMe()
        {
            StartCoroutine(DestroyShareMeNow());
        }

        IEnumerator DestroyRateMeNow()
        {
            yield return new WaitForSeconds(0.1f);
            Destroy(rateMeUI.gameObject);
        }

        IEnumerator DestroyShareMeNow()
        {
            yield return new WaitForSeconds(0.1f);
            Destroy(shareMeUI.gameObject);
        }

        public void ShowLogoScreen(Messaging.EventSystem.SimpleEvent evt)
        {
            LoadView(UIView.LOGO_SCREEN_UI);
        }

		void ShowLoadingScreen (Messaging.EventSystem.SimpleEvent evt)
		{
			// Skipped when already showing, since LoadView would otherwise replace lastView with
			// the loading view itself and destroy the screen before it.
			if(currentView == UIView.LOADING_SCREEN_UI)
			{
				return;
			}
			
			LoadView(UIView.LOADING_SCREEN_UI);
        }

        /// <summary>
        /// ENDING_SCREEN_UI has no case in InstantiateCustomView, so this call only runs
        /// RemoveLastView.
        /// </summary>
        public void ShowEndingScreen(Messaging.EventSystem.SimpleEvent evt = null)
        {
            LoadView(UIView.ENDING_SCREEN_UI);
        }

        public void HideEndingScreen(Messaging.EventSystem.SimpleEvent evt = null)
        {
            SetCurrentViewActive(false);
        }
		
		void ShowStartScreen (Messaging.EventSystem.SimpleEvent evt)
		{
			LoadView(UIView.START_SCREEN_UI);
		}

		public void ShowCharSelect ()
		{
			LoadView(UIView.CHAR_SELECT_UI);
		}

		void ShowExploringGame (Messaging.EventSystem.SimpleEvent evt)
        {
			LoadView(UIView.EXPLORER_GAME_UI);
	 	}
		
		void ShowCameraMode (Messaging.EventSystem.SimpleEvent evt)
		{
			LoadView(UIView.CAMERA_GAME_UI);
		}

		void ShowCameraResult(Messaging.EventSystem.SimpleEvent evt)
		{
			LoadView(UIView.CAMERA_RESULT_UI);
		
			if(lastScreenshot != null)
			{
			}
		}

        /// <summary>
        /// CAMERA_TUTORIAL_UI likewise has no case in InstantiateCustomView, so LoadView stops
        /// after RemoveLastView.
        /// </summary>
        void ShowCameraTutorial(Messaging.EventSystem.SimpleEvent evt)
        {
            LoadView(UIView.CAMERA_TUTORIAL_UI);
        }
		
		public void ShowEncyclopedia ()
		{
			LoadView(UIView.ENCYCLOPEDIA_UI);
		}
		
		public void ExitEncyclopedia ()
		{
			LoadView(UIView.EXPLORER_GAME_UI);
			// Called after LoadView so explorerGameUI refers to the screen now shown, which may
			// have just been rebuilt.
			explorerGameUI.OnEncyclopediaExit();
		}

        void ShowCutsceneOverlayScreen(Messaging.EventSystem.SimpleEvent evt)
        {
            LoadView(UIView.CUTSCENE);
        }

        public void ShowDialogue()
        {
            LoadView(UIView.DIALOGUE_UI);
        }

        /// <summary>
        /// Hides the dialogue before switching; LoadView still runs its hide hooks on it afterward.
        /// </summary>
        public void ExitDialogue()
        {
            SetCurrentViewActive(false);
            LoadView(UIManager.UIView.EXPLORER_GAME_UI);
        }

        void ShowCollectibleItemRoyaleStartScreen(Messaging.EventSystem.SimpleEvent evt)
        {
            LoadView(UIView.FRUIT_ROYALE_START_SCREEN);
            // evt.data must be a boxed int or the cast throws; LoadView runs first so roundStartUI
            // points at the live instance.
            roundStartUI.SetRound((int)evt.data);
        }

        void ShowCollectibleItemRoyaleEndingScreen(Messaging.EventSystem.SimpleEvent evt)
        {
            LoadView(UIView.FRUIT_ROYALE_ENDING_SCREEN);
            roundEndingUI.SetRound((int)evt.data);
        }

        void ExitCollectibleItemRoyaleStartScreen(Messaging.EventSystem.SimpleEvent evt = null)
        {
            SetCurrentViewActive(false);
        }

        void ExitCollectibleItemRoyaleEndingScreen(Messaging.EventSystem.SimpleEvent evt = null)
        {
            SetCurrentViewActive(false);
        }
    }
}
