/*
 * Holds the items a monster reacts to; ZoneController matches object names against them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterData : MonoBehaviour {
	public List<GameObject> interactionItems;
}
