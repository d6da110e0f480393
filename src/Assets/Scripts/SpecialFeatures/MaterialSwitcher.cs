/*
 * At start, replaces the renderer's material with playModeMaterial when one is assigned.
 */
using UnityEngine;

public class MaterialSwitcher : MonoBehaviour {

	public Material playModeMaterial;

	void Start () {
		if (playModeMaterial != null) {
			renderer.material = playModeMaterial;
		}
	}
	

}
