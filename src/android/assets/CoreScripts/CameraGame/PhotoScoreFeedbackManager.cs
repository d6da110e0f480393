/*
 * Listens on the camera-game messaging channel and turns a scored photo into on-screen feedback
 * markers and sound effects. A show event reduces the photo's environment elements to the best
 * entry per element type. Each surviving entry gets a marker carrying one grade for the whole
 * environment score, and ambient creatures play one sound per distinct tag. Each monster head
 * entry gets a marker graded from its pose score, or marked Repeated. Markers are kept in a list
 * so that remove and reset events can destroy them, and Start publishes the monster Awesome
 * threshold as a static value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CameraMode;
using CameraGame;
using Messaging;
using Messaging.EventSystem;
using Audio;

namespace CameraGame
{
	public class PhotoScoreFeedbackManager : MonoBehaviour
	{

		/// <summary>
		/// Matched against ambient-creature element tags to choose a sound; a tag other than these
		/// four plays nothing.
		/// </summary>
		public static string FISH_TAG_SOUND_FEEDBACK = "FISH";
		public static string RABBIT_TAG_SOUND_FEEDBACK = "RABBIT";
		public static string DUCK_TAG_SOUND_FEEDBACK = "DUCK";
		public static string CROW_TAG_SOUND_FEEDBACK = "CROW";

		public GameObject m_FeedbackPrefab;
		[SerializeField] [Header("Score Configuration")]
		private List<FeedbackScores> m_Environment;
		[SerializeField]
		private List<FeedbackScores> m_Monster;
		/// <summary>
		/// Threshold of the last m_Monster entry graded Awesome, set in Start; it stays 0 if no
		/// entry has that grade.
		/// </summary>
		public static int MONSTER_AWESOME_FEEDBACK_VALUE;

		/// <summary>
		/// Every marker currently on screen; remove and reset events destroy objects through this
		/// list.
		/// </summary>
		private List<PhotoScoreFeedback> m_Feedbacks;

		void Start()
		{
			m_Feedbacks = new List<PhotoScoreFeedback>();
			MONSTER_AWESOME_FEEDBACK_VALUE = GetGradeValue(PhotoScoreFeedback.m_Grade.Awesome);
		}

		void OnEnable()
		{
			MessagingManager.Instance.RegisterEvent( DefaultChannels.CAMERA_GAME, PhotoScoreFeedbackEvent.SHOW_FEEDBACK, ShowPhotoScoreFeedback);
			MessagingManager.Instance.RegisterEvent( DefaultChannels.CAMERA_GAME, PhotoScoreFeedbackEvent.REMOVE_FEEDBACK, RemovePhotoScoreFeedback);
			MessagingManager.Instance.RegisterEvent( DefaultChannels.CAMERA_GAME, PhotoScoreFeedbackEvent.RESET_FEEDBACK, ResetFeedbacks);
		}

		void OnDisable()
		{
			MessagingManager.Instance.UnregisterEvent( DefaultChannels.CAMERA_GAME, PhotoScoreFeedbackEvent.SHOW_FEEDBACK, ShowPhotoScoreFeedback);
			MessagingManager.Instance.UnregisterEvent( DefaultChannels.CAMERA_GAME, PhotoScoreFeedbackEvent.REMOVE_FEEDBACK, RemovePhotoScoreFeedback);		
			MessagingManager.Instance.UnregisterEvent( DefaultChannels.CAMERA_GAME, PhotoScoreFeedbackEvent.RESET_FEEDBACK, ResetFeedbacks);
		}

		private void RemovePhotoScoreFeedback(SimpleEvent evt)
		{
			PhotoScoreFeedbackEvent e = (PhotoScoreFeedbackEvent)evt;
			// Skips the removal when Start has not yet created the list.
			if (m_Feedbacks != null)
			{
				DestroyFeedback(e.m_Feedback);
			}
		}

		private void DestroyFeedback(PhotoScoreFeedback feedback)
		{
			m_Feedbacks.Remove(feedback);
			Destroy(feedback.gameObject);
		}

		private void ShowPhotoScoreFeedback(SimpleEvent evt)
		{
			PhotoScoreFeedbackEvent e = (PhotoScoreFeedbackEvent)evt;
			Photo photo = e.m_Photo;
			// Environment feedback, sounds included, is skipped for a photo flagged as an
			// environment repeat.
			if (photo.m_EnvironmentScoreInfo != null && !photo.m_EnvironmentRepeated)
			{
				PhotoScoreFeedback.m_Grade grade = GetEnvGrade(e.m_Photo.m_EnvironmentScore);
				foreach (ElementScoreInfo info in GetUsefulElementScoreInfo(photo.m_EnvironmentScoreInfo))
				{
					// Only types ordered at or after ENV_WHOOPSIE in the enum get a marker, so
					// whether ambient-creature entries get one depends on where
					// ENV_AMBIENT_CREATURE sits in that enum.
					if (info.elementType >= ElementScoreType.ENV_WHOOPSIE)
					{
						PhotoScoreFeedback feedback = CreateFeedback(info);
						// All environment markers share one grade derived from the photo's total
						// environment score, not from each element.
						feedback.Populate( grade, false );
						m_Feedbacks.Add(feedback);						
					}
				}

				if (photo.m_AmbienceCreature)
				{
					// Tags are deduplicated, so two fish in one photo play the fish sound once.
					foreach (string tag in GetNonRepeatedAmbienceCreatureScoreInfo(photo.m_EnvironmentScoreInfo))
					{
						if (tag == FISH_TAG_SOUND_FEEDBACK)
						{
							AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.LVL_FISH_PICTURED);
						}
						else if (tag == RABBIT_TAG_SOUND_FEEDBACK)
						{
							AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.LVL_RABBIT_PICTURED);
						}
						else if (tag == DUCK_TAG_SOUND_FEEDBACK)
						{
							AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.LVL_DUCK);
						}
						else if (tag == CROW_TAG_SOUND_FEEDBACK)
						{
							AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.LVL_CROW_PICTURED);
						}
					}
				}
			}

			if (e.m_Photo.m_MonsterHeadScoreInfo != null )
			{
				// The same index i reads m_MomentsPhoto and m_PoseScores, so those lists must line
				// up with m_MonsterHeadScoreInfo and be at least as long.
				for (int i = 0; i < e.m_Photo.m_MonsterHeadScoreInfo.Count; i++)
				{
					ElementScoreInfo info = e.m_Photo.m_MonsterHeadScoreInfo [i];
					// A null entry skips that head but keeps the index aligned with the parallel
					// lists.
					if (info == null)
					{
						continue;
					}

					PhotoScoreFeedback feedback = CreateFeedback(info);
					if(photo.m_MomentsPhoto[i].m_Repeated) {
						feedback.Populate( PhotoScoreFeedback.m_Grade.Repeated, true );
					} else {
						feedback.Populate( GetMonsterGrade(photo.m_PoseScores[i]), true );
					}					
					m_Feedbacks.Add(feedback);
				}
			}
		}

		private void ResetFeedbacks(SimpleEvent evt)
		{
			foreach (PhotoScoreFeedback feedbackItem in m_Feedbacks)
			{
				Destroy(feedbackItem.gameObject);
			}
			m_Feedbacks.Clear ();
		}
		
		/// <summary>
		/// Returns the distinct tags of ambient-creature entries in the order they first appear.
		/// </summary>
		private List<string> GetNonRepeatedAmbienceCreatureScoreInfo(List<ElementScoreInfo> infoList)
		{
			List<string> soundTagList = new List<string>();
			
			foreach(ElementScoreInfo info in infoList)
			{
				if (info.elementType == ElementScoreType.ENV_AMBIENT_CREATURE && !soundTagList.Contains(info.m_Tag))
				{
					soundTagList.Add(info.m_Tag);
				}
			}
			return soundTagList;
		}
		
		/// <summary>
		/// Keeps one entry per element type, for types from ENV_WHOOPSIE up to but not including
		/// BONUS_FIREWORKS, plus ENV_AMBIENT_CREATURE. The kept entry is the one with the largest
		/// ImageOnCameraValue, and on a tie the first one seen stays. Example: two entries of one
		/// type with values 0.3 then 0.6 leave the 0.6 entry. Output order follows dictionary
		/// enumeration.
		/// </summary>
		private List<ElementScoreInfo> GetUsefulElementScoreInfo(List<ElementScoreInfo> infoList)
		{
			List<ElementScoreInfo> scoreList = new List<ElementScoreInfo>();
			Dictionary<int, ElementScoreInfo> elementScores = new Dictionary<int, ElementScoreInfo>();

			foreach (ElementScoreInfo info in infoList)
			{
				if ((info.elementType >= CameraMode.ElementScoreType.ENV_WHOOPSIE && info.elementType < CameraMode.ElementScoreType.BONUS_FIREWORKS) || info.elementType == CameraMode.ElementScoreType.ENV_AMBIENT_CREATURE)
				{
					if (!elementScores.ContainsKey((int)info.elementType))
					{
						elementScores.Add((int)info.elementType, info);
					}
					else if (elementScores[(int)info.elementType].ImageOnCameraValue < info.ImageOnCameraValue) 
					{
						elementScores[(int)info.elementType] = info;
					}
				}
			}

			foreach (ElementScoreInfo info in elementScores.Values)
			{
				scoreList.Add(info);
			}
			return scoreList;
		}

		/// <summary>
		/// Picks the configured entry with the highest threshold not above poseScore; because of
		/// &gt;=, equal thresholds go to the later entry. Example: thresholds 10, 50 and 100, pose
		/// 70: 10 is taken, then 50, and 100 fails, so the grade set for 50 is returned. If no
		/// threshold qualifies, the grade of a freshly constructed FeedbackScores is returned.
		/// </summary>
		private PhotoScoreFeedback.m_Grade GetMonsterGrade(int poseScore)
		{
			FeedbackScores score = new FeedbackScores();
			foreach (FeedbackScores element in m_Monster) 
			{
				if (poseScore >= element.m_ScoreValue && element.m_ScoreValue >= score.m_ScoreValue)
				{
					score = element;
				}
			}
			return score.m_ScoreGrade;
		}

		/// <summary>
		/// Same highest-qualifying-threshold search as GetMonsterGrade, over the environment table.
		/// </summary>
		private PhotoScoreFeedback.m_Grade GetEnvGrade(int envScore)
		{
			FeedbackScores score = new FeedbackScores();
			foreach (FeedbackScores element in m_Environment) 
			{
				if (envScore >= element.m_ScoreValue && element.m_ScoreValue >= score.m_ScoreValue)
				{						
					score = element;
				}
			}
			return score.m_ScoreGrade;
		}

		/// <summary>
		/// Searches only the monster table; when several entries share the grade the last one wins,
		/// and 0 is returned when none match.
		/// </summary>
		private int GetGradeValue(PhotoScoreFeedback.m_Grade grade)
		{
			int val = 0;
			foreach (FeedbackScores element in m_Monster) 
			{
				if (element.m_ScoreGrade == grade)
				{
					val = element.m_ScoreValue;
				}
			}
			return val;
		}

		/// <summary>
		/// Parents the new marker under this object, resets its local scale and position, then
		/// anchors it to the scored element's transform.
		/// </summary>
		private PhotoScoreFeedback CreateFeedback(ElementScoreInfo info)
		{
			GameObject feedbackObject = (GameObject)GameObject.Instantiate(m_FeedbackPrefab);
			feedbackObject.transform.SetParent(this.transform);
			feedbackObject.transform.localScale = Vector3.one;
			feedbackObject.transform.localPosition = Vector3.zero;

			PhotoScoreFeedback feedback = feedbackObject.GetComponent<PhotoScoreFeedback>();
			feedback.SetAnchorPosition(info.transform);

			return feedback;
		}
	}
}
