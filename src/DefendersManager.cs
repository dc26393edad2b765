/*
 * Sets up one or two defenders around the shooter for a level. Init gives each defender a random
 * character type other than the shooter's, and no two defenders share a type. With two defenders,
 * it spreads them ±15°, staggers their animation phase and randomly picks which one stands nearer
 * (0.62) and acts as the thief. StopDefenders halts each active defender unless it is in the
 * middle of stealing.
 */
using UnityEngine;
using System.Collections.Generic;

public class DefendersManager : MonoBehaviour {
	public static DefendersManager manager;
	public Defender leftDefender;
	public Defender rightDefender;
	[HideInInspector]
	public bool defenderHasTouchedBall;
	
	void Awake() {
		// Only the first instance becomes the shared manager.
		if(!manager) {
			manager = this;
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void Init() {
		int nDefenders = LevelManager.manager.numberOfDefenders;
		leftDefender.type = CharacterManager.TYPE.none;
		// Both start as none, so in the single-defender case the right one stays none and
		// StopDefenders skips it.
		rightDefender.type = CharacterManager.TYPE.none;
		
		List<CharacterManager.TYPE> defendersTaken = new List<CharacterManager.TYPE>();
		defendersTaken.Add(CharacterManager.manager.curShooter);
		
		CharacterManager.TYPE leftDef = CharacterManager.manager.GetRandomPartnerExcluding(CharacterManager.manager.curShooter, defendersTaken);
		defendersTaken.Add(leftDef);
		leftDefender.type = leftDef;
		leftDefender.startAnimRelStep = Random.value;

		// ALWAYS LEFT DEFENDER
		if(nDefenders == 2) {
			CharacterManager.TYPE rightDef = CharacterManager.manager.GetRandomPartnerExcluding(CharacterManager.manager.curShooter, defendersTaken);
			rightDefender.type = rightDef;
			
			leftDefender.angleOffset = 15.0f;
			rightDefender.angleOffset = -15.0f;
			// Offsets the right defender's phase by 0.2 to 0.4, wrapped into [0,1). For example,
			// 0.9 + 0.2 + 0.1 = 1.2 gives 0.2.
			rightDefender.startAnimRelStep = Mathf.Repeat(leftDefender.startAnimRelStep + 0.2f + (Random.value * 0.2f), 1.0f);
			if(Random.value > 0.5f) {
				leftDefender.distanceFromBasket = 0.62f;
				rightDefender.distanceFromBasket = 0.9f;
				rightDefender.isAThief = true;
				leftDefender.isAThief = false;
			}
			else {
				leftDefender.distanceFromBasket = 0.9f;
				rightDefender.distanceFromBasket = 0.62f;
				rightDefender.isAThief = false;
				leftDefender.isAThief = true;
			}
			leftDefender.Init();
			rightDefender.Init();
		}
		else {
			leftDefender.distanceFromBasket = 0.62f;
			leftDefender.angleOffset = 0.0f;
			leftDefender.isAThief = true;
			leftDefender.Init();
		}
		defenderHasTouchedBall = false;
	}
	
	private void StopDefenders() {
		if(leftDefender.type != CharacterManager.TYPE.none && !leftDefender.isAthiefStealing) {
			leftDefender.StopDefender();
		}
		if(rightDefender.type != CharacterManager.TYPE.none && !rightDefender.isAthiefStealing) {
			rightDefender.StopDefender();
		}
	}
}
