/*
 * Places the camera behind the shooter, on the line from the basket target, and keeps it looking
 * at that target. While no CameraCruise is attached and the shooter step is not none, Update snaps
 * the camera into position. The throw and success messages add a CameraCruise that drifts the
 * camera to another position and widens the view. Init removes the cruise and restores the field
 * of view.
 */
using UnityEngine;

public class CameraPosition : MonoBehaviour 
{
	
	public static CameraPosition manager;
	
	
	public Transform cameraTarget;
	
	public float distanceBehindShooter;
	public float distanceAboveGround;
	
	private CameraCruise cruise;
	public float cruiseSpeed;
	public float cruiseDistanceBehindShooter;
	public float cruiseDistanceAboveGround;
	public float successCruiseDistanceBehindShooter;
	public float successCruiseDistanceAboveGround;
	

	public float cameraStartFieldOfView;
	
	void Awake () {
		if(!manager)
			manager = this;
	}

    /// <summary>
    /// Height is dropped before normalizing, so distanceBehind is measured along the ground and
    /// distanceAbove is then added straight up.
    /// </summary>
    Vector3 PositionCamera(float distanceBehind, float distanceAbove) {
        
        
        Vector3 toward = cameraTarget.position - ShooterManager.manager.transform.position;
        toward.y = 0;
        
        toward.Normalize();
        
        return ShooterManager.manager.transform.position - toward*distanceBehind + Vector3.up * distanceAbove;
        
    }
	
	public void Init() {
		if(cruise) Destroy(cruise);
		camera.fieldOfView = cameraStartFieldOfView;
	}

	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// This is skipped while a cruise runs, so during a cruise only the cruise moves the
		// camera.
		if( !cruise && ShooterManager.manager.step != ShooterManager.STEP.none)
			transform.position = PositionCamera(distanceBehindShooter,distanceAboveGround);
		

		
		transform.LookAt(cameraTarget);
		
	}

	void CruiseAfterSuccessfulShot() {
	    
	    Debug.Log("CruiseAfterSuccessfulShot");
		// The existing cruise is destroyed first so that only one drives the camera.
		if(cruise) Destroy(cruise);
		
		cruise = gameObject.AddComponent<CameraCruise>();
		cruise.speed = cruiseSpeed;
		cruise.targetPos = PositionCamera(successCruiseDistanceBehindShooter,successCruiseDistanceAboveGround);
		// The view may widen by up to 5 degrees from its current value.
		cruise.maxFieldView = camera.fieldOfView + 5;
	}

	void ThrowingBallOutOfTime() {
		Debug.Log("ThrowingBallOutOfTime");
		cruise = gameObject.AddComponent<CameraCruise>();
		cruise.speed = cruiseSpeed;
		cruise.targetPos = PositionCamera(cruiseDistanceBehindShooter,cruiseDistanceAboveGround);
		cruise.maxFieldView = camera.fieldOfView + 5;
	}

	void ThrowingBall() {
		Debug.Log("ThrowingBall");
		cruise = gameObject.AddComponent<CameraCruise>();
		cruise.speed = cruiseSpeed;
		cruise.targetPos = PositionCamera(cruiseDistanceBehindShooter,cruiseDistanceAboveGround);
		cruise.maxFieldView = camera.fieldOfView + 5;

	}
}
