/*
 * Holds inspector references of several Unity types and has no behaviour of its own.
 */
using UnityEngine;

public class TestScript : MonoBehaviour     {

    public GameObject ref1, ref2, ref3;
    public Collider col1;
    public Rigidbody rigid;
    public Bounds bounds;
    public Quaternion quat;
}
