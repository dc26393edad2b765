/*
 * Moves a kite around flyCenterPoint, facing lookAtPoint, and draws a sagging Vectrosity line back
 * to that point. Init allocates the line and resets to fly mode; until it runs, Update moves the
 * kite without drawing. Attack swoops through a target and away, then sends HumorAnimEnded to
 * ShooterManager. The mode stays attack until Init runs again.
 */
using System.Collections;
using UnityEngine;
using Vectrosity;

public class Kite : MonoBehaviour
{
	enum MODE
	{
		fly,
		attack,
		none
	}
	
	MODE mode;
	public Transform flyCenterPoint;
	public Transform lookAtPoint;
	public Vector2 flySpeed;
	public Vector2 flyAmplitude;
	public Material kiteLineMaterial;
	VectorLine kiteLine;
	public int nSegmentsPerLine = 100;
	Vector3[] linePoints;
	public float maxYLineOffset;

	public float attackDuration;
	public Vector3 eulerAnglesAttackLocalRot;

	/// <summary>
	/// Cosine on x and sine on y, each with its own speed and amplitude; equal speeds trace an
	/// ellipse.
	/// </summary>
	Vector3 GetKiteLocalPosition(float t)
	{
		return new Vector3(
			Mathf.Cos(flySpeed.x * t) * flyAmplitude.x,
			Mathf.Sin(flySpeed.y * t) * flyAmplitude.y,
			0);
	}

	/// <summary>
	/// Segment i joins points 2i and 2i+1 along the kite-to-lookAtPoint line, sagged by sin(πi/n),
	/// which is zero at both ends and full mid-line; the sag is clamped between 0 and the kite's
	/// height.
	/// </summary>
	void SetLinePoints(ref Vector3[] linePoints)
	{
		float effectiveMaxYLineOffset = Mathf.Clamp(maxYLineOffset, 0, transform.position.y);
		for (int i = 0; i < nSegmentsPerLine; i++)
		{
			linePoints[2 * i] = Vector3.Lerp(transform.position, lookAtPoint.position, (float)i / nSegmentsPerLine) - Vector3.up * Mathf.Sin(Mathf.PI * i / nSegmentsPerLine) * effectiveMaxYLineOffset;
			linePoints[2 * i + 1] = Vector3.Lerp(transform.position, lookAtPoint.position, (float)(i + 1) / nSegmentsPerLine) - Vector3.up * Mathf.Sin(Mathf.PI * (i + 1) / nSegmentsPerLine) * effectiveMaxYLineOffset;
		}
	}

	public void Init() 
	{
		StopAllCoroutines();
		mode = MODE.fly;
		if (kiteLine != null) { Vectrosity.VectorLine.Destroy(ref kiteLine); }
		linePoints = new Vector3[nSegmentsPerLine *2];
		kiteLine = new VectorLine("kiteLine", linePoints, kiteLineMaterial, 1.5f);
	}
	
	void Start() 
	{ 
		flyCenterPoint.LookAt(lookAtPoint);
	}
	
	void Test ()
	{
		Attack (ShooterManager.manager.transform.position + ShooterManager.manager.transform.forward *2 + ShooterManager.manager.transform.up *2);
	}

	IEnumerator AttackCoroutine(Vector3 target)
	{
		float elapsedTime = 0;
		
		Vector3 startPos = transform.position;
		float kiteAngle = 0;

		// vect is horizontal and perpendicular to the lookAtPoint-to-target direction. The ray's
		// distance to the plane through lookAtPoint, doubled, places endPos on the mirror side.
		Vector3 vect = Vector3.Cross(Vector3.up, (target - lookAtPoint.position)).normalized;
		Plane plan = new Plane(vect, lookAtPoint.position);
		Ray ray = new Ray(startPos, vect);
		float dist = 0;
		plan.Raycast(ray, out dist);
		Vector3 endPos = transform.position + vect * dist * 2;
		bool soundHasBeenPlayed = false;

		// Lasts twice attackDuration. The first half flies to target while rolling up to 90°, and
		// the second flies on to endPos while leveling, playing the sound once.
		while (elapsedTime < attackDuration * 2)
		{
			float k = elapsedTime / (attackDuration * 2);
			// The height weight 4(k-0.5)² is 1 at both ends and 0 mid-way, so the kite dips to
			// target.y; at k 0.25 the weight is 0.25, three quarters of the way down.
			float kpos = 4 * (Mathf.Pow(k - 0.5f, 2));
			Vector3 pos;
			if (k < 0.5f)
			{
				pos = Vector3.Lerp(startPos, target, k * 2);
				kiteAngle = Mathf.Lerp(0, Mathf.PI/2, Mathf.Sqrt(k * 2));
			}
			else
			{
				if (!soundHasBeenPlayed)
				{
					soundHasBeenPlayed = true;
					if (SoundsManager.manager) { SoundsManager.manager.PlaySound("KITE_FLYING"); }
				}
				pos = Vector3.Lerp(target, endPos, (k - 0.5f) * 2);
				kiteAngle = Mathf.Lerp(Mathf.PI/2, 0, (k - 0.5f) * 2);
			}
			pos.y = Mathf.Lerp(target.y, startPos.y, kpos);
			transform.position = pos;
			elapsedTime += Time.deltaTime;
			transform.LookAt(lookAtPoint);

			transform.Rotate(transform.forward, kiteAngle * Mathf.Rad2Deg, Space.World);
			
			SetLinePoints(ref linePoints);
			kiteLine.Draw3D();
			
			yield return null;
		}
		ShooterManager.manager.SendMessage("HumorAnimEnded");
		yield break;
	}
	
	void Attack(Vector3 target)
	{
		mode = MODE.attack;
		StartCoroutine("AttackCoroutine", target);
	}

	public bool isAttacking
	{
		get
		{
			return mode == MODE.attack;
		}
	}

	void OnDestroy ()
	{
		if (kiteLine != null) { Vectrosity.VectorLine.Destroy(ref kiteLine); }
	}

	void Update () 
	{
		switch(mode)
		{
		case MODE.fly:
			transform.position = flyCenterPoint.TransformPoint(GetKiteLocalPosition(Time.time));
			transform.LookAt(lookAtPoint);

			if (kiteLine != null) 
			{
				SetLinePoints(ref linePoints);
				kiteLine.Draw3D(); 
			}
			break;
		}
	}
}
