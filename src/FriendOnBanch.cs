/*
 * A friend sitting on a bench who runs off. Start attaches a random character model as a child,
 * plays the sitting clip and finds the start point on the flee path. PoliceCarIsHere starts
 * FleeAway, which plays the flee clip, disables both colliders, runs along the path to its end and
 * then destroys the object.
 */
using UnityEngine;
using System.Collections;

public class FriendOnBanch : MonoBehaviour {
	public string animAssis;
	public string animFuite;
	public string animRun;
	public Collider colliderLegs;
	public Collider colliderTrunk;
	
	
	private Animation animationFriend;
	public iTweenPath iTweenFleePath;
	private Vector3[] pathFlee;
	public float speedFlee;
	private float startStep;
	private GameObject friendGFXGO;
	
	// Use this for initialization
	void Start () {
		friendGFXGO = CharacterManager.manager.GetPrefabFromResources(CharacterManager.manager.randomType);
		Tools.SetLayerRecursive(friendGFXGO.transform, LayerMask.NameToLayer("Default"));
		friendGFXGO.transform.parent = transform;
		friendGFXGO.transform.localScale = Vector3.one;
		friendGFXGO.transform.localPosition = Vector3.zero;
		friendGFXGO.transform.localEulerAngles = Vector3.zero;
		
		animationFriend = friendGFXGO.GetComponentInChildren<Animation>();
		animationFriend.Play(animAssis);
		pathFlee = iTweenPath.GetPath(iTweenFleePath.pathName, iTweenPath.PATHMODE.world);
		float minDist = float.PositiveInfinity;
		float minDistStep = 0.0f;
		// Samples the path at steps of 0.001 and keeps the parameter closest to the bench
		// position, so the run starts where the friend already stands.
		for(int i=0; i<1000; i++) {
			float iPath = i/1000.0f;
			Vector3 pointPath = iTween.PointOnPath(pathFlee, iPath);
			float curDist = (pointPath - transform.position).magnitude;
			if(curDist < minDist) {
				minDist = curDist;
				minDistStep = iPath;
			}
		}
		startStep = minDistStep;
	}
	
	private IEnumerator FleeAway() {
		animationFriend.CrossFade(animFuite);
		yield return new WaitForSeconds(animationFriend.GetClip(animFuite).length);
		colliderLegs.enabled = false;
		colliderTrunk.enabled = false;
		animationFriend.CrossFade(animRun, 1.0f);
		if(SoundsManager.manager) {
			SoundsManager.manager.PlaySound("SHOOTER_RUN");
		}

		float step = startStep;
		
		// speed grows 10% per frame from a tenth of speedFlee up to speedFlee, but it only sets
		// how far ahead the friend looks. The position always advances at speedFlee. For example,
		// speedFlee 0.2 from startStep 0.4 takes 3 s.
		float speed = speedFlee/10.0f;
		while(step < 1.0f) {
			speed = Mathf.Min(speedFlee, speed*1.1f);
			transform.position = iTween.PointOnPath(pathFlee, step);
			transform.LookAt(iTween.PointOnPath(pathFlee, (step + speed*Time.deltaTime)));
			step += (speedFlee*Time.deltaTime);
			yield return null;
		}
		Destroy(gameObject);
	}
	
	public void PoliceCarIsHere() {
		StartCoroutine(FleeAway());
	}
}
