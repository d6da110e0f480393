/*
 * Swaps every material slot on targetObject's renderer for one of three preset arrays, chosen by
 * index 0, 1 or 2; any other index leaves the materials unchanged.
 */
using UnityEngine;

public class MaterialChanger : MonoBehaviour {
	
	public GameObject targetObject;
	public Material[] materialSetup1;
	public Material[] materialSetup2;
	public Material[] materialSetup3;
	
	private Material[] TempArray;
	
	
	public void ChangeMaterials(int materialSet){
		if (materialSet == 0){
			// renderer.materials returns a copy, so the slots are filled in and the array is
			// assigned back. Each preset must hold at least as many materials as the renderer has
			// slots.
			TempArray = targetObject.renderer.materials;
			for (int i = 0; i < TempArray.Length; i++){
				TempArray[i] = materialSetup1[i];
			}
			
			targetObject.renderer.materials = TempArray;
		}
		if (materialSet == 1){
			TempArray = targetObject.renderer.materials;
			for (int i = 0; i < TempArray.Length; i++){
				TempArray[i] = materialSetup2[i];
			}
			
			targetObject.renderer.materials = TempArray;
		}
		if (materialSet == 2){
			TempArray = targetObject.renderer.materials;
			for (int i = 0; i < TempArray.Length; i++){
				TempArray[i] = materialSetup3[i];
			}
			
			targetObject.renderer.materials = TempArray;
		}
	}
	
	public void ChangeMaterialsString(string s_material){
		// int.Parse turns text such as "1" into the set index; non-numeric text throws
		// FormatException.
		ChangeMaterials(int.Parse(s_material));
	}
}
