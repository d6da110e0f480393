/*
 * Switches the stored button animator back on when EnableButtonAnimator is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemsScreen : MonoBehaviour
{
    [SerializeField]
    private Animator m_buttonAnimator;
    
    public void EnableButtonAnimator()
    {
        m_buttonAnimator.enabled = true;
    }
}
