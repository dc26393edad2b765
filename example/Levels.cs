// The level prefabs (Resources "Levels/<name>"): ground and the props of each level, with their inspector values.
// The level root sits at the origin, so local positions are the world positions the props and paths expect
// (basket at (0, 3.05, 0), shooter on -z). One timeout gag per level: kite (beach), dog (street), bird (garage),
// moon panel (moon); the defenders' thief in the others (it comes after the dog and the bird).
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static partial class GameWorld
{
	/// <summary>
	/// Builds one level's dormant template. The ground box has its center at -0.5 and a height of
	/// 1, so its top face lies at y 0, where the props stand. The switch then adds the props for
	/// each name; a name without a case gets only the ground.
	/// </summary>
	static GameObject LevelPrefab(string name)
	{
		GameObject level = Kit.Template(name);
		Kit.Box(Kit.GO("GroundCollider", level.transform, new Vector3(0, -0.5f, 0)), new Vector3(60, 1, 60), false);
		Transform t = level.transform;
		switch (name)
		{
		case "BEACH":
			// The zeppelin hovers 20 up and 60 along z.
			Kit.Add<zeppelin>(Prop("Zeppelin", t, new Vector3(0, 20, 60)), z => z.rotSpeed = 2);
			Buoy(t);
			Kite(t);
			break;
		case "STREET":
			FriendStanding(t);
			PoliceCarAndFriend(t);
			SchoolBus(t);
			Dog(t);
			Defenders(t);
			break;
		case "GYMNASE":
			PomPomGirl(t);
			Crowd(t);
			Coach(t);
			Defenders(t);
			break;
		case "GARAGE":
			PickUp(t);
			Bmx(t);
			// A 10 by 0.3 by 6 roof 5 up, with HouseRoof added to the same object as its box.
			Kit.Box(Prop("Roof", t, new Vector3(0, 5, 3)), new Vector3(10, 0.3f, 6), false).gameObject.AddComponent<HouseRoof>();
			Bird(t);
			Defenders(t);
			break;
		case "MOON":
			Pingouin(t);
			MoonBasket(t);
			Kit.Add<Satellite>(Prop("Satellite", t, new Vector3(0, 25, 50)), s => s.rotSpeed = 3);
			Kit.Add<Radar>(Prop("Radar", t, new Vector3(-8, 0, 10)), r => r.rotSpeed = 30);
			break;
		}
		return level;
	}

	// A blank piece of scenery: an object with a renderer.
	static GameObject Prop(string name, Transform parent, Vector3 position)
	{
		GameObject go = Kit.GO(name, parent, position);
		Kit.Renderer(go);
		return go;
	}

	// An Animation holding clips "name:seconds", looping when the spec ends with ":loop".
	static Animation Anim(GameObject go, params string[] specs)
	{
		// s.Length > 2 makes any third field loop, not only the word loop: "attente_mur:2:loop"
		// gives a looping 2-second clip, while "assist:2" plays once. Each clip is added under its
		// own name, so GetClip can find it later.
		Animation a = go.AddComponent<Animation>();
		foreach (string spec in specs)
		{
			string[] s = spec.Split(':');
			a.AddClip(AnimationClip.Create(s[0], float.Parse(s[1], CultureInfo.InvariantCulture), s.Length > 2), s[0]);
		}
		return a;
	}

	/// <summary>
	/// Adds an AudioSource with a new 2-second clip of the given name, separate from
	/// SoundsManager's list.
	/// </summary>
	static AudioSource Sound(GameObject go, string clip)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		a.clip = Kit.Clip(clip, 2);
		return a;
	}

	/// <summary>
	/// The object's name doubles as pathName, and the nodes are copied into a new list.
	/// </summary>
	static iTweenPath TweenPath(string name, Transform parent, params Vector3[] nodes)
	{
		return Kit.Make<iTweenPath>(name, p => { p.pathName = name; p.nodes = new List<Vector3>(nodes); }, parent);
	}

	/// <summary>
	/// The bubble sits 2.4 above its parent, with the same timings for every caller.
	/// </summary>
	static Phylactere Bubble(Transform parent)
	{
		return Kit.Add<Phylactere>(Prop("Phylactere", parent, new Vector3(0, 2.4f, 0)), p => {
			p.duration = 0.5f; p.timeFirstFadeIn = 2; p.durationFadedIn = 4; p.durationBetweenTwoFades = 8;
		});
	}

	// PoliceCar and SchoolBusMove wait for a "StartAnim" message: an event on a clip that CrossFadeAnimations plays
	// sends it after 'delay' seconds, and again each time its loop restarts ('cycle' seconds later).
	static void StartAnimEvent(GameObject go, float delay, float cycle)
	{
		// For the police car, a delay of 4 gives a 5-second wait clip with StartAnim at 4 s and a
		// cross-fade at 4.5 / 5 = 0.9 of it, lasting 0.3 s, into a 600-second run clip. The bus,
		// with a delay of 6, fades at 6.5 / 7, about 0.93, into a 30-second clip.
		AnimationClip wait = AnimationClip.Create(go.name + "_wait", delay + 1, false);
		wait.AddEvent(new AnimationEvent { functionName = "StartAnim", time = delay });
		AnimationClip run = AnimationClip.Create(go.name + "_run", cycle, false);
		Animation a = go.AddComponent<Animation>();
		a.AddClip(wait, wait.name);
		a.AddClip(run, run.name);
		Kit.Add<CrossFadeAnimations>(go, c => {
			c.animationClip1 = wait; c.animationClip2 = run; c.crossFadeRelativeTime = (delay + 0.5f) / (delay + 1); c.crossFadeDuration = 0.3f;
		});
	}

	// BEACH

	static void Buoy(Transform level)
	{
		GameObject buoy = Prop("Buoy", level, new Vector3(6, 1.5f, 2));
		buoy.AddComponent<Rigidbody>().useGravity = false; // hangs on its post until something drops it
		Kit.Box(buoy, new Vector3(0.6f, 0.6f, 0.2f), false);
		buoy.AddComponent<BeachBuoy>();
	}

	static void Kite(Transform level)
	{
		// The kite starts at the fly center and faces the holder given as lookAtPoint.
		Transform center = Kit.GO("KiteFlyCenter", level, new Vector3(-4, 8, 10)).transform;
		Transform holder = Prop("KiteHolder", level, new Vector3(-6, 1, 5)).transform;
		Kit.Add<Kite>(Prop("Kite", level, center.localPosition), k => {
			k.flyCenterPoint = center; k.lookAtPoint = holder; k.flySpeed = new Vector2(0.5f, 1); k.flyAmplitude = new Vector2(3, 1.5f);
			k.kiteLineMaterial = Kit.Material("KiteLine"); k.nSegmentsPerLine = 20; k.maxYLineOffset = 1; k.attackDuration = 1.5f;
		});
	}

	// STREET

	static void FriendStanding(Transform level)
	{
		// The trigger box is 2 high with its center at 1, so it covers the friend from the ground
		// up. The WallObstacle child is a solid box 0.6 in front.
		GameObject friend = Prop("FriendStanding", level, new Vector3(3, 0, -1.5f));
		Anim(friend, "assist:2", "attente_mur:2:loop");
		Kit.Box(friend, new Vector3(1, 2, 1), true).center = new Vector3(0, 1, 0);
		Kit.Add<FriendStanding>(friend, f => {
			f.ballPosInhands = Kit.GO("BallPosInHands", friend.transform, new Vector3(0, 1.8f, 0.3f)).transform;
			f.obstacle = Kit.Box(Kit.GO("WallObstacle", friend.transform, new Vector3(0, 1, 0.6f)), new Vector3(1.5f, 2, 0.2f), false);
			f.phylactere = Bubble(friend.transform);
		});
	}

	static void PoliceCarAndFriend(Transform level)
	{
		// The friend sits at (-6, 0.5, 3), and the flee path starts under him at (-6, 0, 3).
		GameObject friend = Kit.GO("FriendOnBench", level, new Vector3(-6, 0.5f, 3));
		Kit.Add<FriendOnBanch>(friend, f => {
			f.animAssis = "assis"; f.animFuite = "fuite"; f.animRun = "run"; f.speedFlee = 0.2f;
			f.colliderLegs = Kit.Box(Kit.GO("Legs", friend.transform, new Vector3(0, 0.25f, 0.3f)), new Vector3(0.4f, 0.5f, 0.4f), false);
			f.colliderTrunk = Kit.Box(Kit.GO("Trunk", friend.transform, new Vector3(0, 0.8f, 0)), new Vector3(0.5f, 0.8f, 0.3f), false);
			f.iTweenFleePath = TweenPath("FleePath", level, new Vector3(-6, 0, 3), new Vector3(-10, 0, 6), new Vector3(-20, 0, 10));
		});
		// The car starts at the first node of its arrival path, (-30, 0, 3). The arrival ends at
		// (-8, 0, 0), where the departure path begins, so the two paths join.
		GameObject car = Prop("PoliceCar", level, new Vector3(-30, 0, 3));
		Sound(car, "POLICE_SIREN");
		Kit.Box(car, new Vector3(2, 1.5f, 4.5f), false).center = new Vector3(0, 0.75f, 0);
		Kit.Add<PoliceCar>(car, p => {
			p.fullSpeedCar = 0.3f; p.friendOnBentch = friend.transform;
			p.itweenPathArrival = TweenPath("PoliceArrival", level, new Vector3(-30, 0, 3), new Vector3(-14, 0, 1), new Vector3(-8, 0, 0));
			p.itweenPathDepart = TweenPath("PoliceDepart", level, new Vector3(-8, 0, 0), new Vector3(0, 0, 7), new Vector3(30, 0, 7));
		});
		StartAnimEvent(car, 4, 600);
	}

	static void SchoolBus(Transform level)
	{
		// The bus starts at the first node of BusPath, (30, 0, 3), passes (0, 0, 4) and ends at
		// (-30, 0, 3). Its wheels sit 3.5 from the center, inside the 10-long box.
		GameObject bus = Prop("SchoolBus", level, new Vector3(30, 0, 3));
		Sound(bus, "SCHOOLBUS_ENGINE");
		Kit.Box(bus, new Vector3(2.5f, 3, 10), false).center = new Vector3(0, 1.5f, 0);
		Kit.Add<SchoolBusMove>(bus, b => {
			b.busPath = TweenPath("BusPath", level, new Vector3(30, 0, 3), new Vector3(0, 0, 4), new Vector3(-30, 0, 3));
			b.speed = 0.08f; b.wheelRotSpeedCoef = 50;
			b.wheelsFront = Prop("WheelsFront", bus.transform, new Vector3(0, 0.5f, 3.5f)).transform;
			b.wheelsRear = Prop("WheelsRear", bus.transform, new Vector3(0, 0.5f, -3.5f)).transform;
		});
		StartAnimEvent(bus, 6, 30);
	}

	static void Dog(Transform level)
	{
		// The dog starts at the first node of DogPath and ends at (2, 0, -3), on the shooter's -z
		// side.
		GameObject dog = Kit.GO("Dog", level, new Vector3(8, 0, 4));
		Anim(dog, "chien_run_cycle:0.5:loop", "chien_attack:1.2");
		Sound(dog, "DOG_BARK");
		Kit.Add<Dog>(dog, d => {
			d.tweenPath = TweenPath("DogPath", level, new Vector3(8, 0, 4), new Vector3(5, 0, 0), new Vector3(2, 0, -3));
			d.dogTransfCheckPos = Kit.GO("CheckPos", dog.transform, new Vector3(0, 0, 0.3f)).transform;
			d.ballPosInGueule = Kit.GO("Gueule", dog.transform, new Vector3(0, 0.4f, 0.4f)).transform;
			d.skinnedMeshRenderer = Kit.GO("DogMesh", dog.transform).AddComponent<SkinnedMeshRenderer>();
			d.speed = 1.5f;
		});
	}

	// GYMNASE

	static void PomPomGirl(Transform level)
	{
		GameObject girl = Prop("PomPomGirl", level, new Vector3(-3, 0, -1.5f));
		Anim(girl, "pompom_impact:1", "pompom_etourdie:1", "choregraphie_1:2", "choregraphie_2:2");
		Kit.Box(girl, new Vector3(1, 2, 1), true).center = new Vector3(0, 1, 0);
		// choregraphy names the two choreography clips that Anim added just above.
		Kit.Add<PomPomGirl>(girl, p => { p.choregraphy = new string[] { "choregraphie_1", "choregraphie_2" }; p.phylactere = Bubble(girl.transform); });
	}

	static void Crowd(Transform level)
	{
		GameObject crowd = Kit.GO("Foule", level, new Vector3(0, 0, 14));
		// Spectator i sits at x = i * 2 - 5, which gives -5, -3, -1, 1, 3 and 5, centered on the
		// crowd object at z 14.
		for (int i = 0; i < 6; i++)
			Prop("Spectators" + i, crowd.transform, new Vector3(i * 2 - 5, 1, 0));
		Kit.Add<Foule>(crowd, f => { f.refMaterial = Kit.Material("Foule"); f.gridPix = new Vector2(4, 2); f.nDiffMat = 3; f.pixPerSec = 10; });
		AudioSource ambiance = crowd.AddComponent<AudioSource>();
		// Looping is set on the source before PlayAmbianceSound receives it.
		ambiance.loop = true;
		Kit.Add<PlayAmbianceSound>(crowd, p => { p.audioSource = ambiance; p.ambianceSoundName = "CROWD_AMBIANCE"; });
	}

	static void Coach(Transform level)
	{
		GameObject coach = Prop("Coach", level, new Vector3(7, 0, 2));
		// GetClip fetches the clips that Anim just added, so CrossFadeAnimations gets those same
		// clip objects.
		Animation a = Anim(coach, "coach_idle_1:3", "coach_idle_2:3");
		Kit.Add<CrossFadeAnimations>(coach, c => {
			c.animationClip1 = a.GetClip("coach_idle_1"); c.animationClip2 = a.GetClip("coach_idle_2");
			c.crossFadeRelativeTime = 0.8f; c.crossFadeDuration = 0.5f;
		});
	}

	// GARAGE

	static void PickUp(Transform level)
	{
		GameObject pickup = Prop("PICKUP", level, new Vector3(-7, 0, 2));
		// The body box is 4.5 long, so its rear end is at z -2.25. The trigger below is centered
		// at -3.6 and 2 deep, spanning -4.6 to -2.6 just behind it. The trunk trigger at -1.6
		// carries PickupTrunckCollider.
		Kit.Box(pickup, new Vector3(2, 1.5f, 4.5f), false).center = new Vector3(0, 0.75f, 0);
		Kit.Box(pickup, new Vector3(2.6f, 2.2f, 2), true).center = new Vector3(0, 1, -3.6f); // drive-off zone, behind the body
		Kit.Box(Kit.GO("PickupTrunk", pickup.transform, new Vector3(0, 1, -1.6f)), new Vector3(1.6f, 0.5f, 1.2f), true).gameObject.AddComponent<PickupTrunckCollider>();
		Kit.Add<PickUp>(pickup, p => {
			p.maxSpeed = 3; p.wheelRotSpeedCoef = 100;
			p.wheelsFront = Prop("WheelsFront", pickup.transform, new Vector3(0, 0.4f, 1.5f)).transform;
			p.wheelsRear = Prop("WheelsRear", pickup.transform, new Vector3(0, 0.4f, -1.5f)).transform;
			// Two particle emitters on child objects at the rear corners, 0.9 either side of
			// center.
			p.clignotants = new ParticleEmitter[] {
				Kit.GO("ClignotantLeft", pickup.transform, new Vector3(-0.9f, 1, -2.2f)).AddComponent<ParticleEmitter>(),
				Kit.GO("ClignotantRight", pickup.transform, new Vector3(0.9f, 1, -2.2f)).AddComponent<ParticleEmitter>() };
		});
	}

	// The bike leans on the wall (x angle 300); lying on the ground (x below 289) in the fall zone counts a fall.
	static void Bmx(Transform level)
	{
		// Gravity is off, so the bike keeps its lean. The fall zone at x 8.5, 1.5 wide, spans 7.75
		// to 9.25 beside the bike at x 7.
		GameObject bike = Prop("Velo2", level, new Vector3(7, 1.2f, 3));
		bike.transform.localEulerAngles = new Vector3(300, 0, 0);
		bike.AddComponent<Rigidbody>().useGravity = false;
		Kit.Box(bike, new Vector3(0.3f, 1, 1.6f), false);
		GameObject guidon = Kit.GO("Guidon", bike.transform, new Vector3(0, 0.5f, 0.7f));
		Kit.Box(guidon, new Vector3(0.6f, 0.1f, 0.1f), false);
		guidon.AddComponent<BmxGuidon>();
		GameObject zone = Kit.GO("BmxFallZone", level, new Vector3(8.5f, 0.2f, 3));
		Kit.Box(zone, new Vector3(1.5f, 0.4f, 2), true);
		Sound(zone, "BMX_FALL");
		zone.AddComponent<BMXFallTrigger>();
	}

	static void Bird(Transform level)
	{
		GameObject bird = Prop("Bird", level, new Vector3(-6, 5, 8));
		Anim(bird, "vol:0.5:loop", "attack:1", "idle:2:loop", "volStat:1");
		// The source made by Sound is stored as the bird's audioSource.
		Kit.Add<Bird>(bird, b => { b.audioSource = Sound(bird, "BIRD_CRY"); b.speed = 5; });
	}

	// MOON

	static void Pingouin(Transform level)
	{
		// The voice source is added before the Add call so the setter can reference it. The
		// Jetpack child hosts both the engine sound and a particle renderer, and the Bolt child
		// hosts the LightningBolt and its particle renderer.
		GameObject ping = Kit.GO("Pingouin", level, new Vector3(-10, 0, -8));
		Anim(ping, "ping_fly:1:loop", "ping_walk:1:loop", "ping_salut_droit:1.5", "ping_salut_gauche:1.5", "ping_gun_walk:1:loop");
		Kit.Box(ping, new Vector3(0.8f, 1.2f, 0.8f), true).center = new Vector3(0, 0.6f, 0);
		Kit.GO("PingouinMesh", ping.transform).AddComponent<SkinnedMeshRenderer>();
		AudioSource voice = ping.AddComponent<AudioSource>();
		Kit.Add<Pingouin>(ping, p => {
			p.audioSource = voice;
			p.jetpackAudioSource = Sound(Kit.GO("Jetpack", ping.transform, new Vector3(0, 0.6f, -0.3f)), "JETPACK_LOOP");
			p.jetpackParticles = new ParticleRenderer[] { p.jetpackAudioSource.gameObject.AddComponent<ParticleRenderer>() };
			p.bolt = Kit.Add<LightningBolt>(Kit.GO("Bolt", ping.transform, new Vector3(0.3f, 0.8f, 0.3f)));
			p.particles = p.bolt.gameObject.AddComponent<ParticleRenderer>();
			p.phylactere = Bubble(ping.transform);
			// the walk starts this far behind the shooter and arcs 5 toward the basket: it crosses where a short throw lands
			p.distanceFromShooter = 2.5f; p.speed = 0.15f; p.ballSpeed = 1; p.timeFirstAnim = 3; p.timeBetweenAnims = 5;
		});
	}

	// The floating basket: the scene's "Basket" hangs under the moon panel, which flies off at a timeout.
	static void MoonBasket(Transform level)
	{
		// The panel takes the basket's position, (0, 3.05, 0), and its 4-second flottement loop
		// becomes the default clip. AttachBasket is a separate object under the level that holds
		// references to the panel and its Arceau.
		GameObject panel = Prop("FloatingMoonBasket", level, new Vector3(0, 3.05f, 0));
		Animation a = Anim(panel, "flottement:4:loop");
		a.clip = a.GetClip("flottement");
		panel.AddComponent<MoonPanel>();
		Transform arceau = Prop("Arceau", panel.transform, Vector3.zero).transform;
		Kit.Add<AttachBasketToFloatingMoonBasket>(Kit.GO("AttachBasket", level), b => { b.floatingMoonBasket = panel.transform; b.arceau = arceau; });
	}
}
