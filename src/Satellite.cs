/*
 * Orbits the object around the world origin's vertical axis while it faces the origin and slowly
 * rolls about its forward axis.
 */
using UnityEngine;

public class Satellite : MonoBehaviour {

	public float rotSpeed;
	private float angle;

	void Update ()
	{
		transform.RotateAround(Vector3.zero, Vector3.up, Time.deltaTime * rotSpeed);

		angle += Time.deltaTime * rotSpeed / 40f;

		transform.LookAt(Vector3.zero);
		transform.Rotate(transform.forward, angle, Space.World);
	}
}
