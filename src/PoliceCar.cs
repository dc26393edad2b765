/*
 * Drives a police car in along one iTween path, braking near the end. It then tells the bench
 * character it has arrived, waits two seconds, drives off along a second path and destroys itself.
 * StartAnim begins this, and the arrival path is read in Start, so StartAnim needs Start to have
 * run.
 */
using UnityEngine;
using System.Collections;

public class PoliceCar : MonoBehaviour {
	public float fullSpeedCar;
	public iTweenPath itweenPathArrival;
	public iTweenPath itweenPathDepart;
	private Vector3[] arrivalPath;
	private Vector3[] departPath;
	
	public Transform friendOnBentch;
	bool touchedTheCar = false;
	
	
	private void StartAnim() {
		StartCoroutine(AnimCar());
	}
	
	private IEnumerator AnimCar() {
		audio.Play();
		float step = 0f;
		float speed = fullSpeedCar;
		bool brakeSoundPlayed = false;
		while (step < 1f) {
			step += speed * Time.deltaTime;
			// In the last tenth of the path the car brakes by 2% per frame, down to a tenth of its
			// full speed, so that it always arrives.
			if (step > 0.9f) {
				if (!brakeSoundPlayed) {
					if(SoundsManager.manager)
					{
						SoundsManager.manager.PlaySound("POLICECAR_BREAK");
					}
					brakeSoundPlayed = true;
				}
				speed = Mathf.Max(fullSpeedCar * 0.1f, speed * 0.98f);
			}
			transform.position = iTween.PointOnPath(arrivalPath, step);
			// Faces the point one frame further on, so the car's heading follows the curve.
			transform.LookAt(iTween.PointOnPath(arrivalPath, step+speed*Time.deltaTime));
			yield return null;
		}

		friendOnBentch.SendMessage("PoliceCarIsHere", SendMessageOptions.DontRequireReceiver);
		if(SoundsManager.manager)
		{
			SoundsManager.manager.PlaySound("POLICEMEN");
		}

		yield return new WaitForSeconds(2f);
		
		if(SoundsManager.manager)
		{
			SoundsManager.manager.PlaySound("POLICECAR_START");
		}
		step = 0f;
		departPath = iTweenPath.GetPath(itweenPathDepart.pathName, iTweenPath.PATHMODE.world);
		while (step < 1f) {
			step += speed * Time.deltaTime;
			// Departure starts from the braked speed, at least a tenth of full, and grows 7% per
			// frame up to two thirds of full: full 0.3 gives 0.03 rising to 0.2.
			speed = Mathf.Min(fullSpeedCar/1.5f, speed*1.07f);
			transform.position = iTween.PointOnPath(departPath, step);
			transform.LookAt(iTween.PointOnPath(departPath, step+speed*Time.deltaTime));
			yield return null;
		}
		Destroy(gameObject);
	}
	
	void Start () {
		arrivalPath = iTweenPath.GetPath(itweenPathArrival.pathName, iTweenPath.PATHMODE.world);
	}
	
	private void OnCollisionEnter(Collision col) {
		if (!touchedTheCar && col.transform.name.Equals("Basketball")) {
			touchedTheCar = true;
			AchievementManager.manager.SetBooleanAchievementProgress ("STREET_TOUCH_POLICE_CAR", true, true);
		}
	}
}
