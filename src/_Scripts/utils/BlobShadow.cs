using UnityEngine;

//Provide ability to use a "fake" shadow in the monster object.
//The shadow is a gameObject with a mesh from a quad object, and the "Shadow.shader", at ground level positions.

public class BlobShadow : MonoBehaviour {
    public Transform ShadowCaster;
    public float yPos = 0.01f;
	// Update is called once per frame
	void Update () {
        // Follows the caster on x and z but keeps a fixed world height, so the shadow stays put
        // when the caster rises.
        transform.position = new Vector3(ShadowCaster.position.x, yPos, ShadowCaster.position.z);
	}
}
