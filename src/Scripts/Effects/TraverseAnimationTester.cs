/*
 * Plays clips from Animations on this object's legacy animation component, one per key. Q through
 * P map to indices 0 to 9, and A, S, D, F, G and H map to 10 to 15. Start sets every clip's wrap
 * mode to Once, so each press runs a single pass.
 */
using UnityEngine;

public class TraverseAnimationTester : MonoBehaviour {
	public AnimationClip[] Animations;
	
	void Start()
	{
		for(int i = 0; i < Animations.Length; i++){
			// Clips are played by name, so each one must also be added to the animation component
			// under that name.
			Animations[i].wrapMode = WrapMode.Once;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Q)){
			animation.Play(Animations[0].name);
		}
		
		if (Input.GetKeyDown(KeyCode.W)){
			animation.Play(Animations[1].name);	
		}
		
		if (Input.GetKeyDown(KeyCode.E)){
			animation.Play(Animations[2].name);	
		}
		
		if (Input.GetKeyDown(KeyCode.R)){
			animation.Play(Animations[3].name);	
		}
		
		if (Input.GetKeyDown(KeyCode.T)){
			animation.Play(Animations[4].name);	
		}
		
		if (Input.GetKeyDown(KeyCode.Y)){
			animation.Play(Animations[5].name);	
		}
		
		if (Input.GetKeyDown(KeyCode.U)){
			animation.Play(Animations[6].name);	
		}
		
		if (Input.GetKeyDown(KeyCode.I)){
			animation.Play(Animations[7].name);	
		}
		
		if (Input.GetKeyDown(KeyCode.O)){
			animation.Play(Animations[8].name);	
		}
		
		if (Input.GetKeyDown(KeyCode.P)){
			animation.Play(Animations[9].name);	
		}
		
		// The home row carries on after P. A key whose index is past the array's end throws when
		// pressed, so all sixteen keys need sixteen entries.
		if (Input.GetKeyDown(KeyCode.A)){
			animation.Play(Animations[10].name);	
		}
		
		if (Input.GetKeyDown(KeyCode.S)){
			animation.Play(Animations[11].name);	
		}
		
		if (Input.GetKeyDown(KeyCode.D)){
			animation.Play(Animations[12].name);	
		}
		
		if (Input.GetKeyDown(KeyCode.F)){
			animation.Play(Animations[13].name);	
		}
		
		if (Input.GetKeyDown(KeyCode.G)){
			animation.Play(Animations[14].name);	
		}
		
		if (Input.GetKeyDown(KeyCode.H)){
			animation.Play(Animations[15].name);	
		}
		
	}
}
