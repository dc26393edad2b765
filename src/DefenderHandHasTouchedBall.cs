/*
 * Any collision of this hand, with any object, sets the shared defenderHasTouchedBall flag in
 * DefendersManager.
 */
using UnityEngine;

public class DefenderHandHasTouchedBall : MonoBehaviour {
	
	
	private void OnCollisionEnter(Collision col) {
		
		DefendersManager.manager.defenderHasTouchedBall = true;
	}
}
