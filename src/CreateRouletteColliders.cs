/*
 * Builds a ring of nSegments copies of a collider prefab under this object. Each copy is turned
 * about the up axis by offsetAngle plus an equal share of 360 degrees, so 8 segments sit 45
 * degrees apart.
 */
using UnityEngine;

public class CreateRouletteColliders : MonoBehaviour {
	public GameObject colliderSegmentPrefab;
	public float offsetAngle;
	public int nSegments;
	
	void Start () {
		for(int i = 0; i < nSegments; ++i) {
			GameObject go = Instantiate(colliderSegmentPrefab) as GameObject;
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localEulerAngles = Vector3.zero;
			
			go.transform.Rotate(transform.up, offsetAngle + i * 360f / nSegments);
		}
		
		
	}
}
