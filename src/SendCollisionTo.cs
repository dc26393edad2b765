/*
 * Forwards each trigger or collision contact with the object named Basketball to the target as a
 * OneColliderHasBeenTouched message carrying this collider's type; a target without that method
 * ignores it.
 */
using UnityEngine;

public class SendCollisionTo : MonoBehaviour {

	public GameObject target;
	public BasketScoreManager.COLLIDER_TYPE type;

	void OnTriggerEnter(Collider col)
	{
		if ( col.name.Equals("Basketball") )
		{
			target.SendMessage("OneColliderHasBeenTouched", type, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnCollisionEnter(Collision col)
	{
		if ( col.collider.name.Equals("Basketball") )
		{
			target.SendMessage("OneColliderHasBeenTouched", type, SendMessageOptions.DontRequireReceiver);
		}
	}
}
