using UnityEngine;

namespace Inventory
{
    /// <summary>
    /// This class contains all the necessary properties for a CollectableFilm Entity.
    /// </summary>
    public class CollectableFilmDescriptor : ScriptableObject
    {
        /// <summary>
        /// The object this descriptor supplies for a collectable film entity.
        /// </summary>
        public GameObject m_Item;
    }
}
