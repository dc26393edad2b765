/*
 * Stages a penguin that appears in alternating passes and is hidden between them by turning its
 * renderers off. Start schedules Fly. A flying pass along an arc near the basket schedules Walk,
 * and a walking pass in front of the shooter, with a wave at the middle, schedules Fly, each after
 * timeBetweenAnims plus up to 20%. During the shoot2 step, a ball entering the trigger while
 * walking makes the penguin laser the ball along a wavy path onto the basket; while flying it
 * knocks the penguin away and redirects the ball. mode tells the trigger the current phase, and
 * relPosOnCircle is progress along the current arc.
 */
using UnityEngine;
using System.Collections;

public class Pingouin : MonoBehaviour {
	
	public AudioSource audioSource;
	
	private GameObject ball;
	public float ballSpeed;
	private GameObject basketTarget;
	public LightningBolt bolt;
	
	public ParticleRenderer particles;
	public ParticleRenderer[] jetpackParticles;
	public AudioSource jetpackAudioSource;
	
	public float distanceFromShooter;
	public float speed;
	
	public float timeFirstAnim;
	public float timeBetweenAnims;
	
	public Phylactere phylactere;
	
	private MeshRenderer[] meshRenderers;
	private SkinnedMeshRenderer[] skinnedMeshRenderers;

	/// <summary>
	/// Set for the whole Laser coroutine; OnTriggerEnter ignores the ball while it is set.
	/// </summary>
	[HideInInspector]
	public bool isLasering = false;
	
	/// <summary>
	/// Chord endpoints of the current arc, at y = 0; dirOnCircle, +1 or -1, picks which end the
	/// penguin starts from.
	/// </summary>
	private Vector3 initPosOnCircle;
	private Vector3 endPosOnCircle;
	private float dirOnCircle;
	private float relPosOnCircle = 0f;
	
	private MODE mode;
	enum MODE {fly, walk, eject, none};

	/// <summary>
	/// Endpoints sit at x = -10·dir and +10·dir, 20 units apart; Mathf.Sign returns 1 for 0, so dir
	/// is always ±1. Walk uses the shooter's z minus distanceFromShooter and fly the basket
	/// target's z minus 4.5; other modes keep the previous endpoints. Progress restarts at 0.
	/// </summary>
	private void ComputeNewCircle(MODE mode) {
		dirOnCircle = Mathf.Sign(Random.value-0.5f);
		
		switch (mode) {
		case Pingouin.MODE.walk:
			initPosOnCircle = new Vector3(-10f*dirOnCircle, 0f, ShooterManager.manager.transform.position.z - distanceFromShooter);
			endPosOnCircle = new Vector3(10f*dirOnCircle, 0f, ShooterManager.manager.transform.position.z - distanceFromShooter);
			break;
		case Pingouin.MODE.fly:
			initPosOnCircle = new Vector3(-10f*dirOnCircle, 0f, basketTarget.transform.position.z-4.5f);
			endPosOnCircle = new Vector3(10f*dirOnCircle, 0f, basketTarget.transform.position.z-4.5f);
			break;
		}
		
		relPosOnCircle = 0f;
	}
	
	/// <summary>
	/// h is the distance from the chord midpoint to the circle centre, found by Pythagoras; for
	/// either travel direction the centre lies on the -z side, and the chord point at posRel is
	/// pushed out radially to the radius. Callers pass 1.25 × half the chord: for 20 units that is
	/// 12.5, h = 7.5, and the arc bulges 5 units toward +z at its middle. A radius under half the
	/// chord makes h NaN.
	/// </summary>
	public Vector3 PositionOnCircle(Vector3 startPos, Vector3 endPos, float radius, float posRel) {
		Vector3 startToEnd = endPos-startPos;
		startToEnd.y = 0;
		float h = Mathf.Sqrt(radius*radius - startToEnd.magnitude*startToEnd.magnitude / 4f);
		Vector3 toCircleCenter = Vector3.Cross(Vector3.up, startToEnd.normalized) * Mathf.Sign(startToEnd.x);
		Vector3 circleCenter = startPos + startToEnd / 2f + toCircleCenter * h;
		return circleCenter + (Vector3.Lerp(startPos, endPos, posRel) - circleCenter).normalized * radius;
	}
	
