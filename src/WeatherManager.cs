using UnityEngine;

public class WeatherManager : MonoBehaviour {

	public static WeatherManager manager;

	// Signed force along the shooter's right; 0 is calm.
	[HideInInspector]
	public float wind;

	void Awake()
	{
		manager = this;
	}

	/// <summary>
	/// Called for every shot. Wind blows only when the player turned it on (ACTIVATE_WIND) and the level
	/// has some (LevelManager.windForce, the second lap), scaled by the menu's WIND_FORCE_COEF, from the
	/// left or the right at random.
	/// </summary>
	public void InitWeather()
	{
		wind = 0f;
		if (PlayerPrefs.GetInt("ACTIVATE_WIND") == 1)
		{
			float coef = PlayerPrefs.HasKey("WIND_FORCE_COEF") ? PlayerPrefs.GetFloat("WIND_FORCE_COEF") : 1f;
			wind = LevelManager.manager.windForce * coef * (Random.value < 0.5f ? -1f : 1f);
		}
	}
}
