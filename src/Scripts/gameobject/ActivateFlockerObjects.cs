/*
 * Calls Initialize on every assigned flocking object, either through EnableFlockers or when the C
 * key is pressed in Update.
 */
using UnityEngine;

public class ActivateFlockerObjects : MonoBehaviour
{
    public ObjectFlocking[] FlockerObjects;

    public void EnableFlockers()
    {
        for (int i = 0; i < FlockerObjects.Length; i++)
        {
            FlockerObjects[i].Initialize();
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            EnableFlockers();
        }
    }
}
