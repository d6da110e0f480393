/*
 * Builds one slot per collectible item and marks them from both ends: player-owned slots from the
 * first forward, monster-owned from the last backward. Calling Init again destroys the previous
 * slots first.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoyaleCollectibleItemController : MonoBehaviour {
	public GameObject m_CollectibleItemSlotPrefab;
	private List<RoyaleCollectibleItemSlot> m_CollectibleItemSlots;
	private int m_TotalCollectibleItems;

	public void Init(int fruitTotal) {
		if(m_CollectibleItemSlots != null) {
			Clear();
		}

		m_TotalCollectibleItems = fruitTotal;

		m_CollectibleItemSlots = new List<RoyaleCollectibleItemSlot>();
		for(int i=0 ; i<fruitTotal ; ++i) {
			GameObject slotObject = Object.Instantiate(m_CollectibleItemSlotPrefab);
			slotObject.transform.parent = this.gameObject.transform;
			slotObject.transform.localScale = new Vector3(1,1,1);

			Vector3 newPos = slotObject.transform.localPosition;
			// Only z is reset to 0, so the slot lies flat in the parent's plane.
			newPos.z = 0;

			slotObject.transform.localPosition = newPos;

			m_CollectibleItemSlots.Add( slotObject.GetComponent<RoyaleCollectibleItemSlot>() );
		}
	}

	private void Clear() {
		foreach(RoyaleCollectibleItemSlot collectibleItemSlot in m_CollectibleItemSlots) {
			Destroy(collectibleItemSlot.gameObject);
		}

		m_CollectibleItemSlots.Clear();
	}

	public void UpdateCollectibleItems(int playerCollectibleItems, int monsterCollectibleItems) {
		for( int index=0 ; index<playerCollectibleItems ; ++index ) {
			m_CollectibleItemSlots[index].MarkPlayer();
		}

		// Counts last down from the final slot until it passes index total minus monster count;
		// e.g. with a total of 5 and a monster count of 2, slots 4 and 3 are marked.
		for( int index=(m_TotalCollectibleItems-monsterCollectibleItems), last=m_TotalCollectibleItems-1 ; index <= last ; --last ) {
			m_CollectibleItemSlots[last].MarkMonster();
		}
	}
}
