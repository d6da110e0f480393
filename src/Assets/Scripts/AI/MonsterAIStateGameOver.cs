/*
 * Plays the state's animation and makes the monster walk away from the camera at the state's
 * navmesh speed.
 */
using UnityEngine;

public class MonsterAIStateGameOver : MonsterAIStateGeneric {

	public MonsterAIStateGameOver ()
	{
	}

	public override void Enter (GenericStateMachine.GameEntity entity)
	{
		base.Enter (entity);
		
		Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.MONSTER_ANIMATION_EVENTS,Messaging.EventSystem.MonsterAnimationEvent.PLAY_ANIMATION_EVENT,new Messaging.EventSystem.MonsterAnimationEvent(m_StateDescriptor, m_MonsterController));

		m_MonsterController.SetNavmeshSpeed( m_StateDescriptor.navMeshSpeed );
	}

	void Start () {
	
	}
	
	public override void Update (GenericStateMachine.GameEntity entity) {
		base.Update(entity);

		// Each frame the target is 10 units from the monster, along the horizontal direction away
		// from the camera. Example: a monster at (0,0,5) and a camera at (0,2,0) give (0,-2,5),
		// flattened to (0,0,5) and normalized to (0,0,1), so the target is (0,0,15).
		Vector3 direction = this.m_MonsterController.transform.position - CameraController.Instance.mainCamera.transform.position;
		direction.y = 0.0f;
		direction.Normalize();
		direction *= 10.0f;

		m_MonsterController.SetTarget( this.m_MonsterController.transform.position + direction );
	}
}
