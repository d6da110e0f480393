/*
 * Asset holding a list of monster feedback type and effect pairs.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterFeedbackDescriptor : ScriptableObject
{
	public List<MonsterFeedback> feedbacks;
}
