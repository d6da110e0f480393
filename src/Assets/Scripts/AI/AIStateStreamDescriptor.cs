using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A stream of states a monster plays one after the other; once done or interrupted it rests coolDown seconds before it can be picked again.
/// </summary>
public class AIStateStreamDescriptor : ScriptableObject
{
	public List<AIStateDescriptor> stateStream;
	public float coolDown;
}
