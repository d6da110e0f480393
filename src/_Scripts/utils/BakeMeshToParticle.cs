/*
 * Bakes the skinned mesh's current pose into workingMesh at most once per updateRate seconds, for
 * example every 0.05 s, skipping the frames between; nothing happens without a skinned renderer.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(ParticleSystem))]
public class BakeMeshToParticle : MonoBehaviour
{
    public SkinnedMeshRenderer skinnedMeshRenderer;
    public Mesh workingMesh;
    public float updateRate = 0.05f;

    float lastUpdate;
    Vector3[] vertices;

    void Reset()
    {
    }

    void LateUpdate()
    {
        if (Time.time - lastUpdate > updateRate && skinnedMeshRenderer != null)
        {
            skinnedMeshRenderer.BakeMesh(workingMesh);
            lastUpdate = Time.time;
        }
    }
}
