/*
 * Runs the shooting loop of a basketball throw: it places the shooter on a ring around the basket
 * for each entry of `shoots`, counts down a shot timer, reads a touch or mouse drag that starts on
 * the ball, and launches the ball with a velocity computed to land in the basket. `CreateLevel`
 * finds the level's optional actors and sets gravity, `InitShot` resets ball, timer and actors for
 * the current shot, and `Update` moves `step` through wait, shoot1, shoot2 and endAnim. An
 * animation event on the shoot clip calls `TriggerBallOffHands`, which releases the ball.
 * `FixedUpdate` then pushes it with wind, and a delayed `PlayShooterHumorAnim` plays the reaction.
 * If the timer runs out first, one level actor takes the ball in a fixed order of priority.
 * Scoring, combos and achievements are handled in `ShootIsSuccessful`, and the next shot is always
 * requested from `GameManager` through `PrepareForNextShot`.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShooterManager : MonoBehaviour 
{
	/// <summary>
	/// Index into `shoots` for the current shot. `CreateLevel` sets it to 0 and `GoToNextShot`
	/// advances it.
	/// </summary>
	public int indexShoot;
	
	[HideInInspector]
	public STEP step;
	
	public GameObject shooter;
	public Transform shooterLookAtTarget;
	public Transform basketTarget;
	public Transform ball;
	public Transform ballInHandsPos;
	/// <summary>
	/// Base multiplier on the launch velocity for a normal drag. The low and high pairs below
	/// replace it when the drag length, measured as a fraction of screen height, falls below the
	/// low threshold or above the high one.
	/// </summary>
	public float ballVelocityCoef;
	public float relScreenHeightThresholdLowCoef;
	public float ballVelocityLowCoef;
	public float relScreenHeightThresholdHighCoef;
	public float ballVelocityHighCoef;
	/// <summary>
	/// Extra velocity factor for a windless normal shot whose aim misses the basket by between one
	/// and two rim radii.
	/// </summary>
	public float ballVelocityCoefForIndirectShot;
	
	public float timeBetweenShots;
	/// <summary>
	/// Seconds allowed per shot. `shootTimer` counts down from this value while `step` is wait.
	/// </summary>
	public float maxTimeToShoot;
	
	
	[HideInInspector]
	public float shootTimer;
	public SpriteText timerSpriteText;
	public SpriteText avancementSpriteText;
	public Transform timerHelix;
	
	private GameObject levelGO;
	private Dog dog;
	private PickUp pickup;
	private Bird bird;
	private DefenderThief defenderThief;
	private FriendStanding friendStanding;
	private Pingouin pingouin;
	private MoonPanel moonPanel;
	private Kite kite;
	private zeppelin zepplin;
	private Satellite satellite;
	
	public Texture2D textureBall;
	public Texture2D textureGoldenBall;
	public GameObject skipGOPrefab;
	private GameObject skipGO;
	
	public GameObject projectorPrefab;
	private GameObject projectorGO;
	public string targetTransformProjector;
	
	[Serializable]
	public class SHOOT
	{
		public float radius;
		public float angle;
		public float angleAmpRand;
		public int points;
	} 
	
	public List<SHOOT> shoots = new List<SHOOT>();
	public int specialCoefScore = 1;


	public SlidingForthFingerTip slidingForthFingerTip;
	private GameObject background;
	
	private Animation shooterAnim;
	/// <summary>
	/// Static, so the animation events are added to the clips only on the first `InitShooter` call
	/// of the process.
	/// </summary>
	public static bool eventsHaveBeenSetup;

	public string clipShootName;
	public string clipShootIdleName;
	public string clipEscapeName;
	public string[] clipsDeceptionNames;
	public string[] clipsCelebrationNames;
	public float timeBallOffHands;
	
	/// <summary>
	/// Scene-wide instance, set by the first `ShooterManager` to wake. Other methods in this class
	/// call it instead of `this`.
	/// </summary>
	public static ShooterManager manager = null;
	
	public GameObject animatedScorePrefab;

	/// <summary>
	/// Id of the touch that began on the ball, or -1 when none. On the mouse path, 0 marks a drag
	/// in progress.
	/// </summary>
	private int fingerId;
	private Vector2 basketTargetScreenPos;
	/// <summary>
	/// Screen position where the drag started. `Vector2.zero` means that no drag is tracked.
	/// </summary>
	private Vector2 fingerPosInit;
	private Vector2 fingerPosEnd;
	private float timeStart;
	
	public float maxTimeDisplayGodFinger;

	[HideInInspector]
	public bool applyWindForceToBasketball; //apply when ball leaves hands

	/* *****************************
		Skip
	***************************** */
	void DisplaySkip()
	{
		// Any previous skip object is destroyed first, so at most one exists.
		Destroy(skipGO);
		skipGO = Instantiate(skipGOPrefab) as GameObject;
	}
	
	void DestroySkip()
	{
		Destroy(skipGO);
	}
	
	/* *****************************
		Awake
	***************************** */
	void Awake()
	{
		// The first instance keeps the static slot, and later instances leave it unchanged.
		if(!manager) 
		{
			manager = this;
		}
	}
	
	/* *****************************
		GENERAL
	***************************** */
	
	public bool GoToNextShot()
	{
		// On false the index is left at or past `shoots.Count`, so `currShootPoints` and
		// `currShooterPosition` must not be read again until `CreateLevel` resets it.
		indexShoot++;
		if(indexShoot >= shoots.Count)
		{
			//last shoot was successful => end of the gameMODE
			return false;
		}
		return true;
	}

	public bool isMoon
	{
		// Levels that contain a `Pingouin` are treated as the moon, which switches to lower
		// gravity, longer flight times and halved drag thresholds.
		get{return pingouin != null;}
	}

	public void InitShooter()
	{	
		//remove old shooter
		Destroy(shooter);
		Destroy(projectorGO);
		
		//create new shooter
		shooter = CharacterManager.manager.GetPrefabFromResources(CharacterManager.manager.curShooter);
		shooter.transform.parent = transform;
		shooter.transform.localPosition = Vector3.zero;
		shooter.transform.localEulerAngles = Vector3.zero;
		shooter.transform.localScale = Vector3.one;
		
		projectorGO = Instantiate(projectorPrefab) as GameObject;
		projectorGO.transform.parent = transform;
		KeepAboveObject keepAboveObject = projectorGO.GetComponent<KeepAboveObject>();
		// The projector follows the child named by `targetTransformProjector`, searched at any
		// depth, and floats 0.5 above it.
		keepAboveObject.target = Tools.FindChildRecursive(shooter.transform, targetTransformProjector);
		keepAboveObject.posOffset = new Vector3(0,0.5f,0);
		Projector projector = projectorGO.GetComponent<Projector>();
		projector.fieldOfView = 50;
		projector.farClipPlane = 3;

		// Adds the relay component to the character object, which is the object that carries the
		// clips and their events.
		shooter.gameObject.AddComponent<AnimationEventRelay>();
		
		ballInHandsPos = shooter.GetComponent<Character>().ballRefPos;
		
		shooterAnim = shooter.GetComponent<Animation>();
				
		//once, setup events for animations

		if(!eventsHaveBeenSetup)
		{
			AnimationEvent ae = new AnimationEvent();
			// The shoot clip calls `TriggerBallOffHands` at `timeBallOffHands` seconds, and that
			// call is the moment the ball is launched.
			ae.time = timeBallOffHands;
			ae.functionName = "TriggerBallOffHands";
			shooterAnim.GetClip(clipShootName).AddEvent(ae);

			foreach(string clipsCelebrationName in clipsCelebrationNames)
			{
				AnimationClip clip = shooterAnim.GetClip(clipsCelebrationName);
				ae = new AnimationEvent();
				// Fires 0.5 s before the clip ends, so for a 3 s clip at 2.5 s, and
				// `HumorAnimEnded` then schedules the next shot.
				ae.time = clip.length - 0.5f;
				ae.functionName = "HumorAnimEnded";
				clip.AddEvent(ae);
			}
			
			foreach(string clipsDeceptionName in clipsDeceptionNames)
			{
				AnimationClip clip = shooterAnim.GetClip(clipsDeceptionName);
				ae = new AnimationEvent();
				ae.time = clip.length - 0.5f;
				ae.functionName = "HumorAnimEnded";
				clip.AddEvent(ae);				
			}
			
			eventsHaveBeenSetup = true;
		}
	}	
	
	
	
	/* *****************************
		LEVELS
	***************************** */
	
	public void DestroyCurrentLevel()
	{		
		// Setting `step` to none makes `Update` stop timing and reading input before the level is
		// removed.
		step = STEP.none;
		
		if(levelGO)
		{
			//unparent ball
			ball.parent = null;
			//detach basket if floating
			AttachBasketToFloatingMoonBasket attachBasketToFloatingMoonBasket = levelGO.GetComponentInChildren<AttachBasketToFloatingMoonBasket>();
			if(attachBasketToFloatingMoonBasket)
			{
				attachBasketToFloatingMoonBasket.DetachBasket();
			}	
			
			Destroy(levelGO);
		}
		
		// Drops pending `Invoke` calls such as `PlayShooterHumorAnim` or the bird escape, so none
		// fires into the next level.
		CancelInvoke();
		StopAllCoroutines();
	}
	
	
	public void CreateLevel()
	{
		levelGO =  LevelManager.manager.GetLevelPrefabFromResources(LevelManager.manager.currLevelIndex);

		// Each reference is null when the level lacks that actor, and the later code checks for
		// null before every use. `defenderThief` isn't looked up here; `Update` finds it when the
		// timer expires.
		dog = FindObjectOfType(typeof(Dog)) as Dog;
		pickup = FindObjectOfType(typeof(PickUp)) as PickUp;
		bird = FindObjectOfType(typeof(Bird)) as Bird;
		friendStanding = FindObjectOfType(typeof(FriendStanding)) as FriendStanding;
		pingouin = FindObjectOfType(typeof(Pingouin)) as Pingouin;
		moonPanel = FindObjectOfType(typeof(MoonPanel)) as MoonPanel;
		kite = FindObjectOfType(typeof(Kite)) as Kite;
		zepplin = FindObjectOfType(typeof(zeppelin)) as zeppelin;
		satellite = FindObjectOfType(typeof(Satellite)) as Satellite;

		// This must follow the `pingouin` lookup, because `isMoon` reads it.
		if(!isMoon)
		{
			Physics.gravity = new Vector3(0,-10,0);
		}
		else
		{
			Physics.gravity = new Vector3(0,-6,0);
		}

		indexShoot = 0;
	}
	
	/* *****************************
		SHOOT
	***************************** */
	public void InitShot()
	{
		// Cancels a bird escape that is still pending from the previous shot.
		CancelInvoke("PlayEscapeAnimAndMakeBallUseGravity");
		
		shootTimer = maxTimeToShoot;
		fingerId = -1;
		fingerPosInit = Vector2.zero;
		timeStart = 0;
		
		// A new random position is drawn on every call, so retrying the same shot index can move
		// the shooter slightly.
		transform.position = currShooterPosition;
		
		if(dog)
		{
			dog.SendMessage("Init");
		}
		
		if(pickup)
		{
			pickup.SendMessage("Init");
		}	
		
		if(bird)
		{
			bird.SendMessage("Init");
		}		

		if(pingouin)
		{
			pingouin.SendMessage("Init");
		}
		
		if(moonPanel)
		{
			moonPanel.SendMessage("Init");
		}
		
		if(kite)
		{
			kite.SendMessage("Init");
		}
		
		// The ball is parented to the shooter again and made kinematic. `Update` then pins it to
		// `ballInHandsPos` while waiting.
		ball.parent = transform;
		if(!ball.rigidbody.isKinematic)
		{
			ball.rigidbody.angularVelocity = Vector3.zero;
		}
		ball.rigidbody.useGravity = false;
		ball.rigidbody.isKinematic = true;
		shooterAnim.Play(clipShootIdleName);
		// This is the collider on this object. `MakeBallUseGravity` sets it back to trigger when
		// the ball is dropped.
		collider.isTrigger = false;
		// `ComputeV0` divides the acceleration by this mass. With a mass of 1, the predicted
		// trajectory uses gravity and wind unchanged.
		ball.rigidbody.mass = 1;
		
		if(DefendersManager.manager && DefendersManager.manager.gameObject.activeSelf)
		{
			DefendersManager.manager.Init();
		}
		
		specialCoefScore = 1;
		
		//golden ball if combo
		MeshRenderer ballMesh = ball.GetComponentInChildren<MeshRenderer>();
		// Removes any leftover material animation before deciding again whether this ball is
		// golden.
		Destroy(ballMesh.GetComponent<AnimateBallMaterial>());
		// A combo of 4 or more gives a golden ball, which matches the x2 combo factor in scoring.
		if(GameManager.manager.combo > 3)
		{
			ballMesh.material.mainTexture = textureGoldenBall;
			ballMesh.gameObject.AddComponent<AnimateBallMaterial>();
		}
		else
		{
			ballMesh.material.mainTexture = textureBall;
		}
		applyWindForceToBasketball = false;
				
		WeatherManager.manager.InitWeather(); //recompute wind

		avancementSpriteText.Text = (indexShoot+1) + "/" + shoots.Count;
					
		DestroySkip(); 
		
		// The in-game help is shown only when its never-show flag is down and the stored key
		// equals 1. In that branch `step` isn't set to wait here.
		if(FlagsManager.manager.IsFlagUp("NEVERSHOWAGAIN_INGAME_HELP1") ||
		   !PlayerPrefs.HasKey("LEVEL_REACHED_FROM_MENU") || PlayerPrefs.GetInt("LEVEL_REACHED_FROM_MENU") != 1)
		{
			step = STEP.wait;
		}
		else
		{
			GameManager.manager.DisplayIngameHelp();
		}
		// Resetting the key to 0 means the help can appear at most once per arrival that set the
		// key to 1.
		PlayerPrefs.SetInt("LEVEL_REACHED_FROM_MENU",0);
	}
	
	int currShootPoints
	{
		get
		{
			return shoots[indexShoot].points;
		}
	}
	
	Vector3 currShooterPosition
	{
		get
		{		
			SHOOT s = shoots[indexShoot];
			
			// The angle is converted to radians after adding a random offset in [-amp/2, amp/2].
			// For example, angle 0 with radius 6 gives (0, 0, -6), and angle 90 with radius 6
			// gives (6, 0, 0).
			float a = (s.angle + (UnityEngine.Random.value - 0.5f) * s.angleAmpRand) * Mathf.PI / 180;
			return new Vector3(s.radius * Mathf.Sin(a), 0, -s.radius * Mathf.Cos(a));
		}
	}
	
	
	/* *****************************
		Anims and pop
	***************************** */
	
	void InstantiateAnimatedScore(int points)
	{
		//create animated score

		GameObject g = Instantiate(animatedScorePrefab) as GameObject;
		AnimatedScore animatedScore = g.GetComponent<AnimatedScore>();
		animatedScore.text = "+" + points.ToString() + " pts";

		// Difficulty 1, 2 and 3 give factors 1, 2 and 4.
		int multiplier = (int)Mathf.Pow(2f, PlayersManager.manager.currentDifficulty - 1); //1,2,4
		if(multiplier > 1)
		{
			animatedScore.text += " x" + multiplier;
		}

		if(specialCoefScore > 1)
		{
			animatedScore.text += "\nBonus x" + specialCoefScore;
		}
		
		if(GameManager.manager.combo > 3)
		{
			animatedScore.text += "\nCombo x2";
		}
		
		g.transform.position = basketTarget.position + Vector3.up * 1.5f - Vector3.forward * 1;
		// Scales the popup from 0.8 at the first shot's radius to 2 at the last shot's radius, and
		// `Mathf.Lerp` clamps beyond that range. With radii from 4 to 10 and a distance of 7, the
		// scale is 1.4.
		g.transform.localScale *= Mathf.Lerp(0.8f, 2f, ((manager.transform.position - shooterLookAtTarget.position).magnitude - shoots[0].radius) / 
			(shoots[shoots.Count-1].radius - shoots[0].radius));
	}
	
	void InstantiateStars()
	{
		GameObject g = Instantiate(LevelManager.manager.currLevelStarsPrefab) as GameObject;
		g.transform.position = basketTarget.position;
	}
	
	void ShootIsSuccessful()
	{
		CharacterManager.manager.curShooterHasScored = true;
		
		//FX Sounds
		if(SoundsManager.manager)
		{
			// A level whose name contains GYMNASE plays a crowd sound; other levels play a voice
			// chosen by the character's sex.
			if(levelGO.name.ToUpper().Contains("GYMNASE"))
			{
				SoundsManager.manager.PlaySound("CROWD_HAPPY_2");
			}
			else
			{
				Character character = shooter.GetComponent<Character>();
				if(character)
				{
					switch(character.sexe)
					{
					case CharacterManager.SEXE.man:
						
						SoundsManager.manager.PlaySound("GUY_YES");
						break;
					case CharacterManager.SEXE.woman:
						SoundsManager.manager.PlaySound("GIRL_YES");
						break;					
					}
				}
			}
		}
		
		
		//make shooter flaunt
		CancelInvoke("PlayShooterHumorAnim");
		PlayShooterHumorAnim();
			
		//animate score
		InstantiateAnimatedScore(currShootPoints);
		
		// Example: 2 points at difficulty 3 (x4) with `specialCoefScore` 1 and a combo of 5 (x2)
		// give 16. The combo is read before the increment below, so the shot that reaches combo 4
		// doesn't get the doubling.
		int scoreIncrement = currShootPoints * (int)Mathf.Pow(2f, PlayersManager.manager.currentDifficulty - 1) * specialCoefScore * (GameManager.manager.combo > 3 ? 2 : 1);
		
		//increase score
		GameManager.manager.IncreaseScore(scoreIncrement);

		//achievements
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("GAMEPLAY_100_CUMMULATIVE_POINTS", scoreIncrement);
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("GAMEPLAY_1000_CUMMULATIVE_POINTS", scoreIncrement);
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("GAMEPLAY_10000_CUMMULATIVE_POINTS", scoreIncrement);
		
		InstantiateStars();
		
		//increment combo, set as max if necessary
		GameManager.manager.nShotsSucccessful++;
		GameManager.manager.combo++;
		// The combo milestone checks below run after the increment, so the third successful shot
		// in a row gives exactly 3.
		GameManager.manager.comboMax = Mathf.Max(GameManager.manager.comboMax, GameManager.manager.combo);
		
		if(GameManager.manager.combo == 3)
		{
			AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_3_SHOTS_IN_A_ROW", true, true);
		}
		if(GameManager.manager.combo == 10)
		{
			AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_10_SHOTS_IN_A_ROW", true, true);
		}
		if(GameManager.manager.combo == 20)
		{
			AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_20_SHOTS_IN_A_ROW", true, true);
		}
		if(GameManager.manager.combo == 50)
		{
		 	AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_50_SHOTS_IN_A_ROW", true, true);
		}
		
		if(BasketScoreManager.manager.panelHasBeenTouched)
		{
			AchievementManager.manager.IncreaseAccumulateAchievementProgress("GAMEPLAY_TOUCH_PANEL_AND_SCORE", 1);
		}
		
		if(BasketScoreManager.manager.cerclageHasBeenTouched)
		{
			AchievementManager.manager.IncreaseAccumulateAchievementProgress("GAMEPLAY_TOUCH_CIRCLE_AND_SCORE", 1);
		}
		
		if(DefendersManager.manager && DefendersManager.manager.defenderHasTouchedBall)
		{
			AchievementManager.manager.IncreaseAccumulateAchievementProgress("GAMEPLAY_DEFENDER_TOUCH_AND_SCORE", 1);
		}
		
		if(zepplin)
		{
			// Both directions are flattened to the ground plane, so only the horizontal alignment
			// of the zeppelin with the basket counts.
			Vector3 targetZepplinDir = zepplin.transform.position - transform.position;
			targetZepplinDir.y = 0;
			Vector3 basketDir = basketTarget.position - transform.position;
			basketDir.y = 0;
			
		
			//5 degre
			if(Vector3.Dot(targetZepplinDir.normalized, basketDir.normalized) > Mathf.Cos(0.08726647f))
			{
				AchievementManager.manager.SetBooleanAchievementProgress("BEACH_SCORE_ZEPPLIN_IN_AXIS", true, true);
			}
		}
		
		if(satellite)
		{
			Vector3 targetSatelliteDir = satellite.transform.position - transform.position;
			targetSatelliteDir.y = 0;
			Vector3 basketDir = basketTarget.position - transform.position;
			basketDir.y = 0;
			
		
			//5 degre
			if(Vector3.Dot(targetSatelliteDir.normalized, basketDir.normalized) > Mathf.Cos(0.08726647f))
			{
				AchievementManager.manager.SetBooleanAchievementProgress("MOON_SCORE_SATELLITE_IN_AXIS", true, true);
			}
		}

		Debug.Log("ShootIsSuccessful at " + shootTimer + " s");
		// Counts a basket whose shot was released with less than 0.25 s left on the timer.
		if(shootTimer < 0.25f)
		{
			AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_SHOT_END_OF_TIMER", true, true);
		}
		
		if(CharacterManager.manager.allShootersHaveScored)
		{
			AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_ALL_CHARACTERS_SCORED_ONCE", true, true);
		}

		AchievementManager.manager.IncreaseAccumulateAchievementProgress("GAMEPLAY_10_BASKETS_SUCCESS", 1);
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("GAMEPLAY_100_BASKETS_SUCCESS", 1);
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("GAMEPLAY_1000_BASKETS_SUCCESS", 1); 

		// The difficulty is cast to the enum for the log name. The level index wraps with
		// modulo over the level list.
		FlurryCustomManager.manager.LogBasketScored(((PlayersManager.GAMEDIFFICULTY)(PlayersManager.manager.currentDifficulty)).ToString(), indexShoot+1, LevelManager.manager.levels[LevelManager.manager.currLevelIndex%LevelManager.manager.levels.Count].name, GameManager.manager.combo, GameManager.manager.nBallsLeft, GameManager.manager.score);
	}
	
	void PlayEscapeAnimAndMakeBallUseGravity()
	{
		ShooterScreams();
		
		MakeBallUseGravity();
		shooter.animation.CrossFade(clipEscapeName);
	}
		
	void PlayBirdAnim()
	{
		step = STEP.endAnim;
		if(bird)
		{			
			// The escape starts after a delay of 0.15 s per unit of distance to the bird, so a
			// bird 10 units away gives 1.5 s.
			Invoke("PlayEscapeAnimAndMakeBallUseGravity", (transform.position - bird.transform.position).magnitude * 0.15f);
			bird.SendMessage("StartBirdAnim");
		}
	}
	
	
	void ShooterScreams()
	{
		Character character = shooter.GetComponent<Character>();
		if(character)
		{
			switch(character.sexe)
			{
			case CharacterManager.SEXE.man:
				break;
			case CharacterManager.SEXE.woman:
				
				SoundsManager.manager.PlaySound("GIRL_FEAR_2");
				
				break;					
			}
		}
	}
	
	void PlayKiteAnim()
	{
		step = STEP.endAnim;
		if(kite)
		{	
			ShooterScreams();
			shooter.animation.CrossFade(clipEscapeName);
					
			// The kite dives at a point 2 units ahead of the shooter and 2 units up, with x kept
			// at 1.5 or more.
			Vector3 posTarget = manager.transform.position + manager.transform.forward * 2 + manager.transform.up * 2;
			posTarget.x = Mathf.Max(posTarget.x, 1.5f);
			
			kite.SendMessage("Attack",posTarget);
		}
	}
	
	void PlayDogAnim()
	{
		step = STEP.endAnim;
		if(dog)
		{
			ShooterScreams();
			shooter.animation.CrossFade(clipEscapeName);
			dog.SendMessage("StartDogAnim");
		}
	}
	
	void PlayPickupAnim()
	{
		// This stops a scheduled reaction from replacing the escape animation.
		CancelInvoke("PlayShooterHumorAnim");

		step = STEP.endAnim;	
		if(pickup)
		{
			ShooterScreams();
			shooter.animation.CrossFade(clipEscapeName);
			pickup.SendMessage("StartAnim");
		}
	}
	
	void PlayThiefAnim()
	{
		step = STEP.endAnim;
		if(defenderThief)
		{			
			defenderThief.SendMessage("StartThiefAnim");
		}
	}
	
	void PlayMoonPanelAnim()
	{
		step = STEP.endAnim;	
		if(moonPanel)
		{
			moonPanel.SendMessage("AnimatePanel");
		}
	}
	
	/// <summary>
	/// Restarts the delay of the reaction animation, so other code can hold it back while an event
	/// plays.
	/// </summary>
	public void PostponePlayShooterHumorAnim(float time)
	{
		CancelInvoke("PlayShooterHumorAnim");
		Invoke("PlayShooterHumorAnim", time);
	}
	
	

	
	void PlayDeceptionAnim()
	{
		if(SoundsManager.manager)
		{
			if(levelGO.name.ToUpper().Contains("GYMNASE"))
			{
				SoundsManager.manager.PlaySound("CROWD_EXCLAMATION_3");
			}
			else
			{
				Character character = shooter.GetComponent<Character>();
				if(character)
				{
					switch(character.sexe)
					{
					case CharacterManager.SEXE.man:
						
						SoundsManager.manager.PlaySound("GUY_NO");
						
						break;
					case CharacterManager.SEXE.woman:
						
						SoundsManager.manager.PlaySound("GIRL_OHNO");
						
						break;					
					}
				}
			}
		}
		// `Random.Range` excludes its upper bound. When the shooter stands at x < 0, the last
		// deception clip is never chosen.
		shooter.animation.CrossFade(clipsDeceptionNames[UnityEngine.Random.Range(0, transform.position.x >= 0 ? clipsDeceptionNames.Length : clipsDeceptionNames.Length-1)]);
	}

	void PlayShooterHumorAnim()
	{
		// `Update` treats endAnim as the phase in which a tap can skip to the next shot.
		step = STEP.endAnim;
		
		if(DefendersManager.manager)
		{
			DefendersManager.manager.SendMessage("StopDefenders");
		}
		
		//play nice anim
		if(!BasketScoreManager.manager.shotWasSuccessful)
		{
			PlayDeceptionAnim();
		}
		else
		{
			shooter.animation.CrossFade(clipsCelebrationNames[UnityEngine.Random.Range(0, clipsCelebrationNames.Length)]);		
			CameraPosition.manager.SendMessage("CruiseAfterSuccessfulShot");
		}

		DisplaySkip();
	}
	
	/// <summary>
	/// Called by the animation events added in `InitShooter`. It asks `GameManager` for the next
	/// shot 1 s later.
	/// </summary>
	void HumorAnimEnded()
	{
		Debug.Log("HumorAnimEnded");
		GameManager.manager.Invoke("PrepareForNextShot",1);	
	}
	
	/// <summary>
	/// Aims at any point with no wind. `TriggerBallOffHands` uses it to reach the flying penguin or
	/// the basket in exactly 1 s.
	/// </summary>
	public Vector3 GetSpeedVectorToHitTargetInTime(Vector3 ballPos, Vector3 targetPos, float mass, float time)
	{
		return ComputeV0(ballPos, targetPos, Vector3.zero, time, mass);
	}

	public Vector3 GetSpeedVectorToHitBasket(Vector3 ballPos, float mass, float time = -1)
	{
		Vector3 shooterBasketDir = basketTarget.position - ballPos;
		shooterBasketDir.y = 0;

		float tTarget;
		// A time of -1 selects the same distance-based flight time that `TriggerBallOffHands`
		// uses.
		if(time == -1)
		{
			// The horizontal distance maps 4.35 to 1.2 s and 12.5 to 2 s, clamped outside that
			// range. On the moon both ends are multiplied by 1.2. For example, 8.425 gives 1.6 s,
			// or 1.92 s on the moon.
			tTarget = Mathf.Lerp(1.2f * (isMoon ? 1.2f : 1), 2f * (isMoon ? 1.2f : 1), Mathf.Clamp01((shooterBasketDir.magnitude - 4.35f)/8.15f));
		}
		else
		{
			tTarget = time;
		}

		return ComputeV0(ballPos, basketTarget.position, Vector3.zero, tTarget, mass);
	}

	
	/// <summary>
	/// Keeps only the elevation angle and speed of `V0`. The horizontal heading comes from the
	/// camera, turned left or right by how far the drag departs from the finger-to-basket line on
	/// screen.
	/// </summary>
	Vector3 ComputeV(Vector3 V0, Vector2 fingerPosEnd, Vector2 fingerPosInit, Vector2 basketTargetScreenPos)
	{
		// `theta` is the elevation above the horizontal, in radians. A `V0` pointing 60° away from
		// up gives 30°.
		float theta = (Mathf.PI/2) - Vector3.Angle(V0, Vector3.up) * Mathf.PI/180;
		
		Vector2 dragForeverDir = (fingerPosEnd - fingerPosInit);
		
		
		// The vertical part is forced to at least 1 pixel, so a downward drag still counts as
		// upward.
		dragForeverDir = new Vector2(dragForeverDir.x,Mathf.Max(1,dragForeverDir.y));
		
		Vector2 basket2FingerDir = basketTargetScreenPos - fingerPosInit;
		
		
		// `t` is 0 when the drag points straight at the basket on screen and reaches 1 at 90° or
		// more, because the dot product is clamped to [0,1]. A 45° drag gives t = 0.5.
		float t = Mathf.Acos(Mathf.Clamp01(Vector2.Dot(basket2FingerDir.normalized, dragForeverDir.normalized) ))/(Mathf.PI/2);
		
		// The yaw turns right or left, following the sign of the horizontal drag, by up to ±90°.
		// With t = 0.5, gamma is ±45°.
		float gamma = Mathf.Sign(dragForeverDir.x) * Mathf.PI/2 * t;
		
		Vector3 Vxyz = Camera.main.transform.forward; // nullified horz angle by y componant
		Vxyz.y = 0;
		Vxyz.Normalize();
		Vxyz = Vxyz * Mathf.Cos(theta) + new Vector3(0, Mathf.Sin(theta));
		Vxyz *= V0.magnitude;
		
		
		Vector3 VxyzPrime = Vxyz;
		// Rotates the horizontal part about the world up axis by `gamma`. The vertical component
		// is unchanged.
		VxyzPrime.x = Vxyz.x * Mathf.Cos(gamma) + Vxyz.z * Mathf.Sin(gamma);
		VxyzPrime.z = -Vxyz.x * Mathf.Sin(gamma) + Vxyz.z * Mathf.Cos(gamma);
		
		return VxyzPrime;
	}
	
	void TriggerBallOffHands(AnimationEvent ae)
	{
		Debug.Log("TriggerBallOffHands");

		// The ball is unparented at release so its rigidbody moves freely in world space.
		ball.parent = null;
		
		//basket
		Vector3 shooterBasketDir = basketTarget.position - ball.position;
		shooterBasketDir.y = 0;
		
		float tTarget = Mathf.Lerp(1.2f * (isMoon ? 1.2f : 1), 2f * (isMoon ? 1.2f : 1), Mathf.Clamp01((shooterBasketDir.magnitude - 4.35f)/8.15f));
		
		// Wind is included in the prediction with the same force term that `FixedUpdate` later
		// applies, so a normal drag compensates for it.
		Vector3 initSpeed = ComputeV0(ball.position, basketTarget.position, manager.transform.right * WeatherManager.manager.wind * 0.5f, tTarget, ball.rigidbody.mass);
		
		//estimate draw intensity
		Vector2 dragForeverDir = (fingerPosEnd - fingerPosInit);
		// Repeats the clamp from `ComputeV` so the drag length used for the thresholds below
		// matches.
		dragForeverDir = new Vector2(dragForeverDir.x,Mathf.Max(1,dragForeverDir.y));
		
		// The predicted speed and elevation are kept, and the heading is taken from the swipe.
		initSpeed = ComputeV(initSpeed, fingerPosEnd, fingerPosInit, basketTargetScreenPos);		
		
		ball.rigidbody.useGravity = true;
		ball.rigidbody.isKinematic = false;

		float ballCoef;
		bool isNormalShot = false;
		if(!isMoon)
		{
			if(dragForeverDir.magnitude < relScreenHeightThresholdLowCoef * Screen.height)
			{
				ballCoef = ballVelocityLowCoef;
			}
			else if(dragForeverDir.magnitude > relScreenHeightThresholdHighCoef * Screen.height)
			{
				ballCoef = ballVelocityHighCoef;
			}
			else
			{
				ballCoef = ballVelocityCoef;
				isNormalShot = true;
			}
		}
		else
		{
			// On the moon both thresholds are halved, so shorter drags already count as weak or
			// strong.
			if(dragForeverDir.magnitude < relScreenHeightThresholdLowCoef/2 * Screen.height)
			{
				ballCoef = ballVelocityLowCoef * 0.75f;
			}
			else if(dragForeverDir.magnitude > relScreenHeightThresholdHighCoef/2 * Screen.height)
			{
				// A strong drag on the moon aims at the flying penguin 0.25 above its origin with
				// a 1 s flight and no extra factor. Otherwise it aims at the basket in 1 s with
				// twice the high coefficient.
				if(pingouin != null && pingouin.isFlying)
				{
					Vector3 initSpeed2 = GetSpeedVectorToHitTargetInTime(ball.position, pingouin.transform.position + Vector3.up * 0.25f, ball.rigidbody.mass, 1);
					
					initSpeed = ComputeV(initSpeed2, fingerPosEnd, fingerPosInit, basketTargetScreenPos);	
					ballCoef = 1;	
				}
				else
				{
					Vector3 initSpeed2 = GetSpeedVectorToHitTargetInTime(ball.position, basketTarget.position, ball.rigidbody.mass, 1);
					
					initSpeed = ComputeV(initSpeed2, fingerPosEnd, fingerPosInit, basketTargetScreenPos);	
					ballCoef = ballVelocityHighCoef*2f;

					if(SoundsManager.manager)
					{
						SoundsManager.manager.PlaySound("LONG_SHOT_SPACE");
					}
				}
			}
			else
			{
				ballCoef = ballVelocityCoef;
				isNormalShot = true;
			}
		}
		
		initSpeed *= ballCoef;

		// Applies only to windless shots in the normal drag band, and only when the basket lies
		// within 5 units of the world origin.
		if(WeatherManager.manager.wind == 0 && isNormalShot)
		{
			if(basketTarget.position.magnitude < 5)
			{
				Vector3 initSpeedDir = initSpeed;
				initSpeedDir.y = 0;
				Vector3 basketdirproj = basketTarget.position - transform.position;
				basketdirproj.y = 0;			
				
				// The horizontal angle between the launch and the basket direction, turned into a
				// sideways miss at the basket. For example, 0.1 rad over 4 m gives about 0.4 m.
				float angleError = Mathf.Acos(Vector3.Dot(initSpeedDir.normalized, basketdirproj.normalized));
				float errorInMeters = Mathf.Tan(angleError) * basketdirproj.magnitude;
				
				Debug.Log("ball will arrive at " + errorInMeters + " m from basket and radius = " + SetBasketSize.manager.radius);
				
				// A near miss, between one and two rim radii, is scaled by
				// `ballVelocityCoefForIndirectShot`.
				if(errorInMeters > SetBasketSize.manager.radius && errorInMeters < SetBasketSize.manager.radius*2)
				{
					initSpeed *= ballVelocityCoefForIndirectShot;
				}
			}
		}
		
		
		ball.rigidbody.velocity = initSpeed;
		
		step = STEP.shoot2;
		
		applyWindForceToBasketball = true;
		
		// The reaction plays 2.2 s after the predicted arrival, or 2.64 s after on the moon. A tap
		// in shoot2 can cancel it.
		Invoke("PlayShooterHumorAnim", tTarget + 2.2f * (isMoon ? 1.2f : 1));
	}
	
	void ThrowBall()
	{
		// In shoot1 the ball stays pinned to the hands until the animation event releases it.
		step = STEP.shoot1;

		shooter.animation.CrossFade(clipShootName, 0.2f);
		GameManager.manager.SendMessage("ThrowingBall");

		FlurryCustomManager.manager.LogBallShot(((PlayersManager.GAMEDIFFICULTY)(PlayersManager.manager.currentDifficulty)).ToString(), indexShoot+1, LevelManager.manager.levels[LevelManager.manager.currLevelIndex%LevelManager.manager.levels.Count].name, GameManager.manager.nBallsLeft, GameManager.manager.score);
		// Counts the shot once per throw, after logging it.
		GameManager.manager.nShots++;
	}
	
	void MakeBallUseGravity()
	{
		// The collider becomes a trigger so the dropped ball falls through it instead of bouncing
		// off.
		collider.isTrigger = true;
		ball.parent = null;
		ball.rigidbody.useGravity = true;
		ball.rigidbody.isKinematic = false;
	}
	
	void ChippeTheBall(Vector3 velocity)
	{
		MakeBallUseGravity();	
		ball.rigidbody.velocity = velocity;
		// Wind is switched off so the chipped ball follows only the given velocity and gravity.
		ShooterManager.manager.applyWindForceToBasketball = false;
			
		shooter.animation.CrossFade(clipsDeceptionNames[UnityEngine.Random.Range(0, transform.position.x >= 0 ? clipsDeceptionNames.Length : clipsDeceptionNames.Length-1)]);
	}
	
	public float timeDisplayGodFinger
	{
		get
		{
			// The total time the finger tip has been shown, kept across sessions. The first read
			// creates it with value 0.
			if(!PlayerPrefs.HasKey("TIME_DISPLAY_GODFINGER"))
			{
				PlayerPrefs.SetFloat("TIME_DISPLAY_GODFINGER", 0);
			}
			return PlayerPrefs.GetFloat("TIME_DISPLAY_GODFINGER");
		}
		set
		{
			PlayerPrefs.SetFloat("TIME_DISPLAY_GODFINGER", value);
		}
	}
	
	/* *****************************
		CALLBACKS
	***************************** */
	void Update()
	{
		//update timer and god finger
		
		if(LevelManager.manager.initialScreenIsDisplayed || GameManager.manager.isGameOverPopupDisplayed)
		{
			// While the initial screen or the game-over popup is up, the helix is moved to z 13.
			// Otherwise z runs from 0.3 at full time down to -1.03 at zero.
			timerHelix.localPosition = new Vector3(timerHelix.localPosition.x, timerHelix.localPosition.y, 13);
		}
		else
		{
			timerHelix.localPosition = new Vector3(timerHelix.localPosition.x, timerHelix.localPosition.y, 0.3f - (maxTimeToShoot - shootTimer)/maxTimeToShoot*1.33f);
		}
		
		if(shooter)
		{
			// The shooter turns toward `shooterLookAtTarget` every frame.
			shooter.transform.LookAt(shooterLookAtTarget);
		}
		
		if(ball)
		{
			switch(step)
			{
			case STEP.shoot1:
			case STEP.wait:
				ball.position = ballInHandsPos.position;
				break;
			case STEP.shoot2:
			case STEP.endAnim:
				// After release the ball is pinned to the hands only while it is kinematic and no
				// actor animation is holding it.
				if(ball.rigidbody.isKinematic)
				{
					if(!dog || !dog.animPlaying)
					{
						if(!defenderThief)
						{
						 	if(!friendStanding || !friendStanding.animPlaying)
							{		
								if(!pingouin || !pingouin.isLasering)
								{
									if(!kite || !kite.isAttacking)
									{
										ball.position = ballInHandsPos.position;
									}
								}
							}
						}
					}
				}
				break;
			}
		}
		
		// The finger hint appears once 2 s of the shot have passed, while time remains and its
		// total shown time is below `maxTimeDisplayGodFinger`, with no popup or menu open.
		if(step == STEP.wait && 
			shootTimer < maxTimeToShoot - 2 &&
			shootTimer > 0 && 
			timeDisplayGodFinger < maxTimeDisplayGodFinger &&
			!MarketPopup.manager && 
			!StoreKitPurchasePopup.manager &&
			!GameManager.manager.isMenuDisplayed)
		{
			slidingForthFingerTip.gameObject.SetActive(true);
			
			timeDisplayGodFinger += Time.deltaTime;
			
		}
		else
		{
			slidingForthFingerTip.gameObject.SetActive(false);
		}
		
		// Nothing below runs while no level is active or a menu or popup is open, so the timer
		// pauses there.
		if(step == STEP.none || GameManager.manager.isGameOverPopupDisplayed || GameManager.manager.isMenuDisplayed || StoreKitPurchasePopup.manager)
		{
			return;
		}
		
		if(step == STEP.wait)
		{
			// The timer is clamped at 0, which makes the exact equality test below reliable.
			shootTimer = Mathf.Max(shootTimer-Time.deltaTime, 0);
			timerSpriteText.Text = " ";
			
			if(shootTimer == 0)
			{
				// The thief is looked up from the defenders only when time runs out, so defenders
				// activated after `CreateLevel` are found.
				if(!defenderThief && DefendersManager.manager)
				{
					defenderThief = DefendersManager.manager.gameObject.GetComponentInChildren<DefenderThief>();
				}
				
				
				// When time runs out, the first actor present takes over, in this order: active
				// dog, bird, thief, moon panel, kite. Without any of them the ball is dropped and
				// the shooter reacts.
				if(dog && dog.gameObject.activeSelf)
				{
					MakeBallUseGravity();
					PlayDogAnim();
				}
				else if(bird)
				{
					PlayBirdAnim();
				}
				else if(defenderThief != null)
				{
					PlayThiefAnim();
				}
				else if(moonPanel != null)
				{
					MakeBallUseGravity();
					PlayShooterHumorAnim();
					PlayMoonPanelAnim();
				}
				else if(kite)
				{
					MakeBallUseGravity();
					PlayKiteAnim();
				}
				else
				{
					MakeBallUseGravity();
					PlayShooterHumorAnim();
				}
				
				GameManager.manager.SendMessage("ThrowingBallOutOfTime");
			}
		}
		
		switch(step)
		{
		case STEP.wait:
			switch(Application.platform)
			{
			case RuntimePlatform.Android:
			case RuntimePlatform.IPhonePlayer:
				
				// A drag starts only with exactly one touch within 50 px of the ball's screen
				// position.
				if(fingerPosInit == Vector2.zero)
				{
					if(Input.touchCount == 1)
					{
						if(((Vector2)Camera.main.WorldToScreenPoint(ball.position) - Input.touches[0].position).magnitude < 50)
						{
							fingerId = Input.touches[0].fingerId;
							fingerPosInit = Input.touches[0].position;
						}
					}
					
				}
				else if(Input.touchCount == 1 && Input.touches[0].fingerId == fingerId)
				{
					if(Input.touches[0].phase == TouchPhase.Ended)
					{
						// A release more than 10 px from the start throws the ball. A shorter one
						// cancels, and a second finger or a changed touch id resets the drag.
						if((Input.touches[0].position - fingerPosInit).magnitude > 10)
						{
							fingerPosEnd = Input.touches[0].position;
							
							//init target screen pos
							basketTargetScreenPos = Camera.main.WorldToScreenPoint(basketTarget.position);
						
							ThrowBall();
						}
						else
						{
							fingerId = -1;
							fingerPosInit = Vector2.zero;
						}
					}
				}
				else
				{
					fingerId = -1;
					fingerPosInit = Vector2.zero;
				}
				break;
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXWebPlayer:
			case RuntimePlatform.WindowsWebPlayer:
				// On these platforms the mouse stands in for a single touch, with the same 50 px
				// start radius and 10 px release rule.
				if(Time.time - timeStart > 0.1f && fingerId == -1 && fingerPosInit == Vector2.zero)
				{
					if(Input.GetMouseButtonDown(0))
					{	
						//debug				
						if((Camera.main.WorldToScreenPoint(ball.position) -  Input.mousePosition).magnitude < 50)
						{
							fingerId = 0;
							fingerPosInit = Input.mousePosition;
						}
					}
				}
				else if(fingerId == 0)
				{
					if(Input.GetMouseButtonUp(0))
					{
						if((Input.mousePosition - (Vector3)fingerPosInit).magnitude > 10)
						{
							fingerPosEnd = Input.mousePosition;
							
							//init target screen pos
							basketTargetScreenPos = Camera.main.WorldToScreenPoint(basketTarget.position);
						
							ThrowBall();
						}
						else
						{
							fingerId = -1;
							fingerPosInit = Vector2.zero;
						}
					}
				}
				break;
			case RuntimePlatform.PS3:
				break;
			case RuntimePlatform.XBOX360:
				break;
			}
			
			break;
		case STEP.shoot1:
			break;
		case STEP.shoot2:
			if(Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Ended)
			{
				// Touches in the top 20% of the screen are ignored. Screen y starts at the bottom.
				bool interfaceButtonHasBeenTouched = Input.touches[0].position.y < Screen.height * 0.8f;
				
				if(interfaceButtonHasBeenTouched)
				{
					// The skip is refused while the friend animation or the penguin laser is
					// running.
					if(!friendStanding || !friendStanding.animPlaying)
					{
					 	if(!pingouin || !pingouin.isLasering)
						{
							CancelInvoke("PlayShooterHumorAnim");
							GameManager.manager.SendMessage("PrepareForNextShot");
						}
					}
						
				}
			}
			break;
		case STEP.endAnim:
			if(Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Ended)
			{
				bool interfaceButtonHasBeenTouched = Input.touches[0].position.y < Screen.height * 0.8f;
				
				if(interfaceButtonHasBeenTouched)
				{
					GameManager.manager.SendMessage("PrepareForNextShot");
				}
				
			}
			break;
		}
	}
	
	private void FixedUpdate()
	{
		switch(step)
		{
		case STEP.shoot2:
			// Wind is applied only while the ball flies with physics and has nonzero speed.
			// `ChippeTheBall` clears the flag to turn it off.
			if(applyWindForceToBasketball && !ball.rigidbody.isKinematic)
			{
				if(ball.rigidbody.velocity.magnitude > 0)
				{
					ball.rigidbody.AddForce(manager.transform.right * WeatherManager.manager.wind * 0.5f);
				}
			}
			break;
		}
	}
	
	Vector3 ComputeV0(Vector3 startPos, Vector3 endPos, Vector3 windForce, float T, float mass)
	{
		// Solves p = p0 + v0·T + ½·(a/m)·T² for v0. For a rise of 1 with gravity -10, T = 1.6 and
		// m = 1, the vertical speed is (1 + 12.8)/1.6 = 8.625.
		Vector3 a = windForce + Physics.gravity;
		return (endPos - startPos - (1f / 2f) * a * T * T / mass) / T;
	}
	
	/// <summary>
	/// Phases of a shot: none means no level or inactive, wait is aiming with the timer running,
	/// shoot1 is the throw animation before release, shoot2 is the ball in flight, and endAnim is
	/// the reaction or actor animation.
	/// </summary>
	public enum STEP
	{
		none,
		wait,
		shoot1,
		shoot2,
		endAnim,
	}
}
