/*
 * Moves a pickup truck and flashes its indicator emitters. Start records the spawn position and
 * calls Init, which stops coroutines, puts the truck back and turns the emitters off. StartAnim
 * runs PickupAnim, which speeds the truck forward for four seconds while spinning both wheel sets,
 * then tells ShooterManager the animation ended. A hit on the body, or a trigger entry during the
 * shoot2 step, plays the alarm and flashes the emitters for three seconds.
 */
using UnityEngine;
using System.Collections;

public class PickUp : MonoBehaviour {
	public float maxSpeed;
	public float wheelRotSpeedCoef;
	public Transform wheelsFront;
	public Transform wheelsRear;
	public ParticleEmitter[] clignotants;
	/// <summary>
	/// Vector3.zero stands for "not recorded", so a truck spawned exactly at the origin is never
	/// moved back.
	/// </summary>
	private Vector3 initPos = Vector3.zero;

	private void Start() {
		initPos = transform.position;
		Init();
	}

	private IEnumerator PickupAnim() {
		float speed = 0.0f;
		float duration = 0f;
		while (duration < 4f){
			transform.Translate(Time.deltaTime*speed*Vector3.forward);
			// Lerp by deltaTime closes about that fraction of the remaining gap each frame, so
			// speed eases up toward maxSpeed instead of jumping to it.
			speed = Mathf.Lerp(speed, maxSpeed, Time.deltaTime);
			duration += Time.deltaTime;
			wheelsFront.Rotate(Vector3.right, Time.deltaTime*speed*wheelRotSpeedCoef);
			wheelsRear.Rotate (Vector3.right, Time.deltaTime*speed*wheelRotSpeedCoef);
			yield return null;
		}
		ShooterManager.manager.SendMessage("HumorAnimEnded");
	}
	
	
	private void StartAnim() {
		if (initPos != Vector3.zero) {
			transform.position = initPos;
		}
		StartCoroutine(PickupAnim());
	}
	
	
	public void Init(){
		// Stopping coroutines first cancels a running PickupAnim, which would otherwise keep
		// moving the truck after it is put back.
		StopAllCoroutines();
		if (initPos != Vector3.zero) {
			transform.position = initPos;
		}
		StopClignotants();
	}
	
	
	private void StopClignotants() {
		foreach (ParticleEmitter emitter in clignotants) {
			emitter.emit = false;
		}
	}
	
	private void StartClignotants() {
		foreach (ParticleEmitter emitter in clignotants) {
			emitter.emit = true;
		}
	}
	
	private bool clignotantsAreActive {
		get {
			// Only the first emitter is read, so the array needs at least one entry; all emitters
			// switch together, so while any flash runs, new hits are ignored.
			return clignotants[0].emit;
		}
	}
	
	private IEnumerator PlayClignotants(float duration) {
		StartClignotants();
		yield return new WaitForSeconds(duration);
		StopClignotants();
	}

	private void OnCollisionEnter(Collision col) {
		Debug.Log("PICKUP collides with: "+col.collider.name);
		if (!clignotantsAreActive)
		{
			if(SoundsManager.manager){
				SoundsManager.manager.PlaySound("PICKUP_ALARM");
			}
			StartCoroutine(PlayClignotants(3f));
			AchievementManager.manager.IncreaseAccumulateAchievementProgress("GARAGE_PICKUP_ALARM", 1f);
		}
	}



	private void OnTriggerEnter(Collider col) {
		if (!clignotantsAreActive && ShooterManager.manager.step == ShooterManager.STEP.shoot2) {
			StartCoroutine(PlayClignotants(3f));
			if (SoundsManager.manager) {
				SoundsManager.manager.PlaySound ("PICKUP_ALARM");
				SoundsManager.manager.PlaySound ("PICKUP_BACKDRIVE");			
			}
			ShooterManager.manager.SendMessage ("PlayPickupAnim");
			AchievementManager.manager.IncreaseAccumulateAchievementProgress("GARAGE_PICKUP_MOVES", 1f);
		}
	}
}