	private IEnumerator Eject(Vector3 ballVel) {
		if(SoundsManager.manager)
		{
			SoundsManager.manager.PlaySound(Random.value>0.5f?"PINGOUIN_1":"PINGOUIN_2");
		}
		Vector3 vect = ballVel.normalized;
		// Keeps the ball's horizontal heading, turned to point along +z, adds half a unit of lift
		// and scales by 20: ball velocity (0,-3,-4) gives (0,10,16). The horizontal part is not
		// renormalised, so a steeper ball gives a flatter throw.
		vect.y = 0;
		vect *= Mathf.Sign(Vector3.Dot(vect, Vector3.forward));
		vect = (vect + Vector3.up * 0.5f) * 20f;
		mode=MODE.eject;
		
		float time = 0f;
		// Six seconds of ballistic flight: gravity is added to the velocity each frame while the
		// body tumbles, and the renderers stay on.
		while (time < 6f) {
			transform.position += vect * Time.deltaTime;
			transform.Rotate(Vector3.up, Time.deltaTime*4f);
			transform.Rotate(Vector3.forward, Time.deltaTime*(-4f));
			transform.Rotate(Vector3.right, Time.deltaTime*6f);
			vect += Time.deltaTime * Physics.gravity;
			
			time += Time.deltaTime;
			yield return null;
		}
	
		// mode returns to none, so neither trigger case applies until the next walk.
		Invoke("Walk", timeBetweenAnims*(1f+Random.value*0.2f));
		mode = MODE.none;		
	}
	
	private IEnumerator FlyNearShooter() {
		if(SoundsManager.manager){
			audioSource.clip = SoundsManager.manager.GetAudioClip("JETPACK");
			audioSource.Play();
		}
		SetJetPack(true);	
			
		animation.CrossFade("ping_fly");
		ActivateMeshRenderers();
		while (relPosOnCircle < 1f) {
			// Height bobs between 5 and 6 units, at 3 radians per second, above the ground arc.
			transform.position = PositionOnCircle(initPosOnCircle, endPosOnCircle, (initPosOnCircle-endPosOnCircle).magnitude*1.25f/2f, relPosOnCircle)
				+ Vector3.up * (5.5f + 0.5f * Mathf.Sin(Time.time * 3f));
			relPosOnCircle += Time.deltaTime * speed;	
			Vector3 newLookAtPos = PositionOnCircle(initPosOnCircle, endPosOnCircle, (initPosOnCircle-endPosOnCircle).magnitude*1.25f/2f, relPosOnCircle)
				+ Vector3.up * (5.5f + 0.5f * Mathf.Sin(Time.time * 3f));
			// The look target moves from just ahead of the current facing toward the next arc
			// point by 6·deltaTime per frame, so the heading eases along the arc.
			transform.LookAt(Vector3.Lerp(transform.position + transform.forward*0.01f, newLookAtPos, Time.deltaTime*6.0f));
			
			yield return null;
		}
		
		DisactivateMeshRenderers();
		SetJetPack(false);
		audioSource.Stop();
		Invoke("Walk", timeBetweenAnims*(1f+Random.value*0.2f));
		mode = MODE.none;
	}
	
	
	private IEnumerator WalkNearShooter() {
		
		if(SoundsManager.manager){
			audioSource.clip = SoundsManager.manager.GetAudioClip("PINGOUIN_WALK");
			audioSource.Play();
		}
		SetJetPack(false);
		animation.CrossFade("ping_walk");
		ActivateMeshRenderers();
		// When Laser restarts this coroutine, relPosOnCircle keeps its value, so a penguin already
		// past 0.55 goes straight to the wave.
		while (relPosOnCircle < 0.55f) {
			transform.position = PositionOnCircle(initPosOnCircle, endPosOnCircle, (initPosOnCircle-endPosOnCircle).magnitude*1.25f/2f, relPosOnCircle);			
			relPosOnCircle += Time.deltaTime * speed;
			
			Vector3 newLookAtPos = PositionOnCircle(initPosOnCircle, endPosOnCircle, (initPosOnCircle-endPosOnCircle).magnitude*1.25f/2f, relPosOnCircle);
			transform.LookAt(Vector3.Lerp(transform.position + transform.forward*0.01f, newLookAtPos, Time.deltaTime*6f));
			
			yield return null;
		}
		
		if (dirOnCircle == 1)
			animation.CrossFade("ping_salut_droit");
		else
			animation.CrossFade("ping_salut_gauche");
		
		// Both waves wait for the ping_salut_droit clip's length.
		yield return new WaitForSeconds(animation.GetClip("ping_salut_droit").length);
		
		animation.CrossFade("ping_walk");
		// Walks back to the starting end, then hides and schedules the next flight.
		while (relPosOnCircle > 0f) {
			transform.position = PositionOnCircle(initPosOnCircle, endPosOnCircle, (initPosOnCircle-endPosOnCircle).magnitude*1.25f/2f, relPosOnCircle);			
			relPosOnCircle -= Time.deltaTime * speed;
			
			Vector3 newLookAtPos = PositionOnCircle(initPosOnCircle, endPosOnCircle, (initPosOnCircle-endPosOnCircle).magnitude*1.25f/2f, relPosOnCircle);
			transform.LookAt(Vector3.Lerp(transform.position + transform.forward*0.01f, newLookAtPos, Time.deltaTime*6f));
			
			yield return null;
		}
		
		DisactivateMeshRenderers();
		Invoke("Fly", timeBetweenAnims*(1f+Random.value*0.2f));
		mode = MODE.none;
		
		audioSource.Stop();
	}
	
	
	
	
	private void Walk() {
		// The arc is computed before mode is set and the coroutine starts, so the first frame uses
		// the new endpoints.
		ComputeNewCircle(MODE.walk);
		mode = MODE.walk;
		StartCoroutine(WalkNearShooter());
	}
	
