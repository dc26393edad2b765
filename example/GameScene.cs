// The game scene (build index 4), and the resources it loads: characters and level prefabs.
using System.Collections.Generic;
using UnityEngine;

public static partial class GameWorld
{
	/// <summary>
	/// The order here sets the level order in LevelManager. Each name must match a case in
	/// LevelPrefab; any other name yields a prefab with only its ground collider.
	/// </summary>
	public static readonly string[] levelNames = { "BEACH", "STREET", "GYMNASE", "GARAGE", "MOON" };

	// The clips every character shares (CharacterManager.animations): name and length in seconds.
	static readonly string[] clipSpecs = {
		"shoot_idle:2", "shoot:1.2", "escape:1.5", "deception_1:2.5", "deception_2:2.5", "celebration_1:2.5",
		"celebration_2:2.5", "defense:1.5", "defense_idle:2", "course_loop:0.8", "interception_droite:1.2",
		"interception_gauche:1.2", "assis:2", "fuite:1", "run:0.8" };

	static AnimationClip[] clips;

	/// <summary>
	/// Builds the shared clips once and returns the same array on every later call. Each spec is
	/// split at the colon into a name and a length, and the length is parsed with the invariant
	/// culture so "1.2" reads as 1.2 under any locale.
	/// </summary>
	static AnimationClip[] SharedClips()
	{
		if (clips == null)
		{
			clips = new AnimationClip[clipSpecs.Length];
			for (int i = 0; i < clips.Length; i++)
			{
				string[] s = clipSpecs[i].Split(':');
				// A clip loops when its name ends in idle or loop, starts with defense, or is
				// exactly run or assis. So shoot_idle, defense, defense_idle, course_loop, run and
				// assis loop. Shoot, escape, fuite and the deception, celebration and interception
				// clips play once.
				clips[i] = AnimationClip.Create(s[0], float.Parse(s[1], System.Globalization.CultureInfo.InvariantCulture),
					s[0].EndsWith("idle") || s[0].StartsWith("defense") || s[0].EndsWith("loop") || s[0] == "run" || s[0] == "assis");
			}
		}
		return clips;
	}

	/// <summary>
	/// Registers a prefab for each of the eight types and adds one CHARACTER per type. For
	/// BlackGirl2, both the registration and filePath use "Characters/BlackGirl2", the material is
	/// named BlackGirl2, the partners are the other seven types, and Contains("Girl") makes it a
	/// woman.
	/// </summary>
	static void BuildCharacterManager()
	{
		CharacterManager.TYPE[] all = { CharacterManager.TYPE.BlackGuy1, CharacterManager.TYPE.BlackGuy2, CharacterManager.TYPE.BlackGirl1,
			CharacterManager.TYPE.BlackGirl2, CharacterManager.TYPE.WhiteGuy1, CharacterManager.TYPE.WhiteGuy2,
			CharacterManager.TYPE.WhiteGirl1, CharacterManager.TYPE.WhiteGirl2 };
		Kit.Make<CharacterManager>("CharacterManager", c => {
			c.animations = SharedClips();
			c.characters = new List<CharacterManager.CHARACTER>();
			foreach (CharacterManager.TYPE type in all)
			{
				string path = "Characters/" + type;
				Host.RegisterResource(path, CharacterPrefab(type.ToString()));
				// Works on a copy of all with the current type removed, so no character lists
				// itself as a partner and all stays whole for the remaining iterations.
				List<CharacterManager.TYPE> partners = new List<CharacterManager.TYPE>(all);
				partners.Remove(type);
				c.characters.Add(new CharacterManager.CHARACTER { type = type, name = type.ToString(), filePath = path,
					material = Kit.Material(type.ToString()), partners = partners.ToArray(),
					sexe = type.ToString().Contains("Girl") ? CharacterManager.SEXE.woman : CharacterManager.SEXE.man });
			}
		});
	}

