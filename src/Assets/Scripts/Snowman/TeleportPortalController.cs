/*
 * Emits one particle from each assigned particle system whenever a collider enters the trigger.
 */
using UnityEngine;

public class TeleportPortalController : MonoBehaviour 
{

	[SerializeField]
	ParticleSystem[] m_Particle;

	void OnTriggerEnter(Collider other)
	{
		foreach (ParticleSystem part in m_Particle) {

			part.Emit(1);
		}

	}

}
