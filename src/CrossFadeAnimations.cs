/*
 * Plays one clip, then cross-fades into a second clip at a chosen point of the first. An animation
 * event near the end of the second clip calls Restart, which starts the sequence again, so the
 * pair repeats.
 */
using UnityEngine;
using System.Collections;

public class CrossFadeAnimations : MonoBehaviour {
	
	public AnimationClip animationClip1;
	public AnimationClip animationClip2;
	public bool ComputeRandomCrossFadeRelativeTime = false;
	public float crossFadeRelativeTime; // between 0 and 1
	public float crossFadeDuration;
	AnimationEvent ae1 ;
	
	/// <summary>
	/// Returns a time in seconds inside clip1: the fraction times the clip's length, e.g. 0.5 × 2 s
	/// = 1 s. In random mode the fraction is capped at 0.9999, so the time stays below the clip's
	/// length.
	/// </summary>
	private float ComputeCrossFadeTime(){
		if(ComputeRandomCrossFadeRelativeTime){
			return
			Mathf.Clamp(Random.value, 0, 0.9999f) *  		// a random value in [0.0; 0.9999] (for a reason not included in the Random.value %)
			animation.GetClip(animationClip1.name).length ;	// length in seconds of animationClip1
		}
		
		return crossFadeRelativeTime * animation.GetClip(animationClip1.name).length; 
	}
	

	IEnumerator CrossfadeAnimations(){
		float timeToCrossFade = ComputeCrossFadeTime() ;
		animation.Play(animationClip1.name);
		while( animation[animationClip1.name].time < timeToCrossFade ){
			yield return null;
		}
		animation.CrossFade(animationClip2.name, crossFadeDuration);
	}
	
	// Use this for initialization
	void Start () {
		AnimationEvent ae = new AnimationEvent();
		// Puts the event at 99% of clip2, e.g. 2.97 s for a 3 s clip, so Restart fires just before
		// clip2 ends.
		ae.time =  animation.GetClip(animationClip2.name).length * 0.99f ;
		ae.functionName = "Restart";
		animation.GetClip(animationClip2.name).AddEvent(ae);	
		Restart();	
	}
	
	void Restart(){
		StartCoroutine( CrossfadeAnimations() );	
	}
}
