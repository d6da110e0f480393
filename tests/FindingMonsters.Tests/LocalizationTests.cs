using System;
using FindingMonstersSaveManager;
using I2.Loc;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	public class LocalizationTests : EngineTest, IDisposable
	{
		public void Dispose()
		{
			StandIn.SystemLanguage = SystemLanguage.English;
		}

		// The host's boot scene, started in that system language
		private static FMLocalizationManager Build( SystemLanguage systemLanguage )
		{
			StandIn.SystemLanguage = systemLanguage;
			Host.Boot.Create();
			return FMLocalizationManager.Instance;
		}

		[Fact]
		public void StartsInTheSystemLanguageThenKeepsTheChosenOneAndTranslatesInIt()
		{
			FMLocalizationManager localization = Build( SystemLanguage.Portuguese );
			Assert.Equal( "Português", LocalizationManager.CurrentLanguage );
			Assert.Equal( "Aproximar", localization.GetTermTranslation( "Camera_Mode_Screen_Zoom_In" ) );

			// From Português, the next language is Español.
			localization.ChoseNextLanguage();
			Assert.Equal( "Acercar", localization.GetTermTranslation( "Camera_Mode_Screen_Zoom_In" ) );

			// A new run on the same save, where the saved choice of Español wins over the
			// Portuguese system language.
			StandIn.Reset();
			localization = Build( SystemLanguage.Portuguese );
			Assert.Equal( "Español", localization.m_CurrentLanguage );
			Assert.Equal( "Español", LocalizationManager.CurrentLanguage );
			Assert.Equal( "Tiempo jugado", localization.GetTermTranslation( "Slot_selection_Time_played" ) );
		}

		[Fact]
		public void AnUnknownSystemLanguageGivesEnglishAndTheChoiceWrapsAroundBothWays()
		{
			FMLocalizationManager localization = Build( SystemLanguage.Dutch );
			Assert.Equal( "English", LocalizationManager.CurrentLanguage );

			// From English, the previous language wraps round to Chinese Simplified.
			localization.ChosePreviousLanguage();
			Assert.Equal( "Chinese Simplified", LocalizationManager.CurrentLanguage );
			Assert.Equal( "放大", localization.GetTermTranslation( "Camera_Mode_Screen_Zoom_In" ) );

			localization.ChoseNextLanguage();
			Assert.Equal( "English", LocalizationManager.CurrentLanguage );
			// The wrap back to English is also stored as the user's chosen language.
			Assert.Equal( "English", SaveManager.Instance.LoadString( "userSelectedLanguageSaveData", "", SaveManager.SaveType.GLOBAL ) );
		}
	}
}
