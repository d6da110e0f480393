/*
 * Serializable pairing of a prefab with its inventory item type.
 */
using System;
using UnityEngine;

namespace InteractiveObjects
{
    [Serializable]
    public class InteractiveObjectDescriptor
    {
        public GameObject mObjectPrefab;
        public Inventory.ItemType mItemType;
    }
}
