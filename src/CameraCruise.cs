/*
 * Each frame it moves the camera toward targetPos and widens the field of view by 1% until it
 * reaches maxFieldView.
 */
using UnityEngine;

public class CameraCruise : MonoBehaviour {
    public float maxFieldView;
    public Vector3 offsetPos;
    public Vector3 targetPos;
    public float speed;

    void Update() {
        transform.position = Vector3.Slerp(transform.position,targetPos,Time.deltaTime*speed);
        camera.fieldOfView = Mathf.Min(camera.fieldOfView * 1.01f, maxFieldView);
    }
}
