/*
 * Moves a bus along a world-space iTween path once StartAnim runs, plays its audio four seconds
 * later, spins the wheels every frame and reports an achievement the first time the basketball
 * hits it. Start caches the path, so StartAnim must come after Start.
 */
using UnityEngine;
using System.Collections;

public class SchoolBusMove : MonoBehaviour {

	public iTweenPath busPath;
	private Vector3[] path;

	public float speed;

	public float wheelRotSpeedCoef;
	public Transform wheelsFront;
	public Transform wheelsRear;

	private Vector3 v;

	private bool touchedTheBus;

	void Start ()
	{
		path = iTweenPath.GetPath(busPath.pathName, iTweenPath.PATHMODE.world);
	}

	void PlayAudio()
	{
		audio.Play();
	}

	void StartAnim()
	{
		Invoke("PlayAudio", 4f);
		StartCoroutine(AnimBus());
	}

	IEnumerator AnimBus()
	{
		float step = 0;
		while ( step < 1 )
		{
			step += speed * Time.deltaTime;

			transform.position = iTween.PointOnPath(path, step);
			// Faces the point one more step ahead so the bus points along its direction of travel.
			transform.LookAt(iTween.PointOnPath(path, step + speed * Time.deltaTime));

			yield return null;
		}
	}

	void Update ()
	{
		// The wheels turn a fixed angle per frame, whether or not the bus is moving.
		wheelsFront.Rotate(Vector3.forward, speed * wheelRotSpeedCoef);
		wheelsRear.Rotate(Vector3.forward, speed * wheelRotSpeedCoef);
	}

	void OnCollisionEnter(Collision col)
	{
		if ( !touchedTheBus && col.transform.name.Equals("Basketball") )
		{
			// Set first so later hits do not report the achievement again.
			touchedTheBus = true;
			AchievementManager.manager.SetBooleanAchievementProgress("STREET_TOUCH_BUS", true, true);
		}
	}
}
