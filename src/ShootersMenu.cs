using UnityEngine;

public class ShootersMenu : MonoBehaviour {

	public static ShootersMenu manager;

	void Awake()
	{
		manager = this;
	}

	void Start()
	{
		ShowCurrentShooter();
	}

	// Sent by Menu.NextShooterHasBeenHit.
	private void NextShooter()
	{
		CharacterManager.manager.SelectNextShooter();
		ShowCurrentShooter();
	}

	// One child per character type, in CharacterManager.TYPE order; only the current shooter's is shown.
	private void ShowCurrentShooter()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(i == (int)CharacterManager.manager.curShooter);
			i++;
		}
	}
}
