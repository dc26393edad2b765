/*
 * Plays the dog gag. StartDogAnim shows the dog, plays the run cycle and starts DogFollowsPath.
 * That coroutine first follows the iTween path while facing where the ball was at the start. It
 * then runs straight at the ball until the check point is within 0.5 units of it, takes the ball
 * in its mouth with physics frozen, plays the attack clip and tells ShooterManager the humor
 * animation has ended. Init stops everything, hides the dog and resets its position and the
 * trashcan-cover flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Dog : MonoBehaviour {
	private GameObject ball;
	
	public Transform dogTransfCheckPos;
	public Transform ballPosInGueule;
	public SkinnedMeshRenderer skinnedMeshRenderer;
	
	private Vector3 initPos = Vector3.zero;
	public iTweenPath tweenPath;
	
	public float speed;
	private Vector3[] path;
	public bool animPlaying;
	[HideInInspector]
	public bool collisionWithTrashcanCoverHasOccured;
	
	void Start () {
		if(!ball) {
			ball = GameObject.Find("Basketball");
		}
		initPos = transform.position;
		path = iTweenPath.GetPath(tweenPath.pathName, iTweenPath.PATHMODE.world);
		Init();
		AnimationState state = animation["chien_run_cycle"];
		state.speed *= 1.5f;
		animPlaying = false;
	}
	
	public void Init() {
		StopAllCoroutines();
		animPlaying = false;
		skinnedMeshRenderer.enabled = false;
		// A zero initPos means Start has not recorded the spawn point yet, so the position is left
		// alone.
		if(initPos != Vector3.zero) {
			transform.position = initPos;
		}
		audio.Stop();
		collisionWithTrashcanCoverHasOccured = false;
	}
	
	private void StartDogAnim() {
		transform.position = initPos;
		skinnedMeshRenderer.enabled = true;
		animation.Play("chien_run_cycle");
		StartCoroutine(DogFollowsPath());
		animPlaying = true;
		audio.Play();
	}
	
	private IEnumerator DogFollowsPath() {
		Vector3 lookAtPos = Vector3.zero;
		Vector3 ballPos = new Vector3(ball.transform.position.x, 0.0f, ball.transform.position.z);
		float step = 0.0f;
		while(step < 1.0f) {
			lookAtPos = ballPos;
			// The path point is capped at 0.9, so the dog stands still there for the last tenth of
			// the step. With speed 0.5 the path takes 2 s, and the last 0.2 s is spent standing.
			transform.position = iTween.PointOnPath(path, Mathf.Min(step, 0.9f));
			transform.LookAt(lookAtPos);
			step += (Time.deltaTime * speed);
			yield return null;
		}
		while((dogTransfCheckPos.position - ballPos).magnitude > 0.5f) {
			ballPos = new Vector3(ball.transform.position.x, 0.0f, ball.transform.position.z);
			lookAtPos = Vector3.Lerp(lookAtPos, ballPos, Time.deltaTime*4.0f);
			transform.position += (ballPos - transform.position).normalized*speed*Time.deltaTime;
			transform.LookAt(lookAtPos);
			yield return null;
		}
		ball.transform.parent = ballPosInGueule;
		ball.transform.localPosition = Vector3.zero;
		// Spin is cleared while the body is still non-kinematic, then gravity and physics are
		// switched off so the ball rides with the mouth.
		if(!ball.rigidbody.isKinematic) {
			ball.rigidbody.angularVelocity = Vector3.zero;
		}
		ball.rigidbody.useGravity = false;
		ball.rigidbody.isKinematic = true;
		animation.Play("chien_attack");
		yield return new WaitForSeconds(animation.GetClip("chien_attack").length);
		ShooterManager.manager.SendMessage("HumorAnimEnded");
	}
	
	void OnCollisionEnter(Collision col) {
		if(!collisionWithTrashcanCoverHasOccured && col.collider.name.Equals("couvercle")) {
			collisionWithTrashcanCoverHasOccured = true;
		}
	}
}
