/*
 * Keeps an object circling a flocking target with no end. Each frame it moves forward along its
 * own z axis by speed and turns toward the target at a rate set by lookSpeed. Speed and turn rate
 * are re-rolled from their ranges after a random count of frames, so paths stay uneven. Unlike
 * ObjectFlocking, nothing here stops or removes the object when it reaches the target.
 */
using UnityEngine;

public class IndestructibleObjectFlocking : MonoBehaviour
{
    public GameObject FlockingTarget;
	
	public float minRandomizeSpeedTime;
	public float maxRandomizeSpeedTime;
	private float speedInterval;
	private float randomSpeedInterval;
	
	public float minSpeed;
    public float maxSpeed;
	private float speed;

    private float lookSpeed;
	public float minLookSpeed;
	public float maxLookSpeed;
	
	public float minRandomizeLookTime;
	public float maxRandomizeLookTime;
	private float lookInterval;
	private float randomLookInterval;
	
    private Quaternion initialRotation;
	
    private bool initialized = true;

	void Awake()
	{
		if (FlockingTarget == null)
		{
			// Looked up by name only when no target was assigned in the inspector.
			FlockingTarget = GameObject.Find("FlockingTarget");
		}
	}

	public void Initialize()
	{
		initialized = true;
	}
	
	public void RandomizeSpeed()
	{
		speed = Random.Range(minSpeed, maxSpeed);
		randomSpeedInterval = Random.Range(minRandomizeSpeedTime, maxRandomizeSpeedTime);
	}
	
	public void RandomizeLookSpeed()
	{
		lookSpeed = Random.Range(minLookSpeed, maxLookSpeed);
		randomLookInterval = Random.Range(minRandomizeLookTime, maxRandomizeLookTime);
	}
	
	void Start()
	{
		// Random.Range with integers returns -360 to 359, giving a random starting heading.
		initialRotation = Quaternion.Euler(Random.Range(-360,360), Random.Range(-360,360), Random.Range(-360,360));
		transform.rotation = initialRotation;
		RandomizeSpeed();
		RandomizeLookSpeed();
		
		randomSpeedInterval = Random.Range(minRandomizeSpeedTime, maxRandomizeSpeedTime);
		randomLookInterval = Random.Range(minRandomizeLookTime, maxRandomizeLookTime);
	}

    void Update()
    {
		if (initialized)
        {
			transform.Translate(0f, 0f, speed, Space.Self);
			
			Quaternion rotation = Quaternion.LookRotation(FlockingTarget.transform.position - transform.position);
			// Slerp by deltaTime * lookSpeed closes a fraction of the remaining angle each frame;
			// lookSpeed 2 at 60 fps closes about 3% per frame.
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * lookSpeed);
			
			// Intervals advance 0.1 per frame, not per second: randomSpeedInterval 3 triggers a
			// re-roll after 30 frames.
			if (speedInterval < randomSpeedInterval)
			{
				speedInterval += 0.1f;
			}
			else
			{
				speedInterval = 0;
				RandomizeSpeed();
			}
			
			if (lookInterval < randomLookInterval)
			{
				lookInterval += 0.1f;
			}
			else
			{
				lookInterval = 0;
				RandomizeLookSpeed();
			}
		}
    }
}