	// A character model: its animation, body parts with skins, the hands and the ball's place in them.
	static GameObject CharacterPrefab(string name)
	{
		// Builds a dormant character template whose reference points are local positions under its
		// root; for example, the ball sits at (0, 2.1, 0.3). TETE is the child name that
		// ShooterManager and Defender pass as targetTransformProjector, so renaming it means
		// changing those strings too.
		GameObject t = Kit.Template(name);
		t.AddComponent<Animation>();
		Kit.GO("BODY", t.transform).AddComponent<SkinnedMeshRenderer>();
		Kit.GO("TETE", t.transform, new Vector3(0, 1.8f, 0)).AddComponent<SkinnedMeshRenderer>();
		Kit.Add<Character>(t, c => {
			c.ballRefPos = Kit.GO("BallRef", t.transform, new Vector3(0, 2.1f, 0.3f)).transform;
			c.leftHandRef = Kit.GO("LeftHand", t.transform, new Vector3(-0.3f, 2f, 0.2f)).transform;
			c.rightHandRef = Kit.GO("RightHand", t.transform, new Vector3(0.3f, 2f, 0.2f)).transform;
			c.bassinRef = Kit.GO("Bassin", t.transform, new Vector3(0, 1f, 0)).transform;
		});
		return t;
	}

	/// <summary>
	/// Each call makes a new template: the shooter gets one, and every Defender call makes another.
	/// </summary>
	static GameObject Projector(string name)
	{
		GameObject t = Kit.Template(name);
		t.AddComponent<Projector>();
		Kit.Add<KeepAboveObject>(t);
		return t;
	}

	/// <summary>
	/// The intro shares the cached market template, and the in-app label is a child of its button.
	/// </summary>
	static GameObject LevelIntroTemplate()
	{
		GameObject t = Kit.Template("LevelIntro");
		LevelInitialScreen s = Kit.Add<LevelInitialScreen>(t, l => l.duration = 1f);
		s.levelName = Kit.Text("IntroLevelName", t.transform);
		s.text1 = Kit.Text("IntroText1", t.transform);
		s.text2 = Kit.Text("IntroText2", t.transform);
		s.textFreeApp = Kit.Text("IntroFreeApp", t.transform);
		s.startButton = Kit.Button("Start", t.transform, s, "StartHasBeenHit").gameObject;
		s.inAppButton = Kit.Button("InApp", t.transform, s, "InAppButtonHasBeenHit").gameObject;
		s.textInAppButton = Kit.Text("InAppText", s.inAppButton.transform, "Remove ads");
		s.vignetteRenderer = Kit.Renderer(Kit.GO("IntroVignette", t.transform));
		s.marketPopupGOPrefab = MarketPopupTemplate();
		return t;
	}

