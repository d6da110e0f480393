/*
 * Keeps lightmap texture pairs serialized on a scene object and installs them as the active scene
 * lightmaps when the object starts. StoreLightmaps fills the serialized array from the currently
 * active lightmaps. Start later rebuilds LightmapData entries from that array in the same order,
 * so each entry keeps its index.
 */
using UnityEngine;


/// <summary>
/// Associa um desing de level a uma Scene e seus lightmaps.
/// </summary>
public class LevelSettings : MonoBehaviour
{
    [System.Serializable]
    public struct LightmapTextures
    {
        public Texture2D lightmapNear;
        public Texture2D lightmapFar;
    }

    public LightmapTextures[] lightmaps;

    public void Start()
    {
        LightmapData[] lightmaps = new LightmapData[this.lightmaps.Length];

        for (int i = 0; i < this.lightmaps.Length; i++)
        {
            lightmaps[i] = new LightmapData();
            lightmaps[i].lightmapFar = this.lightmaps[i].lightmapFar;
            lightmaps[i].lightmapNear = this.lightmaps[i].lightmapNear;
        }
        // Assigning replaces the whole lightmap list, so an empty serialized array leaves the
        // scene with no lightmaps.
        LightmapSettings.lightmaps = lightmaps;
    }

    public void StoreLightmaps()
    {
        LightmapTextures[] lightmaps = new LightmapTextures[LightmapSettings.lightmaps.Length];
        for (int i = 0; i < lightmaps.Length; i++)
        {
            lightmaps[i].lightmapFar = LightmapSettings.lightmaps[i].lightmapFar;
            lightmaps[i].lightmapNear = LightmapSettings.lightmaps[i].lightmapNear;
        }
        this.lightmaps = lightmaps;
    }
}
