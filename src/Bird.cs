/*
 * Drives a bird that flies from its start point toward the shooter and attacks. Start records the
 * start transform and speeds up the clips. Init stops any flight and restores the transform.
 * StartBirdAnim launches BirdFly, which follows a three-point iTween path, plays the attack, and
 * then tells ShooterManager by message that the humor animation ended.
 */
using UnityEngine;
using System.Collections;

public class Bird : MonoBehaviour {
	
	private Vector3 initPos= Vector3.zero;
	private Vector3 initEulerAngles = Vector3.zero;
	private Vector3 initScale= Vector3.zero;
	
	public AudioSource audioSource;
    
    
	public float speed;
	
	
	private Vector3[] path;
	
	
	[HideInInspector]
	public bool animPlaying;
	
	void Start () {
		initPos = transform.position;
		initScale = transform.localScale;
		initEulerAngles = transform.localEulerAngles;
		
		// The clip speeds are multiplied rather than set: flight runs twice as fast and attack
		// three times as fast.
		animation["vol"].speed *=2;
		animation["attack"].speed *= 3;
		animPlaying = false;
	}
	
	
	public void Init() {
		Debug.Log("BIRD: INIT");
		// Coroutines are stopped first so that a flight in progress cannot move the bird after the
		// reset.
		StopAllCoroutines();
		animPlaying = false;
		
		// A zero scale means Start has not run yet, so the values are kept as they are.
		if(initScale != Vector3.zero)
		{
			transform.position = initPos;
			transform.localEulerAngles = initEulerAngles;
			transform.localScale = initScale;
		}
		
		animation.Play("idle");
	}
	

	private void StartBirdAnim() {
		transform.position = initPos;
		
		animation.CrossFade("vol");
		StartCoroutine(BirdFly());
		animPlaying = true;

        if(SoundsManager.manager) 
            SoundsManager.manager.PlaySound("BIRD_FLY");
	}
	
	
	IEnumerator BirdFly() {
		
		
		Vector3 lookAtPos = ShooterManager.manager.transform.position;
		lookAtPos.y = 1.8f;
		
		
		// The path runs from the start point, through a midpoint lowered to height 1, to the
		// shooter's position at height 1.8.
		path = new Vector3[3];
		path[0] = initPos;
		
		path[2] = ShooterManager.manager.transform.position;
		path[2].y = 1.8f;
		
		path[1]=(path[0]+path[2])/2;
		path[1].y = 1;
		
		
		float step = 0;
		while(step <1f) {
			
			// Progress is capped at 0.9, so the bird stops short of the shooter. The look-at point
			// runs slightly ahead of it, up to the end of the path.
			Vector3 pos = iTween.PointOnPath(path,Mathf.Min(step,0.9f));
			
			lookAtPos = iTween.PointOnPath(path,Mathf.Min(step+Time.deltaTime*speed,1f));
			
			transform.position = pos;
			transform.LookAt(lookAtPos);
			transform.localScale = Vector3.Lerp(initScale,initScale*0.8f,step);
			
			// Progress grows by deltaTime*speed/10 each frame, so with speed 2 the flight lasts
			// about 5 seconds.
			step+=Time.deltaTime*speed/10;
			
			yield return null;
		}
		
		
		audioSource.Play();
		
		animation.CrossFade("attack");
		// After two thirds of the attack clip, the bird switches to hovering for one full volStat
		// clip.
		yield return new WaitForSeconds(animation.GetClip("attack").length/3*2f);
		
		animation.CrossFade("volStat");
		yield return new WaitForSeconds(animation.GetClip("volStat").length);
 		
		
		ShooterManager.manager.SendMessage("HumorAnimEnded",SendMessageOptions.RequireReceiver);
	}
}
