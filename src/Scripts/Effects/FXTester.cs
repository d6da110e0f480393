/*
 * Debug helper that plays a particle system when a number key goes down. Keys 1 through 9, on the
 * top row or the keypad, play emitters[0] to emitters[8], and 0 plays emitters[9]. Each key is
 * checked on its own, so several keys pressed in the same frame start several systems.
 */
using UnityEngine;

public class FXTester : MonoBehaviour {
	public ParticleSystem[] emitters;
	
		// Update is called once per frame
    void Update () {
        // A slot is read only when its key is pressed. Null slots are skipped, but an index past
        // the array's end throws IndexOutOfRangeException.
        if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1)) {
            if (emitters[0] != null) {
                emitters[0].Play();
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2)) {
            if (emitters[1] != null) {
                emitters[1].Play();	
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3)) {
            if (emitters[2] != null) {
                emitters[2].Play();	
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4)) {
            if (emitters[3] != null) {
                emitters[3].Play();	
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5)) {
            if (emitters[4] != null) {
                emitters[4].Play();	
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6)) {
            if (emitters[5] != null) {
                emitters[5].Play();	
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7)) {
            if (emitters[6] != null) {
                emitters[6].Play();	
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8)) {
            if (emitters[7] != null) {
                emitters[7].Play();	
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9)){
            if (emitters[8] != null) {
                emitters[8].Play();	
            }


        }
        // Zero maps to the tenth slot, index 9, not to index 0.
        if (Input.GetKeyDown(KeyCode.Alpha0) || Input.GetKeyDown(KeyCode.Keypad0)) {
            if (emitters[9] != null) {
                emitters[9].Play();	
            }


        }
	}
}
