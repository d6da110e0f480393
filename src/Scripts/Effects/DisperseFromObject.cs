/*
 * Pushes this object away from objectToRunFrom whenever that object comes within MinimumDistance,
 * optionally with an upward hop, then lets the speed die down each frame. Update does all the
 * work. It bleeds off forward and vertical speed, and re-arms both while the other object is near.
 * It turns to face that object and moves along local negative z, so the motion points away from
 * it. A frame counter removes this component after timeout frames spent at zero speed.
 */
using UnityEngine;

public class DisperseFromObject : MonoBehaviour {
	
	public GameObject objectToRunFrom;
	public Transform ObjectMesh;
	
	public bool smoothAcceleration;
	public bool rotateWhileMoving;
	public bool moveOnYAxis;
	public bool randomizeYSpeed;
	
	private float yMoveSpeed;
	public float yMinMoveSpeed;
	public float YMaxMoveSpeed;
	
	public float moveSpeed;
	private float currentMoveSpeed;
	
	private float currentYSpeed;
	
	public float ySpeedDecay = 0.001f;
	public float speedIncrease = 0.0001f;
	
	public float MinimumDistance = 1.5f;
	private float startYPosition;
	
	bool ready = true;

	// Use this for initialization
	void Awake(){
		// The loop leaves ObjectMesh set to the last child in hierarchy order; with no children
		// the inspector value is kept.
		foreach (Transform child in transform){
			ObjectMesh = child;
		}
		
		startYPosition = transform.position.y;
		// Rolled once per object; it sets both the vertical launch speed and the lowest value
		// vertical speed can decay to.
		yMoveSpeed = Random.Range(yMinMoveSpeed, YMaxMoveSpeed);
	}
	
	// a fail safe in case the effect doesn't react properly
	private int currentTimer;
	public int timeout = 500;
	
	// Update is called once per frame
	void Update () {
		// This counts frames, not seconds, so timeout 500 means 500 frames in a row at zero
		// forward speed.
		if (currentMoveSpeed == 0){
			currentTimer ++;
		}
		if (currentTimer >= timeout){
			Destroy(this);
		}
		
		float thisDistance = Vector3.Distance(transform.position, objectToRunFrom.transform.position);
		if (currentMoveSpeed < 0){
			currentMoveSpeed = 0;
		}
		
		//slow down to 0 at first
		if (currentMoveSpeed > 0){
			currentMoveSpeed -= speedIncrease;
		}
		
		//when using up Movement
		if (moveOnYAxis && currentYSpeed > -yMoveSpeed){
			// This acts like gravity. While above the start height, vertical speed drops by
			// ySpeedDecay each frame until it reaches -yMoveSpeed. At or below the start height it
			// snaps to zero.
			if (transform.position.y > startYPosition){
				currentYSpeed -= ySpeedDecay;	
			}
			else{
				currentYSpeed = 0;
			}
		}
		
		
		if (thisDistance <= MinimumDistance && ready){
			// Being near resets the stand-still counter, so the component survives as long as
			// objectToRunFrom keeps coming close.
			currentTimer = 0;
			
			//smooth acceleration only affects forward moving
			if (smoothAcceleration){
				if (currentMoveSpeed < moveSpeed){
					///speed up to max speed gradually
					currentMoveSpeed += speedIncrease * 2;
				}
			}
			else{
				currentMoveSpeed = moveSpeed;
				if (moveOnYAxis){
					if (transform.position.y >= startYPosition){
						currentYSpeed = yMoveSpeed;
					}
				}
			}
			
			// Facing is only updated while not rising, so the object does not turn mid-hop. The
			// look target keeps this object's own height, so the turn is purely around the
			// vertical axis.
			if (currentYSpeed <= 0.01f){
				Vector3 targetDir = new Vector3(objectToRunFrom.transform.position.x, transform.position.y, objectToRunFrom.transform.position.z);
				
				transform.LookAt(targetDir, Vector3.up);		
			}
		}
		
		// begin applying movement
		if (moveOnYAxis){
			if (transform.position.y >= startYPosition){
				// After LookAt, negative local z points straight away from objectToRunFrom;
				// currentMoveSpeed 0.1 moves 0.1 units per frame.
				transform.Translate(0,currentYSpeed, -currentMoveSpeed, Space.Self);
			}
			else{
				transform.Translate(0,0,-currentMoveSpeed, Space.Self);					
			}
		}
		else{
			transform.Translate(0,0,-currentMoveSpeed, Space.Self);	
		}
		
		// The mesh tumbles only while above the start height, turning 5 and 7 degrees per frame.
		if (transform.position.y > startYPosition && rotateWhileMoving){
			
			// rotate the object
			ObjectMesh.Rotate(Vector3.forward, 5, Space.Self);
			ObjectMesh.Rotate (Vector3.right, 7, Space.Self);
		}
	}
}
