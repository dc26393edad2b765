/*
 * Attached to the ball. It reports collisions to GameManager by message while the shot is in the
 * air or ending, and it slows the ball when it enters colliderDown.
 */
using UnityEngine;

public class BallTouchedSomething : MonoBehaviour {


    private void OnCollisionEnter(Collision col) {
        if(ShooterManager.manager.step == ShooterManager.STEP.shoot2 || ShooterManager.manager.step == ShooterManager.STEP.endAnim)
            GameManager.manager.SendMessage("BallTouchedSomething",col.gameObject,SendMessageOptions.RequireReceiver);
    }


    private void OnTriggerEnter(Collider col) {
        // The speed is halved once for each entry during shoot2. A kinematic body is skipped
        // because physics does not drive its velocity.
        if(ShooterManager.manager.step == ShooterManager.STEP.shoot2 && col.name.Equals("colliderDown") && !rigidbody.isKinematic)
            rigidbody.velocity /= 2;
    }



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
