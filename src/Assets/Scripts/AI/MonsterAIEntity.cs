/*
 * Gives the monster entity a slot for a targeted interactive item.
 */
using UnityEngine;
using GenericStateMachine;

public class MonsterAIEntity : GameEntity
{
	public GameObject m_TargetInteractableItem;

	public override void Awake()
	{
		base.Awake();
	}
}
