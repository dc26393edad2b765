/*
 * Drives one defender's steal of the ball. StartThiefAnim removes the character's colliders,
 * records the start position and starts ThiefInAction. ThiefInAction moves the defender each frame
 * along a curved arc toward the ball's ground position, using PositionOnCircle, until it is within
 * 1.5 units. It then plays an interception clip, waits 0.5 s and parents the ball to the hand
 * transform. coefCircleDirection picks which side the arc bulges to.
 */
using UnityEngine;
using System.Collections;

public class DefenderThief : MonoBehaviour {
	private GameObject ball;
	public Defender.LEFTRIGHT leftOrRight;
	public Transform ballPosInhands;
	public float speed;
	private Vector3 initPos;
	[HideInInspector]
	public bool animStarted;
	[HideInInspector]
	public float coefCircleDirection;
	private Character character;
	private float relPosOnCircle;

	// Use this for initialization
	void Start () {
		character = GetComponent<Character>();
		if(!ballPosInhands) {
			ballPosInhands = character.ballRefPos;
		}
		if(!ball) {
			ball = GameObject.Find("Basketball");
		}
		Init();

		AnimationState state = animation["course_loop"];
		state.speed *= 1.0f;
		animStarted = false;
	}
	
	public void Init() {
		StopCoroutine("ThiefInAction");
	}
	
	private void StartThiefAnim() {
		character.SendMessage("DeleteColliders", SendMessageOptions.DontRequireReceiver);
		animStarted = true;
		initPos = transform.position;
		relPosOnCircle = 0.0f;
		animation.CrossFade("course_loop");
		StartCoroutine(ThiefInAction());
	}
	
	/// <summary>
	/// Builds the arc through startPos and endPos as a horizontal circle. m is the flattened chord,
	/// l is the distance from the chord's middle to the circle's centre e, and the result is the
	/// straight-line point at posRel pushed out to the circle. radius must be at least half the
	/// chord, or the square root gives NaN. For example, start (0,0,0), end (2,0,0), radius 2 and
	/// coefficient 1 give l≈1.732 and e=(1,0,-1.732), and posRel 0 returns the start point.
	/// </summary>
	public Vector3 PositionOnCircle(Vector3 startPos, Vector3 endPos, float radius, float posRel) { // posRel doit etre compris entre 0 et 1
		Vector3 m = endPos - startPos;
		m.y = 0.0f;
		float l = Mathf.Sqrt(radius*radius - (m.magnitude*m.magnitude/4.0f));
		Vector3 u = (Vector3.Cross(Vector3.up, m.normalized) * coefCircleDirection);
		Vector3 e = startPos + m/2 + u*l;
		return e + (Vector3.Lerp(startPos, endPos, posRel) - e).normalized * radius;
	}
	
	
	private IEnumerator ThiefInAction() {
		print("ThiefInAction: " + gameObject.name);
		if(SoundsManager.manager) {
			SoundsManager.manager.PlaySound("SHOOTER_RUN");
		}
		// The large starting vector makes the loop run at least once.
		Vector3 vect = Vector3.one * 1000.0f;
		float maxDist = 1.5f;
		while(vect.magnitude > maxDist) {
			Vector3 balPosOnGround = ball.transform.position;
			balPosOnGround.y = 0.0f;
			vect = (balPosOnGround - transform.position);
			// The radius works out to the full start-to-ball distance, equal to the chord, so l =
			// r·√3/2 and the path is a 60° arc. Vector3.Lerp clamps posRel, so once relPosOnCircle
			// passes 1 the defender sits on the ball's ground point and the loop ends.
			transform.position = PositionOnCircle(initPos, balPosOnGround, (initPos - balPosOnGround).magnitude*2.0f/2.0f, relPosOnCircle);
			relPosOnCircle += speed*Time.deltaTime;
			// Looks at the point one step further along, so the defender faces its direction of
			// travel.
			transform.LookAt(PositionOnCircle(initPos, balPosOnGround, (initPos - balPosOnGround).magnitude*2.0f/2.0f, relPosOnCircle));
			yield return null;
		}
		switch(leftOrRight) {
		case Defender.LEFTRIGHT.left:
			animation.CrossFade("interception_droite"); break;
		case Defender.LEFTRIGHT.right:
			animation.CrossFade("interception_gauche"); break;
		}
		// The ball reaches the hands this long into the interception clip.
		float timeTransferBall = 0.5f;
		yield return new WaitForSeconds(timeTransferBall);
		ball.transform.parent = ballPosInhands;
		ball.transform.localPosition = Vector3.zero;
		ShooterManager.manager.SendMessage("PlayShooterHumorAnim", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(animation.GetClip("interception_droite").length-timeTransferBall);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
