/*
 * Asset holding one achievement or dare definition: display text and icons, the progress total and
 * step, and the trigger, argument and condition that AchievementController tests against.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Achievements
{
	public class AchievementDescriptor : ScriptableObject 
	{
		[Header("Basic info")]
		public string 		m_AchievementID;
		public string       m_Title;
		public string       m_Description;
		
		[Header("Progress")]
		public int          m_TotalProgress;
		/// <summary>
		/// Added to progress on each passing test; the achievement completes once progress reaches
		/// m_TotalProgress.
		/// </summary>
		public int          m_StepProgress;

		[Header("Imagery")]
		public Sprite       m_Icon;
		public Sprite       m_IconDetail;

		//Trigger
		[Header("Trigger and Argument")]
		public Triggers 	m_Trigger;

		public enum AchievementArgumentType
		{
			ANYTHING = 0,
			INT,
			STRING,
			OBJECT,
			OBJECTS,
			STRINGS,
			/// <summary>
			/// TestAchievementCompletion has no case for this value as an argument type.
			/// </summary>
			COUNT
		};

		[HideInInspector]
		public AchievementArgumentType 	m_ArgumentType;
		[HideInInspector]
		public int 						m_ArgumentInt;
		[HideInInspector]
		public string 					m_ArgumentString;
		[HideInInspector]
		public Object 					m_ArgumentObject;
		[HideInInspector]
		public bool						m_RemoveTriggeredArgument;

		[HideInInspector]
		public List<Object> 			m_ArgumentObjectList;
		[HideInInspector]
		public List<string> 			m_ArgumentTagList;

		public enum AchievementConditions
		{
			EQUAL 		= 0,
			EQUAL_OR_GREATER,
			EQUAL_OR_LESS,
			CONTAINS,
			CONTAINS_ONE,
			NOT_CONTAINS
		};

		[HideInInspector]
		public AchievementConditions 	m_ArgumentCondition;
	}
}
