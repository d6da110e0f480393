/*
 * Enums classifying lore entries and progression kinds, neither of which sets explicit values.
 */
using UnityEngine;
using Messaging;
namespace GameProgress
{
	public enum LoreType
	{
		WORLD,
		LEVEL,
		CAST,
		MASK,
		DIALOGUE,
		VIDEO
	}

	public enum ProgressionType
	{
		STORY_ITEM,
		COG_ITEM,
		LEVEL,
		WORLD,
		BOSS,
		WHOOPSIE_MASK,
		STORY,
		ACHIEVEMENT,
		LORE,
		HINT_TIP
	}
}
