/*
 * Loops a cheerleader through the clip names in choregraphy, holding each for its clip length.
 * During the shoot2 step, a ball entering her trigger stops the dance, sends the ball toward the
 * basket and doubles the score. She then plays an impact clip, then a dizzy clip four times over,
 * and restarts the dance from its first entry; danslesChoux blocks further hits until then.
 */
using UnityEngine;
using System.Collections;

public class PomPomGirl : MonoBehaviour {

	Transform ball;
	public string[] choregraphy;
	
	public Phylactere phylactere;
	
	private bool danslesChoux;
	
	void Start() {
		if (!ball) ball = GameObject.Find("Basketball").transform;
		StartCoroutine(Choregraphy());
		danslesChoux = false;
	}
	
	private IEnumerator Choregraphy() {
		int step = 0;
		while(true) {
			// Cycles through the names by modulo; an empty array throws here.
			int truestep = step++ % choregraphy.Length;
			animation.CrossFade(choregraphy[truestep]);
			yield return new WaitForSeconds(animation.GetClip(choregraphy[truestep]).length);
		}
	}
	
	private IEnumerator HeadWasHit() {
		// The ball's velocity is replaced outright by the manager's shot toward the basket, and
		// wind is turned off for it.
		Vector3 V0 = ShooterManager.manager.GetSpeedVectorToHitBasket(ball.position, ball.rigidbody.mass, 1.5f);
		ball.rigidbody.velocity = V0;
		ShooterManager.manager.applyWindForceToBasketball = false;
		animation.CrossFade("pompom_impact");
		yield return new WaitForSeconds(animation.GetClip("pompom_impact").length);
		animation.CrossFade("pompom_etourdie");
		yield return new WaitForSeconds(animation.GetClip("pompom_etourdie").length*4);
		StartCoroutine(Choregraphy());
		danslesChoux = false;
	}
	
	private void OnTriggerEnter(Collider col) {
		if (!danslesChoux && ball && (ShooterManager.manager.step == ShooterManager.STEP.shoot2))
		{
			if(SoundsManager.manager)
			{
				SoundsManager.manager.PlaySound("POMPOM_REACTION");
			}
			StopAllCoroutines();
			StartCoroutine(HeadWasHit());
			danslesChoux = true;
			ShooterManager.manager.PostponePlayShooterHumorAnim(4f);
			ShooterManager.manager.specialCoefScore = 2;
			phylactere.ScaleDown();			
			AchievementManager.manager.IncreaseAccumulateAchievementProgress("GYMNASE_GIRL_SCORES", 1);
			if ( ShooterManager.manager.transform.position.magnitude > 10){
				AchievementManager.manager.SetBooleanAchievementProgress("GYMNASE_GIRL_SCORES_FARAWAY", true, true);
			}
		}
	}
	
	void Update() {
	}
}
