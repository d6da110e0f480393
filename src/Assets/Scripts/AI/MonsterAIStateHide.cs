/*
 * Sends the monster to the nearest object tagged as a hiding place, chosen once on entry.
 */
using UnityEngine;

public class MonsterAIStateHide : MonsterAIStateGoToTarget {

	public MonsterAIStateHide ()
	{
	}

	public override void Enter (GenericStateMachine.GameEntity entity)
	{
		base.Enter (entity);
		
		SetTarget( FindNearestHidingPoint() );
	}

	/// <summary>
	/// Compares all tagged objects by straight-line distance, and a tie keeps the earliest one in
	/// the array. With no tagged objects it returns the monster's own position, so the monster
	/// stays where it is.
	/// </summary>
	private Vector3 FindNearestHidingPoint()
	{
		GameObject[] hidingPlaces = GameObject.FindGameObjectsWithTag (Tags.HidingPlace);

		Vector3 nearstHidingPlace = m_MonsterController.transform.position;
		
		if ( hidingPlaces.Length > 0 )
		{
			Vector3 currentClosestHidingPlace = hidingPlaces[0].transform.position;
			
			float distance = Vector3.Distance(m_MonsterController.transform.position, currentClosestHidingPlace);
			
			foreach (GameObject hidingPlace in hidingPlaces)
			{
				float newDistance = Vector3.Distance( m_MonsterController.transform.position, hidingPlace.transform.position);
				
				if ( newDistance < distance)
				{
					distance = newDistance;
					currentClosestHidingPlace = hidingPlace.transform.position;
				}
			}

			nearstHidingPlace = currentClosestHidingPlace;
		}

		return nearstHidingPlace;
	}
}