	/// <summary>
	/// Builds the game scene. The camera is tagged MainCamera, the tag that Unity's Camera.main
	/// looks up. The basket, ball and BasketTarget are made before ShooterManager's setter
	/// references them, and GameManager is made before the Back button, which reads
	/// GameManager.manager.
	/// </summary>
	static void BuildGameScene()
	{
		GUICamera();
		GameObject cam = Kit.GO("MainCamera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().fieldOfView = 50;
		Transform target = Kit.Make<CameraLookAtTargetPosition>("CameraTarget").transform;
		target.position = new Vector3(0, 2, 0);
		Kit.Add<CameraPosition>(cam, c => {
			c.cameraTarget = target; c.distanceBehindShooter = 3; c.distanceAboveGround = 2.5f; c.cruiseSpeed = 1;
			c.cruiseDistanceBehindShooter = 4; c.cruiseDistanceAboveGround = 3;
			c.successCruiseDistanceBehindShooter = 2; c.successCruiseDistanceAboveGround = 2;
			c.cameraStartFieldOfView = 50;
		});

		// The basket: the hoop's up and down triggers tell BasketScoreManager that the ball went through.
		GameObject scoreGO = Kit.GO("BasketScoreManager");
		GameObject netAnim = Kit.GO("Net", scoreGO.transform);
		Animation net = netAnim.AddComponent<Animation>();
		// Only idle loops; impact_planche and panier_ok each play once for 0.5 s.
		foreach (string n in new string[] { "idle", "impact_planche", "panier_ok" })
			net.AddClip(AnimationClip.Create(n, 0.5f, n == "idle"), n);
		Kit.Add<BasketScoreManager>(scoreGO, b => b.basketAnim = net);
		// 3.05 is the height that BasketTarget and the moon level's floating panel also use.
		GameObject basket = Kit.GO("Basket", null, new Vector3(0, 3.05f, 0));
		// With defaultSizeIndex 0, the first of the three coefficients, 1.3, is the one selected
		// at start.
		Transform size = Kit.Add<SetBasketSize>(Kit.GO("BasketSize", basket.transform, Vector3.zero), s => { s.refRadius = 0.23f; s.sizeCoefs = new float[] { 1.3f, 1.1f, 1f }; s.defaultSizeIndex = 0; }).transform;
		// Both hoop triggers hang under BasketSize, one 0.12 above its center and one 0.18 below.
		// Each is aimed at scoreGO with its own COLLIDER_TYPE.
		Hoop(size, "colliderUp", 0.12f, BasketScoreManager.COLLIDER_TYPE.up, scoreGO);
		Hoop(size, "colliderDown", -0.18f, BasketScoreManager.COLLIDER_TYPE.down, scoreGO);
		GameObject basketTarget = Kit.GO("BasketTarget", null, new Vector3(0, 3.05f, 0));
		Kit.Add<RepositionBasketTargetAccordingToBasketSize>(basketTarget);

		GameObject ball = Kit.GO("Basketball");
		// Kinematic, so physics forces and gravity do not move it.
		ball.AddComponent<Rigidbody>().isKinematic = true;
		ball.AddComponent<SphereCollider>().radius = 0.12f;
		Kit.Add<BallTouchedSomething>(ball);
		Kit.Renderer(Kit.GO("BallMesh", ball.transform));

		GameObject hud = Kit.GO("HUD");
		// Make's setter runs after the component is on its object, so b.transform can already
		// parent the text and icon. The whole group goes under HUD through Make's parent argument.
		Kit.Make<BallsGUIManager>("Balls", b => {
			b.sprTxtBallsInStock = Kit.Text("BallsText", b.transform);
			b.sprBallGO = Kit.GO("BallIcon", b.transform);
			Kit.Renderer(b.sprBallGO);
			b.bckgGO = Kit.GO("BallsBackground", b.transform);
		}, hud.transform);

		GameObject shooterGO = Kit.GO("ShooterManager");
		// The box is 1.8 high with its center raised 0.9, so it spans from y 0 at the feet up to
		// 1.8.
		Kit.Box(shooterGO, new Vector3(0.6f, 1.8f, 0.6f), false).center = new Vector3(0, 0.9f, 0);
		Kit.Add<ShooterManager>(shooterGO, s => {
			// Three shots pair radius with points: 4.5 with 10, 6 with 20, and 7.5 with 30. The
			// outer two sit at +30 and -30 degrees, and all three have an angle spread of 20.
			s.shoots = new List<ShooterManager.SHOOT> {
				new ShooterManager.SHOOT { radius = 4.5f, angle = 0, angleAmpRand = 20, points = 10 },
				new ShooterManager.SHOOT { radius = 6f, angle = 30, angleAmpRand = 20, points = 20 },
				new ShooterManager.SHOOT { radius = 7.5f, angle = -30, angleAmpRand = 20, points = 30 } };
			s.basketTarget = basketTarget.transform;
			s.shooterLookAtTarget = Kit.GO("ShooterLookAt").transform;
			s.ball = ball.transform;
			s.ballVelocityCoef = 1; s.ballVelocityLowCoef = 0.8f; s.ballVelocityHighCoef = 1.2f; s.ballVelocityCoefForIndirectShot = 0.97f;
			s.relScreenHeightThresholdLowCoef = 0.15f; s.relScreenHeightThresholdHighCoef = 0.6f;
			s.timeBetweenShots = 1; s.maxTimeToShoot = 10;
			s.timerSpriteText = Kit.Text("TimerText", hud.transform);
			s.avancementSpriteText = Kit.Text("ShotsText", hud.transform);
			s.timerHelix = Kit.GO("TimerHelix", hud.transform).transform;
			s.slidingForthFingerTip = Kit.Make<SlidingForthFingerTip>("SwipeHint", null, hud.transform);
			s.projectorPrefab = Projector("ShooterShadow");
			s.targetTransformProjector = "TETE";
			// Parented directly to Kit.templates, so this text is dormant like a template.
			s.skipGOPrefab = Kit.Text("TapToSkip", Kit.templates, "Tap to skip").gameObject;
			s.animatedScorePrefab = AnimatedScoreTemplate();
			s.textureBall = Kit.Picture(); s.textureGoldenBall = Kit.Picture();
			// Each clip name here is one of the clipSpecs names shared through CharacterManager,
			// so the two lists must stay in step.
			s.clipShootName = "shoot"; s.clipShootIdleName = "shoot_idle"; s.clipEscapeName = "escape";
			s.clipsDeceptionNames = new string[] { "deception_1", "deception_2" };
			s.clipsCelebrationNames = new string[] { "celebration_1", "celebration_2" };
			s.timeBallOffHands = 0.5f;
			s.maxTimeDisplayGodFinger = 10;
		});

		Kit.Make<GameManager>("GameManager", g => {
			g.nBallsInitial = 3; g.nBallsMax = 10; g.nCombosForAdditionalBall = 3;
			g.scoreSpriteText = Kit.Text("ScoreText", hud.transform, "0");
			g.menuInGamePrefab = MenuInGameTemplate();
			g.inGameHelpGOPrefab = HelpTemplate();
		});
		// Reads GameManager.manager, so this line stays after the GameManager is made.
		Kit.Button("Back", hud.transform, GameManager.manager, "BackButtonHasBeenHit");
		Kit.Make<AdGameOver>("AdGameOver", a => {
			a.adPlacementName = "gameover"; a.adSize = new Vector2(1, 0.1f);
			a.bannerAdPositionLayout = AdManager.BannerAdPositionLayout.Top_Centered;
			a.preferredBannerType = AdManager.BannerAdType.Universal_Banner_320x50;
		});
		BuildInGameAds();
	}

	/// <summary>
	/// Adds one 0.4 by 0.1 by 0.4 trigger at height y under the basket's size object, then sets
	/// SendCollisionTo's target and type to the given object and COLLIDER_TYPE.
	/// </summary>
	static void Hoop(Transform basket, string name, float y, BasketScoreManager.COLLIDER_TYPE type, GameObject target)
	{
		GameObject hoop = Kit.GO(name, basket, new Vector3(0, y, 0));
		Kit.Box(hoop, new Vector3(0.4f, 0.1f, 0.4f), true);
		Kit.Add<SendCollisionTo>(hoop, s => { s.target = target; s.type = type; });
	}

	// The defenders of a level (in the levels without a timeout gag of their own, whose thief would come first).
	static void Defenders(Transform level)
	{
		GameObject defenders = Kit.GO("DefendersManager", level);
		Kit.Add<DefendersManager>(defenders, d => {
			// global:: selects the type Defender, because inside GameWorld the simple name would
			// also find the method Defender below.
			d.leftDefender = Defender("LeftDefender", defenders.transform, global::Defender.LEFTRIGHT.left);
			d.rightDefender = Defender("RightDefender", defenders.transform, global::Defender.LEFTRIGHT.right);
		});
	}

	/// <summary>
	/// Each defender gets its own shadow template and uses defense_idle and defense, both taken
	/// from clipSpecs.
	/// </summary>
	static Defender Defender(string name, Transform parent, Defender.LEFTRIGHT side)
	{
		return Kit.Make<Defender>(name, d => {
			d.leftOrRight = side; d.idleClipName = "defense_idle"; d.defenseClipName = "defense"; d.courseSpeed = 4;
			d.projectorPrefab = Projector("DefenderShadow"); d.targetTransformProjector = "TETE";
		}, parent);
	}

	static GameObject AnimatedScoreTemplate()
	{
		GameObject t = Kit.Template("AnimatedScore");
		Kit.Add<AnimatedScore>(t, a => { a.color = Color.white; a.duration = 1.5f; a.speedY = 0.5f; a.spriteText = Kit.Text("AnimatedScoreText", t.transform); });
		return t;
	}

	static GameObject MenuInGameTemplate()
	{
		GameObject t = Kit.Template("MenuInGame");
		MenuInGame m = Kit.Add<MenuInGame>(t);
		m.soundText = Kit.Text("MenuInGameSoundText", t.transform);
		m.marketPopupGOPrefab = MarketPopupTemplate();
		// Button b is named MenuInGame{b} and calls {b}ButtonHasBeenHit; for example, Sound gives
		// MenuInGameSound calling SoundButtonHasBeenHit.
		foreach (string b in new string[] { "Continue", "Replay", "Market", "Sound", "Menu" })
			Kit.Button("MenuInGame" + b, t.transform, m, b + "ButtonHasBeenHit");
		return t;
	}

	static GameObject HelpTemplate()
	{
		GameObject t = Kit.Template("InGameHelp");
		HelpPanelInGame h = Kit.Add<HelpPanelInGame>(t);
		Kit.Button("HelpOK", t.transform, h, "OKButtonHasBeenHit");
		Kit.Button("HelpNeverShowAgain", t.transform, h, "NeverShowAgainButtonHasBeenHit");
		return t;
	}

	// The in-game ad panels: tappable panels showing the material that the boot scene's ad source fills.
	static void BuildInGameAds()
	{
		// Places one panel at (3, 2, 2) and scales it to 2 by 1 by 0.1, so the unit box collider
		// takes the same size. Its pubMaterialName PANEL must match the entry that BuildAdSource
		// creates.
		GameObject panels = Kit.GO("AdPanels");
		GameObject panel = Kit.GO("AdPanel", panels.transform, new Vector3(3, 2, 2));
		panel.transform.localScale = new Vector3(2, 1, 0.1f);
		Kit.Renderer(panel);
		Kit.Box(panel, Vector3.one, false);
		Kit.Add<PubDisplayPanel>(panel, d => { d.pubMaterialName = "PANEL"; d.materialIndex = 0; });
		Kit.Add<ManageClicksOnPub>(panels);
	}

	// The ad source and its material live in the boot scene: PubMaterialsManager is kept across scenes.
	static void BuildAdSource()
	{
		// Puts the AdTextureInGame and the manager on one object, with a single entry named PANEL
		// that uses that source.
		GameObject go = Kit.GO("PubMaterialsManager");
		AdTextureInGame source = Kit.Add<AdTextureInGame>(go);
		Kit.Add<PubMaterialsManager>(go, p => p.pubMaterials = new List<PubMaterialsManager.PUBMATERIAL> {
			new PubMaterialsManager.PUBMATERIAL { name = "PANEL", adTextureInGame = source, material = Kit.Material("PubMaterial"), textureScale = Vector2.one } });
	}

	/// <summary>
	/// Registers each level prefab under "Levels/&lt;name&gt;", the same path BuildLevelManager
	/// stores as filePath.
	/// </summary>
	static void RegisterLevels()
	{
		foreach (string name in levelNames)
			Host.RegisterResource("Levels/" + name, LevelPrefab(name));
	}
}
