/*
 * Moves the monster toward the camera sweet spot found by the monster manager. The spot is
 * recomputed on entry and again in every LateUpdate so the target follows the camera, and leaving
 * the state stops the monster.
 */
using UnityEngine;

public class MonsterAIStateChaseCamera : MonsterAIStateGoToTarget {

	public MonsterAIStateChaseCamera ()
	{
	}

	public override void Enter (GenericStateMachine.GameEntity entity)
	{
		base.Enter (entity);
		
		SetTarget( MonsterManager.Instance.FindCameraSweetSpot(this.m_MonsterController.gameObject ) );
	}

	void Start () {
	
	}
	
	public override void LateUpdate (GenericStateMachine.GameEntity entity) {
		base.LateUpdate(entity);

		SetTarget( MonsterManager.Instance.FindCameraSweetSpot(this.m_MonsterController.gameObject ) );
	}

	public override void Exit (GenericStateMachine.GameEntity entity)
	{
		base.Exit (entity);
		
		m_MonsterController.StopMonsterMovement();
	}
}
