/*
 * Switches a loading graphic between a silhouette and the full monster. Show(true) shows the
 * monster and hides the silhouette, Show(false) does the reverse, and nothing happens unless both
 * are assigned.
 */
using UnityEngine;

namespace UISystem.Screens
{
    public class LoadingAssets : MonoBehaviour
    {

        public GameObject m_MonsterSilhouete;
        public GameObject m_Monster;

        public void Show(bool monster)
        {
            if(m_MonsterSilhouete != null && m_Monster != null)
            {
                m_MonsterSilhouete.SetActive(!monster);
                m_Monster.SetActive(monster);
            }
        }
        
    }
}
