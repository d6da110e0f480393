/*
 * Plain class, not a MonoBehaviour, so Unity never calls its Start or Update.
 */
using UnityEngine;

public class ProgressionUnlockUtilities
{
    #region MonoBehaviour

    private void Start()
    {
    
    }

    private void Update()
    {
    
    }
    #endregion
}
