using System;
using System.Collections.Generic;
using Loading;
using Messaging;
using Messaging.EventSystem;
using Messaging.QueuedMessage;
using UISystem;
using UISystem.Screens;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	public class UIManagerTests : EngineTest, IDisposable
	{
		readonly LoggedErrors m_Log = new LoggedErrors();

		public void Dispose()
		{
			m_Log.Dispose();
		}

		// The logo screen's prefab, noting each step UIManager drives it through and whether it was shown then
		class LoggingLogoScreen : LogoScreen
		{
			public List<string> m_Steps = new List<string>();

			public override void Init() { base.Init(); m_Steps.Add( "Init " + gameObject.activeSelf ); }
			public override void BeforeShow() { base.BeforeShow(); m_Steps.Add( "BeforeShow " + gameObject.activeSelf ); }
			public override void OnShow() { base.OnShow(); m_Steps.Add( "OnShow " + gameObject.activeSelf ); }
			public override void BeforeHide() { base.BeforeHide(); m_Steps.Add( "BeforeHide " + gameObject.activeSelf ); }
			public override void OnHide() { base.OnHide(); m_Steps.Add( "OnHide " + gameObject.activeSelf ); }
		}

		static UIManager BuildUIManager()
		{
			StandIn.RegisterPrefab( "UI/LogoScreen", typeof( LoggingLogoScreen ) );
			StandIn.RegisterPrefab( "UI/LoadingScreen", () =>
			{
				GameObject go = new GameObject( "LoadingScreen" );
				LoadingScreenView view = go.AddComponent<LoadingScreenView>();
				view.m_LoadingParameters = new LoadingParameters();
				return go;
			} );

			UIManager ui = null;
			StandIn.Build( () =>
			{
				ui = new GameObject( "UIManager" ).AddComponent<UIManager>();
				ui.logoScreenPrefab = "Assets/Resources/UI/LogoScreen.prefab";
				ui.loadingScreenPrefab = "Assets/Resources/UI/LoadingScreen.prefab";
			} );
			return ui;
		}

		static void ShowLoadingScreen()
		{
			MessagingManager.Instance.QueueMessage( DefaultChannels.LOADING, new LoadingParametersMessage( new LoadingParameters(), true ) );
			MessagingManager.Instance.DispatchEvent( DefaultChannels.UI_EVENTS, UIEvent.SHOW_LOADING_SCREEN );
		}

		[Fact]
		public void ShowsTheScreenOfItsEventInitializedOnceAndHidesThePreviousOne()
		{
			UIManager ui = BuildUIManager();

			ui.PreloadScreens( UIManager.UIView.LOGO_SCREEN_UI );
			LoggingLogoScreen logo = ui.GetComponentInChildren<LoggingLogoScreen>( true );
			Assert.Equal( new[] { "Init True" }, logo.m_Steps );
			Assert.False( logo.gameObject.activeSelf );

			MessagingManager.Instance.DispatchEvent( DefaultChannels.UI_EVENTS, UIEvent.SHOW_LOGO_SCREEN );
			Frames( 1 );
			Assert.Equal( new[] { "Init True", "BeforeShow False", "OnShow True" }, logo.m_Steps );

			ShowLoadingScreen();
			Frames( 1 );
			LoadingScreenView loading = ui.GetComponentInChildren<LoadingScreenView>( true );
			Assert.True( loading.gameObject.activeSelf );
			Assert.False( MessagingManager.Instance.HasQueueItems( DefaultChannels.LOADING ) );
			Assert.Equal( new[] { "Init True", "BeforeShow False", "OnShow True", "BeforeHide True", "OnHide False" }, logo.m_Steps );
			Assert.False( logo.gameObject.activeSelf );

			// Asked again for the screen already shown, it stays as it is
			ShowLoadingScreen();
			Frames( 1 );
			Assert.True( loading.gameObject.activeSelf );
			Assert.True( MessagingManager.Instance.HasQueueItems( DefaultChannels.LOADING ) );
			Assert.Empty( m_Log.m_Errors );
		}
	}
}
