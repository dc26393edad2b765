/*
 * Sets the camera's height from its distance to the shooter on the ground plane.
 */
using UnityEngine;

public class CameraLookAtTargetPosition : MonoBehaviour 
{
    void Update() {
        Vector3 camPos = transform.position;
        
        Vector3 distance = transform.position - ShooterManager.manager.transform.position;
        distance.y = 0;
        
        // At a distance of 4.35 the height is 2, and at 12.5 or more it is 1.5; for example, 8.425
        // gives 1.75.
        camPos.y = Mathf.Lerp(2,1.5f, Mathf.Clamp01((distance.magnitude - 4.35f)/8.15f));
        
        transform.position = camPos;
    }
}
