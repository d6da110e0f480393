/*
 * Spins the attached UI element clockwise at speed degrees per second, scaled by frame time; the
 * object must have a RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingRotate : MonoBehaviour
{
    RectTransform rectTransform;
    public float speed = 750f;

    void Start()
    {
        rectTransform = (RectTransform)transform;
    }

    void Update()
    {
        rectTransform.Rotate(Vector3.forward, this. speed * Time.deltaTime * -1);
    }
}
