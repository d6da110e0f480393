using UnityEngine;
using System.Collections;

public class MeshSequencer : MonoBehaviour {
	
	public Transform[] meshes;
	public float frameTime = 1f;
	int currentMesh;
	public IEnumerator nextMeshCoroutine;
	// Use this for initialization
	void Start () {
		currentMesh = 0;
		nextMeshCoroutine = CallNextMesh(frameTime);
	}
	
	void DisableAllMeshes(){
		// StopCoroutine by name stops only coroutines started by name, which is why every start
		// here uses the string form.
		StopCoroutine("CallNextMesh");
		for (int i = 0; i < meshes.Length; i ++){
			meshes[i].gameObject.SetActive(false);
			currentMesh = 0;
			print ("DISABLING MESHES//////////////////////");
		}
	}
	
	void EmitMeshes(){
		StopCoroutine("CallNextMesh");
		currentMesh = 0;
		print ("EMITTING MESHES************************");
		meshes[0].gameObject.SetActive(true);
		StartCoroutine("CallNextMesh", frameTime);		
	}
	
	void CleanEmitMeshes(){
		StopCoroutine("CallNextMesh");
		// Clean emission first turns every mesh off, so leftovers from an earlier run vanish;
		// EmitMeshes leaves them on.
		DisableAllMeshes();
		currentMesh = 0;
		print ("CLEAN EMITTING MESHES+++++++++++++++++++++++++++++++++++");
		meshes[0].gameObject.SetActive(true);
		StartCoroutine("CallNextMesh", frameTime);		
	}
	
	// Update is called once per frame
	void Update () {
		//going downward disables all meshes and stops emitting if continuing
		if (Input.GetKeyDown(KeyCode.A)){
			DisableAllMeshes();
		}
		
		// going upward starts emission cycle causing each mesh to be activated individually, 
		// regardless if previously emitted meshes are still enabled.
		if (Input.GetKeyDown(KeyCode.Q)){
			EmitMeshes();
		}

		if (Input.GetKeyDown(KeyCode.W)){
			CleanEmitMeshes();

		}
		
	}
	IEnumerator CallNextMesh(float delay){
		// Each step shows the current mesh, waits, hides it, then shows the next one and starts a
		// fresh coroutine for it. After the last mesh, all are disabled.
		meshes[currentMesh].gameObject.SetActive(true);
		yield return new WaitForSeconds(delay);
		meshes[currentMesh].gameObject.SetActive(false);
		
		if (currentMesh < meshes.Length-1){
			
			currentMesh ++ ;
			meshes[currentMesh].gameObject.SetActive(true);
			StartCoroutine("CallNextMesh", frameTime);
		}
		else{
			DisableAllMeshes();
		}
	}
}
