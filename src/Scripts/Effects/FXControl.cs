using UnityEngine;
using Messaging;

public class FXControl : MonoBehaviour{
	public ParticleSystem[] Emitter;
	
	/// <summary>
	/// Emits the particles.
	/// </summary>
	/// <param name='emitter'>
	/// Pass and index (integer) corresponding to the Emitter in the Emitter array.
	/// </param>
	public void EmitParticles(int emitter){
		// Indices past the end and empty slots are ignored; a negative index still reaches the
		// array and throws.
		if (emitter < Emitter.Length){
			if (Emitter[emitter] != null){
				Emitter[emitter].Play();
			}
		}
	}
	
	
	public void EmitParticlesString(string s_emitter){
		// int.Parse throws on text that is not an integer.
		EmitParticles(int.Parse(s_emitter));
	}
	
	/// <summary>
	/// Stops the particles.
	/// </summary>
	/// <param name='emitter'>
	/// Pass and index (integer) corresponding to the Emitter in the Emitter array.
	/// </param>
	public void StopParticles(int emitter){
		if (emitter < Emitter.Length){
			if (Emitter[emitter] != null){
				Emitter[emitter].Stop();
			}
		}
	}
	
	public void StopParticlesString(string s_emitter){
		StopParticles(int.Parse(s_emitter));
	}
	
	public void StopAllParticles(){
		for (int i = 0; i < Emitter.Length; i++){
			if (Emitter[i] != null){
				Emitter[i].Stop();	
			}
		}
	}
	
	public void EnableEmissionString(string s_emitter){
		EnableEmission(int.Parse(s_emitter));
	}
	
	/// <summary>
	/// Unlike StopParticles, this leaves live particles alone and applies to the emitter's whole
	/// child hierarchy.
	/// </summary>
	public void EnableEmission(int emitter){
		if (emitter < Emitter.Length){
			if (Emitter[emitter] != null){
				SetEmission(Emitter[emitter].transform, true);
			}
		}
	}
	
	public void DisableEmissionString(string s_emitter){
		DisableEmission(int.Parse(s_emitter));
	}
	
	public void DisableEmission(int emitter){
		if (emitter < Emitter.Length){
			if (Emitter[emitter] != null){
				SetEmission(Emitter[emitter].transform,false);
			}
		}
	}
	
	/// <summary>
	/// This visits every descendant. Nodes without a ParticleSystem are skipped, but their children
	/// are still visited.
	/// </summary>
	private void SetEmission(Transform transform, bool enabled){
        ParticleSystem particles = transform.GetComponent<ParticleSystem>();
		if (particles != null){
			particles.enableEmission = enabled;
		}
		
		if (transform.childCount > 0){
			for (int i= 0; i < transform.childCount; i++){
				Transform childParticle = transform.GetChild(i);
				SetEmission(childParticle, enabled);
			}
		}
	}
	//NOTICE: this assumes that the Event Channel CAMERA_GAME has been instantiated somewhere in your Scene,
    // which is currently the case with the CameraManager

    /// <summary>
    /// Notifies the end.
    /// </summary>
    public void NotifyEnd()
    {
        // The event carries no payload.
        MessagingManager.Instance.DispatchEvent(
            DefaultChannels.CAMERA_GAME,
            EventSystem.CameraEvent.EFFECT_ANIMATION_END,
            null
        );
    }
}
