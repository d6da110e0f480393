/*
 * Plays the parent's legacy animation when a Cookie object inside the trigger matches an
 * interaction item of a randomly chosen monster, and stops it timeOut seconds later. getOnce
 * limits this to one trigger per component, while countTime and time track the running timeout.
 */
using UnityEngine;

public class ZoneController : MonoBehaviour {

	public System.Collections.Generic.List<GameObject> monsters;
	private float time;
	private bool countTime;
	private bool getOnce;

	public float timeOut = 60;

	void Start () {
		countTime = false;
		getOnce = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time - time > timeOut && countTime) {
			gameObject.transform.parent.animation.Stop();
			countTime = false;
		}
	}
	
	void OnTriggerStay(Collider other){
		if (getOnce)
		if (other.transform.name.Contains("Cookie")){			
			GameObject monster = gameObject.transform.GetComponent<ZoneController>().monsters[GenerateRamdomNumbers.Instance.GetRandomNumber(0,transform.GetComponent<ZoneController>().monsters.Count-1)];
			foreach(GameObject g in monster.GetComponent<MonsterData>().interactionItems){
				// Matching uses substrings of names, so an object named 'Cookie_Bone' matches an
				// item named 'Bone'.
				if (other.transform.name.Contains(g.transform.name)){
					// Start playing the animation
					gameObject.transform.parent.animation.Play();
					countTime = true;
					time = Time.time;
					getOnce = false;
					break;
				}
			}
		}
	}

	public void EnterZone(){
		if (countTime){
		}
	}

}
