/*
 * Each frame looks for the basket's SetBasketSize. Once it is found, the z position is scaled by
 * its coefficient once and the component removes itself.
 */
using UnityEngine;

public class RepositionBasketTargetAccordingToBasketSize : MonoBehaviour {
	void Update() {
		SetBasketSize setBasketSize = GameObject.Find("Basket").GetComponentInChildren<SetBasketSize>();
		if (setBasketSize) {
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z*setBasketSize.GetBasketSizeCoef());
			Destroy (this);
		}
	}
}
