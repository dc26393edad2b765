/*
 * Swings the object back and forth about its local up axis at a rate that follows sin of time.
 */
using UnityEngine;

public class Radar : MonoBehaviour {
	
	public float rotSpeed;

	void Update() {
		transform.Rotate (Vector3.up, rotSpeed * Mathf.Sin(Time.time) * Time.deltaTime, Space.Self);
	}
}
