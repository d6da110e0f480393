/*
 * Runs the dare list of the level being played. Init builds one DareListController per descriptor
 * in the DareListSet and hooks the CAMERA_GAME state events. DispatchTrigger tests each dare and
 * advances those that pass. When every dare is complete, it fires COMPLETE_DARE_SET (and possibly
 * ACHIEVED_FOUR_STARS) and queues a DareListCompletedMessage. Entering the camera state resets
 * dares left incomplete; leaving it unregisters both handlers, so Init must run again to reattach
 * them. Save, Load and Reset forward to each controller's completion key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Messaging;
using Messaging.EventSystem;
using Messaging.QueuedMessage;

namespace Achievements
{
	public class DareListManager
	{
		DareListSet  				m_DareList;
		/// <summary>
		/// True once every dare is complete; set by LoadDarelistCompletion and ResetIncompleteDare,
		/// and it blocks a second completion dispatch.
		/// </summary>
		public bool 				m_DareListCompleted;
		public List<DareListController> m_DareListControllers = new List<DareListController>();

		#region Init
		public DareListManager()
		{
		}

		public void Init(DareListSet dareList)
		{
			// A null set leaves the previous list, controllers and registrations untouched.
			if(dareList != null)
			{
				m_DareList = dareList;

				MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.LATE_ENTER_STATE, OnLateEnterState);
				MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.EXIT_STATE, OnExitState);

				CreateControllers();
			}
		}
		#endregion

		#region Callbacks
		private void OnLateEnterState(SimpleEvent evt)
		{
			ResetIncompleteDare();
		}

		private void OnExitState(SimpleEvent evt)
		{
			MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.LATE_ENTER_STATE, OnLateEnterState);
			// Both handlers come off here, so a later state entry does nothing until Init is
			// called again.
			MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.EXIT_STATE, OnExitState);	
		}
		#endregion

		public bool HasDareList()
		{
			// Reads the current level's descriptor, not the set passed to Init.
			DareListSet dareList = MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor.m_DareListSet;
			return (dareList != null && dareList.m_DareList.Count > 0);
		}

		public void DispatchTrigger(Triggers trigger, object argument = null)
		{
			foreach(DareListController controller in m_DareListControllers)
			{
				if(controller.TestAchievementCompletion(trigger, argument))
				{
					controller.ProgressUp();
					// Checked after every passing test, so the set completes on the test that
					// finishes its last dare.
					CheckDareListCompletion();

					AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.DARE_COMPLETE, controller.m_Descriptor.m_Title);
				}
			}
		}

		#region Save/Load/New
		private void CreateControllers()
		{
			// Replaces any earlier controllers and drops their in-memory progress; index i matches
			// each descriptor's position in the set.
			m_DareListControllers = new List<DareListController>();

			if(m_DareList != null)
			{
				for(int i = 0; i < m_DareList.m_DareList.Count; ++i)
				{
					DareListController controller = new DareListController(m_DareList.m_DareList[i], i);
					m_DareListControllers.Add(controller);
				}
			}

		}

		/// <summary>
		/// Checks the dare list completetion triggering complete trigger
		/// </summary>
		private void CheckDareListCompletion()
		{
			//If it was complete don't do it again
			if(m_DareListCompleted)
			{
				return;
			}

			//Load completion, dispatch complete event and queue notification on success
			if(LoadDarelistCompletion())
			{
				AchievementsManager.Instance.DispatchTrigger(Triggers.COMPLETE_DARE_SET, m_DareList);

				// ACHIEVED_FOUR_STARS fires at most once per level through m_FourStartNotified,
				// and only when CheckCogsOnLevel(true) returns 4 and m_DareListStartNotified is
				// still false.
				if(MapManager.Instance.m_CurrentLevelPlayed.CheckCogsOnLevel(true) == 4 && !MapManager.Instance.m_CurrentLevelPlayed.m_DareListStartNotified && !MapManager.Instance.m_CurrentLevelPlayed.m_FourStartNotified)
				{
					AchievementsManager.Instance.DispatchTrigger(Triggers.ACHIEVED_FOUR_STARS, MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor);

					MapManager.Instance.m_CurrentLevelPlayed.m_FourStartNotified = true;
				}

				MessagingManager.Instance.QueueMessage(DefaultChannels.DARE_LIST, new DareListCompletedMessage(m_DareList));
			}
		}

		private bool LoadDarelistCompletion()
		{
			int completedDareItems = 0;
		    // Cleared first so the flag reflects only the current controllers.
		    m_DareListCompleted = false;

			// Loop all Dare item on the list, and count the done ones. 
			foreach(DareListController controller in m_DareListControllers)
			{
				if(controller.m_Complete)
				{
					completedDareItems++;
				}
			}

			// If completed dare items equals to tha number of items in the list and at least one dare was conpleted then the dare is completed
			if(completedDareItems > 0 && completedDareItems == m_DareListControllers.Count)
			{
				m_DareListCompleted = true;
				return true;
			}

			return false;
		}

		public void ResetIncompleteDare()
		{
			// Starts true and drops to false on any incomplete dare, so an empty list counts as
			// completed.
			m_DareListCompleted = true;

			foreach(DareListController c in m_DareListControllers)
			{
				if(!c.m_Complete)
				{
					c.ResetProgress();

					m_DareListCompleted = false;
				}
			}
		}

		public void Save()
		{
			foreach(DareListController c in m_DareListControllers)
			{
				c.SaveDareListAchievement();
			}
		}

		public void Load(int specificSlot = -1)
		{
			foreach(DareListController c in m_DareListControllers)
			{
				c.LoadDareListAchievement(specificSlot);
			}

			// Recomputes the completed flag from the loaded controllers without dispatching any
			// trigger or message.
			LoadDarelistCompletion();
		}

		public void Reset()
		{
			foreach(DareListController c in m_DareListControllers)
			{
				c.ResetDareListAchievement();
			}
		}
		#endregion
	}

}
