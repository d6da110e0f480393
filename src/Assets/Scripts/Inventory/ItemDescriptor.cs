/*
 * Defines item assets as ScriptableObjects. Each item has a name, a type and a set of skins, and
 * each skin holds an index, a whoopsie flag, the levels it requires, a sprite and a prefab.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Inventory
{
    [System.Serializable]
    public class ItemDescriptor : ScriptableObject
    {
        public string m_ItemName;
        public ItemType m_Type;
        public ItemSkinDescriptor m_ItemSkin;
    }

    [System.Serializable]
    public class ItemSkinDescriptor
    {
        public List<ItemSkin> m_Skins;
    }

    [System.Serializable]
    public class ItemSkin
    {
        public int m_SkinIndex;
        public bool m_Whoopsie;
        public List<LevelDescriptor> m_LevelsRequired;
        public Sprite m_Image;
        public GameObject m_Item;
    }
}
