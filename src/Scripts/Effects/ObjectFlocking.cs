/*
 * Sends an object chasing a flocking target. It flies forward along its own z axis, turns toward
 * the target ever faster, and slows each frame toward minimumSpeed. Once it is within
 * deactivationDistance, it plays DeathEmitter if one is set and removes this component, leaving
 * the object where it stopped.
 */
using System;
using UnityEngine;
using Messaging;
using Random = UnityEngine.Random;


// a script that causes an object to chase a flocking target and look at it
public class ObjectFlocking : MonoBehaviour
{
    public GameObject FlockingTarget;
    public float minSpeed;
    public float maxSpeed;
    private float speed;
    public float minimumSpeed;
    public float speedDecay;
    public float lookSpeed;
    public float lookSpeedIncrease;
    private Quaternion initialRotation;

	
    public ParticleSystem DeathEmitter;
	
    public int destroyTimer = 1;
    public float deactivationDistance = 0.5f;
	
    private bool initialized = true;

	void Awake()
	{
		if (FlockingTarget == null)
		{
			FlockingTarget = GameObject.Find("FlockingTarget");
		}
	}

	public void Initialize()
	{
		initialized = true;
	}
	
	void Start()
	{
		// Integer Random.Range gives each axis a start angle from -360 to 359.
		initialRotation = Quaternion.Euler(Random.Range(-360,360), Random.Range(-360,360), Random.Range(-360,360));
		transform.rotation = initialRotation;
		speed = Random.Range(minSpeed, maxSpeed);
	}

    void Update()
    {
		if (initialized)
        {
			float distanceToTarget = Vector3.Distance(transform.position, FlockingTarget.transform.position);
			// lookSpeed grows every frame with no cap, so the turn tightens the longer the chase
			// lasts. With lookSpeedIncrease 0.01 it rises by 0.6 per second at 60 fps.
			lookSpeed = lookSpeed + lookSpeedIncrease;
			
			// Decay stops within 0.2 units of the target. Speed can end just under minimumSpeed:
			// 0.105 minus decay 0.01 gives 0.095 when the minimum is 0.1.
			if (speed > minimumSpeed && distanceToTarget >= .2f){
				speed = speed - speedDecay;
			}
			
			if (distanceToTarget >= deactivationDistance)
			{
				transform.Translate(0f, 0f, speed, Space.Self);
				
				Quaternion rotation = Quaternion.LookRotation(FlockingTarget.transform.position - transform.position);
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * lookSpeed);
			}

			
			if (distanceToTarget < deactivationDistance){
				speed = 0;
				transform.rotation = transform.rotation;
				
				if (DeathEmitter != null){
					DeathEmitter.Play();
				}
				
				// Destroy(this) removes only this script, so the object and its particles stay in
				// the scene.
				Destroy(this);
				
			
			}
			
			
		}
    }
}
