// Stand-in for FMODAsset, the legacy FMOD Studio Unity integration's event asset: a ScriptableObject naming one event
// by path ("event:/...") and id (GUID string).
using UnityEngine;

public class FMODAsset : ScriptableObject
{
	public string id;
	public string path;
}
