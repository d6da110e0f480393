/*
 * Tracks one achievement's progress for the current save slot and decides whether a game trigger
 * counts toward it. The pattern shown in DareListManager is to call TestAchievementCompletion with
 * a trigger and argument and, on true, call ProgressUp. ProgressUp adds the descriptor's step and,
 * once the total is reached, marks the achievement complete, dispatches ACHIEVEMENT_COMPLETE and
 * reports through FMGooglePlayServicesManager, then saves. Progress, the notification-viewed flag,
 * the complete flag and the already-counted tag list are written to SLOT storage under keys built
 * from the descriptor title. LoadAchievement reads them back and ResetAchievement deletes them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Messaging;
using Messaging.EventSystem;
using AchievementEventSystem;
using FindingMonstersSaveManager;
using Encyclopedia;

namespace Achievements
{
	public class AchievementController 
	{
		/// <summary>
		/// Definition this controller tests against; its title also forms every save key.
		/// </summary>
		public AchievementDescriptor 	m_Descriptor;
		/// <summary>
		/// Grows by m_StepProgress on each passing test and is not capped at m_TotalProgress.
		/// </summary>
		public int 						m_CurrentProgress;
		/// <summary>
		/// Once true, TestAchievementCompletion rejects every trigger; ResetProgress leaves it
		/// unchanged.
		/// </summary>
		public bool 					m_Complete;
		public bool						m_NotificationViewed;

		/// <summary>
		/// Descriptor tags already counted by a STRINGS test when m_RemoveTriggeredArgument is set;
		/// later tests skip them, so each counts once until ResetProgress clears the list.
		/// </summary>
		public List<string> 			m_TriggeredTagList;

		public AchievementController(AchievementDescriptor descriptor)
		{
			m_Descriptor 		= descriptor;
			m_Complete			= false;
			m_CurrentProgress   = 0;

			m_TriggeredTagList  = new List<string>();
		}

		public virtual void ProgressUp()
		{
			// With a total of 10 and a step of 5, the second passing test brings progress to 10
			// and completes the achievement.
			m_CurrentProgress += m_Descriptor.m_StepProgress;
			UpdateAchievement();
		}

		public virtual void ResetProgress()
		{
			m_CurrentProgress = 0;
			m_TriggeredTagList.Clear();
			SaveAchievement();
		}

		private void UpdateAchievement()
		{
			// Uses >= rather than == so a step that overshoots the total still completes.
			if(m_CurrentProgress >= m_Descriptor.m_TotalProgress)
			{
				CompleteAchievement();
			}

			// Saving after completion keeps the stored complete flag in step with m_Complete.
			SaveAchievement();
		}

		/// <summary>
		/// 0 maps to false and any other value to true; used for the notification-viewed flag.
		/// </summary>
		public bool IntToBool(int value)
		{ 
			return (value == 0) ? false : true;
		}

		public int BoolToInt(bool value) 
		{ 
			return value ? 1 : 0;
		}

		#region List Conversions

		string StringFromStringList(List<string> list)
		{
			// Pipe-joined for storage, so ["Red","Blue"] becomes "Red|Blue"; tags must not contain
			// '|' to survive the round trip.
			return string.Join("|", list.ToArray());	
		}

		List<string> StringListFromString(string s)
		{
			// An empty stored string splits into a one-element list holding an empty string, not
			// an empty list.
			return s.Split('|').ToList();	
		}

		#endregion

		#region Save/Load
		
		public void SaveAchievement()
		{
			// Spaces are stripped from the title, so a title "First Catch" gives the key
			// AchievementProgressFirstCatch.
			string progressKey = "AchievementProgress" + m_Descriptor.m_Title.Replace(" ", string.Empty);

			SaveManager.Instance.SaveInt(progressKey, m_CurrentProgress, SaveManager.SaveType.SLOT);
	
			// Unlike the other three keys, this one keeps the title's spaces; LoadAchievement and
			// ResetAchievement build it the same way, so all three must change together.
			string notificationViewedKey = EncyclopediaNotificationType.ACHIEVEMENT.ToString() + m_Descriptor.m_Title;
	
			SaveManager.Instance.SaveInt(notificationViewedKey, BoolToInt(m_NotificationViewed), SaveManager.SaveType.SLOT);

			progressKey = "AchievementComplete" + m_Descriptor.m_Title.Replace(" ", string.Empty);
			SaveManager.Instance.SaveInt(progressKey, System.Convert.ToInt32(m_Complete), SaveManager.SaveType.SLOT);

			progressKey = "AchievementTriggeredArguments" + m_Descriptor.m_Title.Replace(" ", string.Empty);
			SaveManager.Instance.SaveString(progressKey, StringFromStringList(m_TriggeredTagList), SaveManager.SaveType.SLOT);
		}

		/// <summary>
		/// Reads back the four values SaveAchievement writes, passing 0 or an empty string as the
		/// fallback for each.
		/// </summary>
		public void LoadAchievement()
		{
			string progressKey = "AchievementProgress" + m_Descriptor.m_Title.Replace(" ", string.Empty);
			m_CurrentProgress = SaveManager.Instance.LoadInt(progressKey, 0, SaveManager.SaveType.SLOT);

			string notificationViewedKey = EncyclopediaNotificationType.ACHIEVEMENT.ToString() + m_Descriptor.m_Title;
			m_NotificationViewed = IntToBool(SaveManager.Instance.LoadInt(notificationViewedKey, 0, SaveManager.SaveType.SLOT));

			progressKey = "AchievementComplete" + m_Descriptor.m_Title.Replace(" ", string.Empty);
			m_Complete = System.Convert.ToBoolean(SaveManager.Instance.LoadInt(progressKey, 0,  SaveManager.SaveType.SLOT));

			progressKey = "AchievementTriggeredArguments" + m_Descriptor.m_Title.Replace(" ", string.Empty);
			m_TriggeredTagList = StringListFromString(SaveManager.Instance.LoadString(progressKey, string.Empty,  SaveManager.SaveType.SLOT));

			// Runs after every field is loaded, so the sync sees the restored progress and
			// complete flag.
			FMGooglePlayServicesManager.Instance.SyncAchievement(this);
		}


		/// <summary>
		/// Deletes the same four keys SaveAchievement writes; the in-memory fields keep their
		/// values.
		/// </summary>
		public void ResetAchievement()
		{
			string progressKey = "AchievementProgress" + m_Descriptor.m_Title.Replace(" ", string.Empty);
			SaveManager.Instance.DeleteKey(progressKey, SaveManager.SaveType.SLOT);
	
			string notificationViewedKey = EncyclopediaNotificationType.ACHIEVEMENT.ToString() + m_Descriptor.m_Title;
			SaveManager.Instance.DeleteKey(notificationViewedKey, SaveManager.SaveType.SLOT);

			progressKey = "AchievementComplete" + m_Descriptor.m_Title.Replace(" ", string.Empty);
			SaveManager.Instance.DeleteKey(progressKey, SaveManager.SaveType.SLOT);

			progressKey = "AchievementTriggeredArguments" + m_Descriptor.m_Title.Replace(" ", string.Empty);
			SaveManager.Instance.DeleteKey(progressKey, SaveManager.SaveType.SLOT);
		}
		#endregion

		private void CompleteAchievement()
		{
			m_Complete = true;
			// m_Complete is set before the dispatch, so listeners reading this controller see it
			// as complete.
			MessagingManager.Instance.DispatchEvent(DefaultChannels.ACHIEVEMENTS, AchievementEvent.ACHIEVEMENT_COMPLETE, new AchievementEvent(this));
			
			FMGooglePlayServicesManager.Instance.CompleteAchievement (FMGooglePlayServicesManager.Instance.GetGoogleAchievement (this));
		}

		/// <summary>
		/// Returns whether the trigger and argument satisfy the descriptor; only the STRINGS case
		/// changes state, by recording the matched tags.
		/// </summary>
		public bool TestAchievementCompletion(Triggers trigger, object argument)
		{
			if(m_Complete)
			{
				return false;
			}

			if(trigger == m_Descriptor.m_Trigger)
			{
				object helperArgument = null;
				bool result = false;

				switch(m_Descriptor.m_ArgumentType)
				{
					// ANYTHING passes on a trigger match alone, without looking at the argument or
					// the condition.
					case AchievementDescriptor.AchievementArgumentType.ANYTHING:
						return true;
					case AchievementDescriptor.AchievementArgumentType.INT:
						helperArgument = m_Descriptor.m_ArgumentInt;
					break;
					case AchievementDescriptor.AchievementArgumentType.STRING:
						// Both sides are upper-cased, so EQUAL and CONTAINS compare
						// case-insensitively.
						argument = (argument as string).ToUpper();
						helperArgument = m_Descriptor.m_ArgumentString.ToUpper();
					break;
					case AchievementDescriptor.AchievementArgumentType.OBJECT:
						helperArgument = m_Descriptor.m_ArgumentObject;
					break;
					case AchievementDescriptor.AchievementArgumentType.OBJECTS:
						// Intersect uses default equality and yields distinct items. CONTAINS
						// needs every descriptor object to be present: descriptor [A,B] against
						// received [A,B,C] gives 2 == 2 and passes. CONTAINS_ONE needs any
						// overlap, and any other condition leaves result false.
						List<object> receivedObjects = ConvertObjectToObjectList(argument);
						List<object> argumentObjects = ConvertObjectToObjectList(m_Descriptor.m_ArgumentObjectList);
						List<object> objectsIntersect = receivedObjects.Intersect(argumentObjects).ToList();

						if (m_Descriptor.m_ArgumentCondition.Equals (AchievementDescriptor.AchievementConditions.CONTAINS)) 
							result = (objectsIntersect.Count == argumentObjects.Count);
						else if (m_Descriptor.m_ArgumentCondition.Equals (AchievementDescriptor.AchievementConditions.CONTAINS_ONE)) 
							result = (objectsIntersect.Count > 0);

						return result;
					case AchievementDescriptor.AchievementArgumentType.STRINGS:
						// Each received tag is compared case-insensitively with descriptor tags
						// not yet matched and not in m_TriggeredTagList; a matched tag is removed
						// from argumentTagLeft so it counts only once.
						List<string> argumentTags = ConvertObjectToTagList(argument);
						List<string> argumentTagList = m_Descriptor.m_ArgumentTagList;
						List<string> argumentTagLeft = new List<string>(argumentTagList);
						List<string> argumentTagMatchs = new List<string>();
						int numArgumentTags = argumentTags.Count;
						int numMatchTags = argumentTagList.Count;
						int numArgumentTagLeft = argumentTagLeft.Count;
						int numMatches = 0;

						//Iterate argument tags 
						for (int j = 0; j < numArgumentTags; ++j)
						{
							// Stops once every descriptor tag has matched, since no further match
							// is possible.
							if (numMatches >= numMatchTags)
								break;

							//Found match Tag, reduce iteration
							for (int m = 0; m < numArgumentTagLeft; ++m)
							{
								string match = argumentTagLeft[m];

								if (string.Compare(argumentTags[j], match, true) == 0 && !m_TriggeredTagList.Contains (match)) 
								{
									argumentTagMatchs.Add (match);
									argumentTagLeft.RemoveAt (m);
									numArgumentTagLeft--;
									numMatches++;
									break;
								}
							}
						}
						
						// With descriptor tags [RED, GREEN] and received [red, blue], numMatches
						// is 1, so CONTAINS fails (1 != 2), CONTAINS_ONE passes, and NOT_CONTAINS
						// passes (1 < 2).
						if (m_Descriptor.m_ArgumentCondition.Equals (AchievementDescriptor.AchievementConditions.CONTAINS)) 
							result = (numMatches == numMatchTags);
						else if (m_Descriptor.m_ArgumentCondition.Equals (AchievementDescriptor.AchievementConditions.CONTAINS_ONE)) 
							result = (numMatches > 0);
						else if (m_Descriptor.m_ArgumentCondition.Equals (AchievementDescriptor.AchievementConditions.NOT_CONTAINS))
							result = (numMatches < numMatchTags);

						// Matched tags are recorded only on success, so a failed test leaves them
						// available for later tests.
						if (result && m_Descriptor.m_RemoveTriggeredArgument) 
							m_TriggeredTagList.AddRange(argumentTagMatchs);
						
						return result;
				}

				// Reached only by INT, STRING and OBJECT; a condition without a case here falls
				// through to the final false.
				switch(m_Descriptor.m_ArgumentCondition)
				{
					case AchievementDescriptor.AchievementConditions.EQUAL:
						// Static object.Equals, so boxed ints compare by value and strings by
						// content.
						return Equals(argument, helperArgument);
					case AchievementDescriptor.AchievementConditions.EQUAL_OR_GREATER:
					 	// The casts assume both values are ints, which holds for the INT argument
					 	// type.
					 	return ((int)argument >= (int)helperArgument);
					case AchievementDescriptor.AchievementConditions.EQUAL_OR_LESS:
						return ((int)argument <= (int)helperArgument);
					case AchievementDescriptor.AchievementConditions.CONTAINS:
						// Substring test of the upper-cased descriptor string within the
						// upper-cased received string.
						return ((argument as string).Contains(helperArgument.ToString()));
				}
			}

			return false;
		}

		private List<string> ConvertObjectToTagList(object tags)
		{
			List<string> result = new List<string>();
			// Strings are checked before IEnumerable because a string is itself enumerable and
			// would otherwise be split into characters.
			if(tags is string)
			{
				result.Add(tags.ToString());
			}
			else if(tags is IEnumerable)
			{
				// Each element is turned into text with ToString.
				IEnumerator o = (tags as IEnumerable).GetEnumerator();

				while(o.MoveNext())
				{
					result.Add(o.Current.ToString());
				}
			}

			return result;
		}

		private List<object> ConvertObjectToObjectList(object obj)
		{
			List<object> objList = new List<object>();

			// There is no string check here, so a string argument becomes a list of its
			// characters.
			if(obj is IEnumerable)
			{
				IEnumerator o = (obj as IEnumerable).GetEnumerator();

				while(o.MoveNext())
				{
					objList.Add(o.Current);
				}
			}
			else
			{
				// A single non-enumerable value, including null, becomes a one-item list.
				objList.Add(obj);
			}

			return objList;
		}
	}	
}