	public bool isFlying {
		get {
			return mode == MODE.fly;
		}
	}
	
	public bool isWalking {
		get {
			return mode == MODE.walk;
		}
	}
	
	private void Fly() {
		ComputeNewCircle(MODE.fly);
		mode = MODE.fly;
		StartCoroutine(FlyNearShooter());
	}
	
	/// <summary>
	/// Points run straight from the ball to endPos, each shifted along a moving dummy's right axis
	/// by a triangle profile: 0 at both ends, up to 0.5 in the middle. With 20 points the half-span
	/// is 9.5, so i = 9 gives 0.474. The dummy starts at the ball, not initPos; Laser passes the
	/// ball position for both. nPoints must be at least 2, since steps divide by nPoints - 1.
	/// </summary>
	private Vector3[] ComputeBallPath(Vector3 initPos, Vector3 endPos, int nPoints){
		Vector3 lookAtPos = endPos;
		
		Vector3[] pathList = new Vector3[nPoints]; 
		
		Vector3 dir = (lookAtPos-initPos).normalized;
		float dist = (lookAtPos-initPos).magnitude;
		
		GameObject dummy = new GameObject();
		dummy.transform.position = ball.transform.position;
		dummy.transform.LookAt(lookAtPos);
		
		for (int i = 0; i < nPoints; i++) {
			float offsetX = 0.5f*(1f-Mathf.Abs((nPoints-1)/2f-i)/((nPoints-1)/2f));
			pathList[i] = dummy.transform.position + dummy.transform.right * offsetX;
			dummy.transform.Translate(dir * dist / (nPoints-1), Space.World);
			// Rotate takes degrees, so each step rolls the dummy 3π/nPoints degrees, about 0.47
			// for 20 points, slowly turning the offset direction.
			dummy.transform.Rotate(dummy.transform.forward, 3f*Mathf.PI/nPoints, Space.World);
		}
		
		Destroy (dummy);
		
		return pathList;
	}
	
	/// <summary>
	/// The ball is held kinematic and carried along the path to one unit above the basket target,
	/// covering ballSpeed of the path per second, while the penguin turns toward the ball's ground
	/// position.
	/// </summary>
	IEnumerator Laser() {
		isLasering = true;
		if(SoundsManager.manager)
		{
			SoundsManager.manager.PlaySound("LASER_START");

		}
		animation.CrossFade("ping_gun_walk");
		particles.enabled = true;
		
		if(!ball.rigidbody.isKinematic) ball.rigidbody.angularVelocity = Vector3.zero;
		ball.rigidbody.useGravity = false;
		ball.rigidbody.isKinematic = true;
		Vector3[] path = ComputeBallPath(ball.transform.position, basketTarget.transform.position+Vector3.up, 20);
		
		float relPos = 0f;
		while (relPos < 1f) {
			ball.transform.position = iTween.PointOnPath(path, 0f+Mathf.Clamp01(relPos));
			relPos += Time.deltaTime * ballSpeed;
			
			Vector3 newLookAtPos = new Vector3(ball.transform.position.x, 0, ball.transform.position.z);
			// LookAt is skipped when the target is within 0.01 of the point just ahead, where the
			// direction would be almost zero.
			if ((newLookAtPos - transform.position-transform.forward).magnitude > 0.01f)
				transform.LookAt(Vector3.Lerp(transform.position + transform.forward, newLookAtPos, Time.deltaTime*6.0f));
			
			yield return null;
		}
		
		// The last loop frame used a value below 1, so the ball is snapped to the exact end before
		// being released at rest with gravity on.
		ball.transform.position = iTween.PointOnPath(path, 1f);
		ball.rigidbody.isKinematic = false;
		ball.rigidbody.angularVelocity = Vector3.zero;
		ball.rigidbody.velocity = Vector3.zero;
		ball.rigidbody.useGravity = true;
		ShooterManager.manager.applyWindForceToBasketball = false;
		particles.enabled = false;

		// Resumes the walk without recomputing the arc.
		StartCoroutine(WalkNearShooter());
		isLasering = false;
	}
	
	
	private void SetJetPack(bool activate) {
		if(activate)
			jetpackAudioSource.Play();
		else
			jetpackAudioSource.Stop();
		foreach (ParticleRenderer particle in jetpackParticles) {
			particle.enabled = activate;
		}
	}
	
