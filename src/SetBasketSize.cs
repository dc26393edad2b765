/*
 * Scales the basket uniformly by a coefficient picked from sizeCoefs by the saved difficulty, and
 * exposes the matching radius; the first instance to wake becomes the static manager.
 */
using UnityEngine;

public class SetBasketSize : MonoBehaviour {

	public static SetBasketSize manager;

	public float refRadius;
	public float[] sizeCoefs;
	public int defaultSizeIndex;

	void Awake()
	{
		if (manager == null)
			manager = this;
	}

	public float radius
	{
		get
		{
			return refRadius * GetBasketSizeCoef();
		}
	}

	public float GetBasketSizeCoef()
	{
		int bSizeIndex = defaultSizeIndex;

		if ( PlayerPrefs.HasKey("DIFFICULTY") )
		{
			int difficulty = PlayerPrefs.GetInt("DIFFICULTY");
			// Difficulty 1 picks index 0; with three coefficients, difficulty 5 clamps to index 2
			// and difficulty 0 to index 0.
			bSizeIndex = Mathf.Clamp(difficulty - 1, 0, sizeCoefs.Length-1);
		}

		return sizeCoefs[bSizeIndex];
	}

	void Start ()
	{
		float sizeCoef = GetBasketSizeCoef();
		transform.localScale = new Vector3(sizeCoef, sizeCoef, sizeCoef);
	}
}
