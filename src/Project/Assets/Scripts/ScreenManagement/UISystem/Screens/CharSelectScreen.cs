/*
 * Lets the player pick one of two characters, stores the choice in the current save slot and
 * starts the opening cutscene, or goes back to the main menu. SelectGirl and SelectBoy set
 * m_selectedChar to 1 and 0, play a selection sound and report an analytics event.
 * StartExploringGame then saves that value, so a pick should come before it or the default 0 is
 * saved.
 */
using UnityEngine;
using FindingMonstersSaveManager;
using UISystem;
using Audio;
using Messaging.EventSystem;
using Messaging;
using OverGame;
using UISystem.Screens;

namespace UISystem.Screens
{
    public class CharSelectScreen : BaseScreen {
		
		#region private members
		/// <summary>
		/// The selected character.
		/// </summary>
		private int m_selectedChar;
		#endregion


		#region overrided methods
		
		public override void Init() {
			base.Init();
			MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.ON_BACK_BUTTON_PRESSED, OnBackPressed);
		}
		
		
		private void OnBackPressed(SimpleEvent evt){
			// Pressing back resets the save slot currently selected in SaveManager, then switches
			// to MainMenuGameState.
			SaveManager.Instance.PerformReset(SaveManager.Instance.mSelectedSlot);
			GameManager.Instance.SetState(new MainMenuGameState());
		}
		
		#endregion


		#region public methods
		/// <summary>
		/// Starts the exploring game.
		/// </summary>
		public void StartExploringGame()
		{
			// The choice is written under the "CharacterSelected" key as slot data, so it belongs
			// to the selected slot rather than to the whole game.
			SaveManager.Instance.SaveInt( 
				"CharacterSelected", 
				m_selectedChar, 
				SaveManager.SaveType.SLOT,
				-1 );
			MapManager.Instance.ResetMapManager();
			MapManager.Instance.LoadCutscene();
		}
		
		public void SelectGirl() {
			m_selectedChar = 1;
			// With m_selectedChar just set to 1, the ternary yields the female selection sound.
			string sound = m_selectedChar == 0 
				? AudioFMODEvents.SFX.CHARACTER_SELECTION_MALE 
				: AudioFMODEvents.SFX.CHARACTER_SELECTION_FEMALE;	
			AudioManager.Instance.PlaySfx(sound);
			Messaging.AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.SELECTED_TESS, string.Empty, 0L);
		}
		
		public void SelectBoy() {
			m_selectedChar = 0;
			string sound = m_selectedChar == 0 
				? AudioFMODEvents.SFX.CHARACTER_SELECTION_MALE 
				: AudioFMODEvents.SFX.CHARACTER_SELECTION_FEMALE;
			AudioManager.Instance.PlaySfx(sound);
			Messaging.AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.SELECTED_JAKE, string.Empty, 0L);
		}
				
		#endregion

		
	}
}