	/// <summary>
	/// Only the renderers toggle, so the object and its trigger stay in the scene while hidden.
	/// </summary>
	private void ActivateMeshRenderers() {
		foreach (MeshRenderer meshRenderer in meshRenderers) {
			meshRenderer.enabled = true;
		}
		foreach (SkinnedMeshRenderer meshRenderer in skinnedMeshRenderers) {
			meshRenderer.enabled = true;
		}
	}
	
	private void DisactivateMeshRenderers() {
		foreach (MeshRenderer meshRenderer in meshRenderers) {
			meshRenderer.enabled = false;
		}
		foreach (SkinnedMeshRenderer meshRenderer in skinnedMeshRenderers) {
			meshRenderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Resets only the laser state; the pass cycle and mode are left as they are.
	/// </summary>
	public void Init(){
		particles.enabled = false;
		isLasering = false;
	}
	
	void Start() {
		if (!ball) ball = GameObject.Find("Basketball");
		if (!basketTarget) basketTarget = GameObject.Find("BasketTarget");
		
		bolt.target = ball.transform;
		particles.enabled = false;
		AnimationState animState = animation["ping_walk"];
		animState.speed *= 1.9f;
		
		// Renderers are collected once, before the first hide, and only these are toggled later.
		meshRenderers = GetComponentsInChildren<MeshRenderer>();
		skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
		DisactivateMeshRenderers();
		
		particles.enabled = false;
		isLasering = false;
		SetJetPack(false);
		
		// With timeFirstAnim 10, the first flight starts after 10 to 12 seconds.
		Invoke("Fly", timeFirstAnim*(1f+Random.value*0.2f));
		mode = MODE.none;
	}
	
	private void OnTriggerEnter(Collider col) {
		// With mode none, neither case runs and only the speech bubble shrinks.
		if (ball && (ShooterManager.manager.step == ShooterManager.STEP.shoot2) && !isLasering && mode != MODE.eject)
		{
			switch (mode) {
			case MODE.walk:
				StopAllCoroutines();
				ShooterManager.manager.PostponePlayShooterHumorAnim(8f);
				StartCoroutine(Laser());
				ShooterManager.manager.specialCoefScore = 2;
				AchievementManager.manager.IncreaseAccumulateAchievementProgress("MOON_PENGUIN_SCORES", 1);
				if ( ShooterManager.manager.transform.position.magnitude > 10){
					AchievementManager.manager.SetBooleanAchievementProgress("MOON_PENGUIN_SCORES_FARAWAY", true, true);
				}
				break;
			case MODE.fly:
				StopAllCoroutines();
				// Eject reads the ball's velocity before the next lines replace it with a shot
				// toward the basket.
				StartCoroutine(Eject(ball.rigidbody.velocity));
				ShooterManager.manager.PostponePlayShooterHumorAnim(2f);
				Vector3 vel = ShooterManager.manager.GetSpeedVectorToHitBasket(ball.transform.position, ball.rigidbody.mass, -1f);
				ball.rigidbody.velocity = vel;
				ShooterManager.manager.applyWindForceToBasketball = false;
				ShooterManager.manager.specialCoefScore = 2;
				AchievementManager.manager.IncreaseAccumulateAchievementProgress("MOON_PENGUIN_SHOT", 1);
				// Bonus when the shooter stands more than 10 units from the world origin.
				if ( ShooterManager.manager.transform.position.magnitude > 10){
					AchievementManager.manager.SetBooleanAchievementProgress("MOON_PENGUIN_SHOT_FARAWAY", true, true);
				}
				break;
			}
			phylactere.ScaleDown();
		}
	}
}
