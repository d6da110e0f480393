using UnityEngine;

public class FollowObject : MonoBehaviour {
	
	public Transform targetObject;
	public Vector3 offset;
	
	// Following is not actually parenting, and is merely a determination follow as needed
	// You may want to use this instead of parenting when you want to FREELY move the effect in the sky.
	
	[Header("Play during Animation")]
	// COndition to Follow
	public bool m_EnableConditionToFollow;
	public Animation m_Animation;
	public AnimationClip m_Clip;
	
	private bool isOn;
	
	// Use this for initialization
	void Start () {
		// If following on a clip is asked for but the Animation or clip is missing, it is switched
		// off here, so Update never touches the null references and the effect only follows.
		if(m_EnableConditionToFollow){
			if(m_Animation == null || m_Clip == null){
				m_EnableConditionToFollow = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Position follows the target every frame whatever the condition says; only playback
		// depends on the clip.
		transform.position = 
			new Vector3(targetObject.position.x + offset.x, 
				targetObject.position.y + offset.y, 
				targetObject.position.z + offset.z);
		
		// if condition to follow is enabled
		if(m_EnableConditionToFollow){
			// find when animation is playing and follow
			if(m_Animation.IsPlaying(m_Clip.name) && !isOn){
				// isOn makes Play and Stop fire once per change of clip state, not every frame.
				GetComponent<ParticleSystem>().Play();
				isOn = true;
			}
			else if(!m_Animation.IsPlaying(m_Clip.name) && isOn){
				GetComponent<ParticleSystem>().Stop();
				isOn = false;
			}
		}
		
	}
	
}
