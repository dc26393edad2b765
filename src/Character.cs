/*
 * Holds the character's ball anchor, its hand and pelvis references, and its sex; DeleteColliders
 * removes the box colliders on the hands and pelvis.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    
    public Transform ballRefPos;
    public Transform leftHandRef;
    public Transform rightHandRef;
    public Transform bassinRef;
	
	[HideInInspector]
	public CharacterManager.SEXE sexe;
	
	private void DeleteColliders() {
		Destroy(leftHandRef.GetComponent<BoxCollider>());
		Destroy(rightHandRef.GetComponent<BoxCollider>());
		Destroy(bassinRef.GetComponent<BoxCollider>());
	}
}
