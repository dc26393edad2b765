/*
 * A friend by the wall who catches a shot and passes it on. During the shoot2 step, a trigger hit
 * starts Animate, delays the shooter's humor animation, shrinks the speech bubble, doubles the
 * score and updates achievements. Animate freezes the ball, pulls it into the hands, holds it for
 * 0.8 s, then relaunches it with ShooterManager's basket-hitting velocity and no wind.
 */
using UnityEngine;
using System.Collections;

public class FriendStanding : MonoBehaviour {
	private Transform ball;
	public Transform ballPosInhands;
	public Collider obstacle;
	public Phylactere phylactere;
	[HideInInspector]
	public bool animPlaying;
	
	// Use this for initialization
	void Start () {
		if(!ball) {
			ball = GameObject.Find("Basketball").transform;
		}
	}
	
	private IEnumerator Animate() {
		// The obstacle is a trigger only while the assist plays; the end of Animate restores it.
		obstacle.isTrigger = true;
		animPlaying = true;
		animation.CrossFade("assist");
		if(!ball.rigidbody.isKinematic) {
			ball.rigidbody.angularVelocity = Vector3.zero;
		}
		ball.rigidbody.useGravity = false;
		ball.rigidbody.isKinematic = true;
		
		float timeBallGoesHome = 0.0f;
		while(timeBallGoesHome < 0.2f) {
			ball.transform.position = Vector3.Lerp(ball.transform.position, ballPosInhands.position, Time.deltaTime*3.0f);
			timeBallGoesHome += Time.deltaTime;
			yield return null;
		}
		
		ball.transform.parent = ballPosInhands;
		ball.transform.localPosition = Vector3.zero;
		yield return new WaitForSeconds(0.8f);
		ball.transform.parent = null;
		ball.rigidbody.useGravity = true;
		ball.rigidbody.isKinematic = false;
		Vector3 V0 = ShooterManager.manager.GetSpeedVectorToHitBasket(ball.position, ball.rigidbody.mass, 1.9f);
		ball.rigidbody.velocity = V0;
		ShooterManager.manager.applyWindForceToBasketball = false;
		
		// Waits out the rest of the assist clip after the 0.2 s pull and the 0.8 s hold, then
		// frees the obstacle and returns to the waiting clip.
		yield return new WaitForSeconds(animation.GetClip("assist").length - 0.2f - 0.8f);
		animPlaying = false;
		obstacle.isTrigger = false;
		animation.CrossFade("attente_mur");
	}
	
	void OnTriggerEnter(Collider col) {
		print(name + " OnTriggerEnter: " + col.name);
		// The animPlaying check stops a second catch while the first is still playing.
		if(ball && ShooterManager.manager.step == ShooterManager.STEP.shoot2 && !animPlaying) {
			if(SoundsManager.manager) {
				SoundsManager.manager.PlaySound("BALLOON_CATCH");
			}
			ShooterManager.manager.PostponePlayShooterHumorAnim(4.0f);
			StartCoroutine(Animate());
			phylactere.ScaleDown();
			ShooterManager.manager.specialCoefScore = 2;
			AchievementManager.manager.IncreaseAccumulateAchievementProgress("STREET_GIRL_SCORES", 1.0f);
			// The distance is measured from the world origin to the shooter.
			if(ShooterManager.manager.transform.position.magnitude > 10.0f) {
				AchievementManager.manager.SetBooleanAchievementProgress("STREET_GIRL_SCORES_FARAWAY", true, true);
			}
		}
	}
}
