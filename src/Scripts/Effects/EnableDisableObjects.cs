using UnityEngine;

public class EnableDisableObjects : MonoBehaviour {
	
	public GameObject[] targetObjects;
	
	/// <summary>
	/// Enables the object string.
	/// 
	/// The string representation is required because this function is likely
	/// to be called by a Message extension bellow the animation and may of may be exposed to
	/// some semi-awkward string inputs
	/// </summary>
	/// <param name='targetID'>
	/// Target ID.
	/// </param>
	public void EnableObjectString(string targetID){
		// int.Parse throws a FormatException on non-numeric text; surrounding whitespace is
		// accepted.
		EnableObject(int.Parse(targetID)); //forces the string to an int 
	}
	
	public void EnableObject(int targetID){
		// The index is not range-checked; an index outside the array throws.
		targetObjects[targetID].SetActive(true);
	}
	
	public void DisableObjectString(string targetID){
		DisableObject(int.Parse(targetID));
	}
	
	public void DisableObject(int targetID){
		targetObjects[targetID].SetActive(false);
	}
	
	public void DisableAllObjects(){
		// Every entry must be assigned, or the loop throws at the first null.
		for (int i= 0; i < targetObjects.Length; i ++){
			targetObjects[i].SetActive(false);
		}
	}
}
