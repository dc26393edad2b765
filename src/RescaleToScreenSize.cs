/*
 * Widens the object once by the ratio of the current screen aspect to a reference aspect, then
 * removes this component.
 */
using UnityEngine;

public class RescaleToScreenSize : MonoBehaviour {

	public float refScreenRatio;

	void Start () {

		float screenRatio = (float)Screen.width / (float)Screen.height;

		float coef = screenRatio / refScreenRatio;

		Debug.Log("COEF: " + coef);

		transform.localScale = new Vector3(transform.localScale.x * coef, transform.localScale.y, transform.localScale.z);

		Destroy(this);
	}
}
