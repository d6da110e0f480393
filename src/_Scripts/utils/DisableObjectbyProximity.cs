/*
 * Each frame deactivates targetObject while it is within distance of this object and reactivates
 * it otherwise; a distance of zero hides it only when both positions coincide.
 */
using UnityEngine;

public class DisableObjectByProximity : MonoBehaviour {
    public GameObject targetObject;
    public float distance;

    private void Start()
    {
     
    }

    private void Update()
    {
        if (Vector3.Distance(targetObject.transform.position, transform.position) <= distance)
        {
            targetObject.SetActive(false);
        }
        else
        {
            targetObject.SetActive(true);
        }
    }
}
