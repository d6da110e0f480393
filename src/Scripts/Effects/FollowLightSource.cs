/*
 * Each frame, copies lightSource's world position into the _LightPosition vector of this object's
 * renderer material; the w component stays zero.
 */
using UnityEngine;

public class FollowLightSource : MonoBehaviour
{
    public GameObject lightSource;
	
	// Update is called once per frame
	void Update ()
    {
        renderer.material.SetVector("_LightPosition", new Vector4(lightSource.transform.position.x, lightSource.transform.position.y, lightSource.transform.position.z));
	}
}
