/*
 * On entering, plays the state's animation and makes the first film the film manager offers this
 * monster the entity's target item. If no film is offered, it clears the target and ends the state
 * at once, so any later state reading the target sees null.
 */
using UnityEngine;
using System.Collections.Generic;

using InteractiveObjects;

public class MonsterAIStateAquireInteractObject : MonsterAIStateGeneric {

	public MonsterAIStateAquireInteractObject ()
	{
	}

	public override void Enter (GenericStateMachine.GameEntity entity)
	{
		base.Enter (entity);
		
		Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.MONSTER_ANIMATION_EVENTS,Messaging.EventSystem.MonsterAnimationEvent.PLAY_ANIMATION_EVENT,new Messaging.EventSystem.MonsterAnimationEvent(m_StateDescriptor, m_MonsterController));

		SelectCollectibleItem();
	}

	void SelectCollectibleItem()
	{
		List<InteractiveObjectFilm> films = FilmManager.mInstance.GetAvailableFilms(m_MonsterController);

		if ( films.Count > 0 )
		{
			// get first
			m_MyEntity.m_TargetInteractableItem = films[0].gameObject;
		}

		else
		{
			m_MyEntity.m_TargetInteractableItem = null;
			EndState();
		}
	}
}
