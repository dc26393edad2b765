using UnityEngine;

/// <summary>
/// The beach level's zeppelin, circling slowly around the origin (ShooterManager checks whether it is behind the basket).
/// </summary>
public class zeppelin : MonoBehaviour {

	public float rotSpeed;

	void Update () {
		transform.RotateAround(Vector3.zero, Vector3.up, Time.deltaTime * rotSpeed);
	}
}
