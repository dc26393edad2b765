// The boot scenes (build indices 0-2): the persistent services of the game, with their inspector values.
using System.Collections.Generic;
using UnityEngine;

public static partial class GameWorld
{
	/// <summary>
	/// Every URL in these files is built by concatenating this prefix when a Build method runs. A
	/// new value must be set before those calls, because fields that are already filled keep the
	/// old prefix.
	/// </summary>
	public static string server = "http://127.0.0.1:8642";

	/// <summary>
	/// Each name becomes one SoundsManager item, in this order, with a 1.5-second clip of the same
	/// name. The last entry, CROWD_AMBIANCE, is the name the gym crowd's PlayAmbianceSound is given
	/// in Levels.
	/// </summary>
	public static readonly string[] soundNames = {
		"BALLOON_CATCH", "BALLOON_REBOND", "BASKET_FRAME_IMPACT", "BASKET_MOON_FLY", "BIRD_FLY", "BUOY_HIT",
		"CROWD_EXCLAMATION_3", "CROWD_HAPPY_2", "GIRL_FEAR_2", "GIRL_OHNO", "GIRL_YES", "GUY_NO", "GUY_YES",
		"KITE_FLYING", "LASER_START", "LONG_SHOT_SPACE", "PICKUP_ALARM", "PICKUP_BACKDRIVE", "PICKUP_BALL_IMPACT",
		"POLICECAR_BREAK", "POLICECAR_START", "POLICEMEN", "POMPOM_REACTION", "SHOOTER_RUN", "TRASHCAN_BALL_IMPACT",
		"JETPACK", "PINGOUIN_WALK", "PINGOUIN_1", "PINGOUIN_2", "CROWD_AMBIANCE" };

	/// <summary>
	/// Each entry is a name and an integer joined by a colon, the same name:number shape that
	/// SharedClips splits clipSpecs by.
	/// </summary>
	static readonly string[] accumulated = {
		"GAMEPLAY_100_CUMMULATIVE_POINTS:100", "GAMEPLAY_1000_CUMMULATIVE_POINTS:1000", "GAMEPLAY_10000_CUMMULATIVE_POINTS:10000",
		"GAMEPLAY_10_BASKETS_SUCCESS:10", "GAMEPLAY_100_BASKETS_SUCCESS:100", "GAMEPLAY_1000_BASKETS_SUCCESS:1000",
		"GAMEPLAY_TOUCH_PANEL_AND_SCORE:5", "GAMEPLAY_TOUCH_CIRCLE_AND_SCORE:5", "GAMEPLAY_DEFENDER_TOUCH_AND_SCORE:5",
		"GYMNASE_GIRL_SCORES:3", "STREET_GIRL_SCORES:3", "GARAGE_BALL_SLIDE_ON_ROOF:10", "GARAGE_BMX_FALLS:3",
		"GARAGE_PICKUP_TRUNK:1", "GARAGE_PICKUP_ALARM:3", "GARAGE_PICKUP_MOVES:3", "MOON_PENGUIN_SCORES:3", "MOON_PENGUIN_SHOT:3" };

	/// <summary>
	/// Plain names with no number after them, unlike the entries of accumulated.
	/// </summary>
	static readonly string[] booleans = {
		"GAMEPLAY_LEVEL_STREET_UNLOCKED", "GAMEPLAY_LEVEL_ARENA_UNLOCKED", "GAMEPLAY_LEVEL_GARAGE_UNLOCKED",
		"GAMEPLAY_LEVEL_MOON_UNLOCKED", "GAMEPLAY_ALL_LEVELS_UNLOCKED",
		"GAMEPLAY_ALL_LEVELS_IN_A_ROW_EASY", "GAMEPLAY_ALL_LEVELS_IN_A_ROW_MEDIUM", "GAMEPLAY_ALL_LEVELS_IN_A_ROW_HARD",
		"GAMEPLAY_ALL_LEVELS_INAROW_NOLOSE_EASY", "GAMEPLAY_ALL_LEVELS_INAROW_NOLOSE_MEDIUM", "GAMEPLAY_ALL_LEVELS_INAROW_NOLOSE_HARD",
		"GAMEPLAY_3_SHOTS_IN_A_ROW", "GAMEPLAY_10_SHOTS_IN_A_ROW", "GAMEPLAY_20_SHOTS_IN_A_ROW", "GAMEPLAY_50_SHOTS_IN_A_ROW",
		"GAMEPLAY_SHOT_END_OF_TIMER", "GAMEPLAY_ALL_CHARACTERS_SCORED_ONCE", "BEACH_SCORE_ZEPPLIN_IN_AXIS", "BEACH_DROP_BUOY",
		"MOON_SCORE_SATELLITE_IN_AXIS", "GYMNASE_GIRL_SCORES_FARAWAY", "STREET_GIRL_SCORES_FARAWAY",
		"MOON_PENGUIN_SCORES_FARAWAY", "MOON_PENGUIN_SHOT_FARAWAY", "STREET_TOUCH_BUS", "STREET_TOUCH_POLICE_CAR", "CREDITS1" };

	// The query strings the game appends to its servers' URLs ({n}: see each caller).
	const string header = "?pf={0}&g={1}&v={2}&lg={6}";

	/// <summary>
	/// Builds the first boot scene's persistent services in a fixed order. The Templates root comes
	/// first because every Kit.Template call parents to Kit.templates; a template made earlier
	/// would land at the scene root and be live. Each service goes through Kit.Make or Kit.Add, so
	/// its fields are set while the object is inactive and its Awake sees them on reactivation.
	/// BuildGarlezo must precede BuildCatalog, which reads GarlezoManager.manager.
	/// </summary>
	static void BuildBootScene()
	{
		GameObject root = Kit.GO("Templates");
		// Deactivating the root keeps every template below it inactive in the hierarchy, so their
		// components stay asleep even though each child is active itself.
		root.SetActive(false);
		// Keeps the root, and every template under it, across scene loads; the game scene's
		// builders still parent their templates to it.
		Object.DontDestroyOnLoad(root);
		// Must be assigned before the first Kit.Template call below.
		Kit.templates = root.transform;

		Kit.Make<LANG>("LANG");
		Kit.Make<AppSettings>("AppSettings", a => {
			a.appName = "basket"; a.appDisplayName = "Basket"; a.appVersion = "1.0"; a.hmacMd5Key = "app-key";
			// This string and the next number their placeholders from {0}, independently of the
			// shared header.
			a.commonParametersFormatString = "?u={0}";
			a.moreGamesParametersFormatString = "?pf={0}&g={1}&v={2}&lg={3}&u={4}&h={5}";
			// Fixed here from server at build time; see the note on server.
			a.urlOtherGames = server + "/moregames";
		});
		Kit.Make<GameVersion>("GameVersion");
		Kit.Make<FontManager>("FontManager");
		GameObject sounds = Kit.GO("SoundsManager");
		// The AudioSource is added before SoundsManager so the setter can hand it over as
		// audioMusic.
		sounds.AddComponent<AudioSource>();
		// The item list is filled inside the setter, so it is complete before SoundsManager's
		// Awake runs.
		Kit.Add<SoundsManager>(sounds, s => {
			s.audioMusic = sounds.audio;
			foreach (string n in soundNames)
				s.listSndItems.Add(new SoundsManager.SOUNDITEM { name = n, audioClip = Kit.Clip(n, 1.5f) });
		});
		Kit.Make<FlurryCustomManager>("FlurryCustomManager", f => f.flurryAppCodeANDROID = "ANDROID-APP-CODE");
		Kit.Make<FlagsManager>("FlagsManager");
		Kit.Make<WeatherManager>("WeatherManager");
		// CreatePlayerDialog returns a dormant template under Templates, so the manager receives
		// an inactive object rather than a live dialog.
		Kit.Make<PlayersManager>("PlayersManager", p => { p.createNewObject = CreatePlayerDialog(); p.hmacMd5Key = "players-key"; });
		BuildGarlezo();
		BuildLevelManager();
		BuildCharacterManager();
		Kit.Make<GameCenterCustomManager>("GameCenterCustomManager");
		// UNLOCK_LEVELS comes first as a non-consumable with gain 0. The loop then adds BALLS1 to
		// BALLS6 as consumables with gain i * 10; for example, i = 4 gives BALLS4 with gain 40.
		// These six ball products line up with the six MarketBalls buttons that
		// MarketPopupTemplate makes.
		Kit.Make<StoreKitANDROIDCustomManager>("StoreKitCustomManager", s => {
			s.products = new List<StoreKitCustomManager.PRODUCT>();
			s.products.Add(Product("UNLOCK_LEVELS", 0, StoreKitCustomManager.CONSO_TYPE.nonConsommable));
			for (int i = 1; i <= 6; i++)
				s.products.Add(Product("BALLS" + i, i * 10, StoreKitCustomManager.CONSO_TYPE.consommable));
			s.purchasePopupGOPrefab = PurchasePopup();
		});
		// BuildCatalog reads GarlezoManager.manager, so it stays after BuildGarlezo.
		BuildCatalog();
		Kit.Make<InAppPurchaseTracking>("InAppPurchaseTracking", t => {
			t.urlTrackingBuyRequest = server + "/tracking/buy";
			t.urlTrackingSpendRequest = server + "/tracking/spend";
			t.urlTrackingWinRequest = server + "/tracking/win";
			// One chained assignment gives all three requests the same format: the header plus
			// placeholders {7} to {10}. A string.Format over it therefore needs at least eleven
			// arguments, or it throws a FormatException.
			t.formatStringParametersBuyRequest = t.formatStringParametersSpendRequest = t.formatStringParametersWinRequest =
				header + "&u={7}&item={8}&n={9}&h={10}";
		});
		// Uses the same name as appName and as applicationNameOnServer in BuildAds.
		Kit.Make<EmergencyShutdown>("EmergencyShutdown", e => e.applicationNameOnServer = "basket");
		BuildSocial();
		Kit.Make<UrbanAirship>("UrbanAirship", u => {
			u.baseUrlPushToken = server + "/push/token";
			// Like the other suffixes, this one continues numbering after the header at {7}, here
			// up to {9}.
			u.formatStringParametersPushToken = header + "&u={7}&t={8}&h={9}";
		});
		// Made last, so every service above already exists when it is created.
		Kit.Make<LoadNextLevelAfterStart>("LoadNextLevelAfterStart");
	}

	/// <summary>
	/// Follows the same format rule as the other requests: the header, then {7} and {8}.
	/// defaultBallsInStock has the same value, 3, as nBallsInitial in BuildGameScene.
	/// </summary>
	static void BuildGameParameters()
	{
		Kit.Make<GameParameters>("GameParameters", g => {
			g.defaultBallsInStock = 3; g.hmacMd5Key = "parameters-key";
			g.urlGameParametersRequest = server + "/parameters";
			g.formatStringGameParametersRequest = header + "&u={7}&h={8}";
		});
	}

	/// <summary>
	/// Derives storeCode by appending the lowercased code to a fixed prefix, so "BALLS2" ends in
	/// "balls2". gain and conso pass through unchanged.
	/// </summary>
	static StoreKitCustomManager.PRODUCT Product(string code, int gain, StoreKitCustomManager.CONSO_TYPE conso)
	{
		return new StoreKitCustomManager.PRODUCT { code = code, storeCode = "com.example.basket." + code.ToLower(), gain = gain, conso = conso };
	}

	/// <summary>
	/// Builds the new-player dialog as a dormant template: a message, a name field capped at 10
	/// characters, and two buttons. Kit.Button links each button to c by a method-name string, so
	/// OKButtonHasBeenHit and CancelButtonHasBeenHit must keep matching methods on CreateNewPlayer.
	/// </summary>
	static GameObject CreatePlayerDialog()
	{
		GameObject t = Kit.Template("CreateNewPlayer");
		CreateNewPlayer c = Kit.Add<CreateNewPlayer>(t, p => p.nMaxCharacters = 10);
		c.labelSpriteMsg = Kit.Text("NewPlayerMessage", t.transform);
		// The null setter leaves the field with its defaults; only its parent is set.
		c.textField = Kit.Make<UITextField>("NewPlayerName", null, t.transform);
		Kit.Button("NewPlayerOK", t.transform, c, "OKButtonHasBeenHit");
		Kit.Button("NewPlayerCancel", t.transform, c, "CancelButtonHasBeenHit");
		return t;
	}

	/// <summary>
	/// Makes one child text per purchase state, each with fixed wording. The popup stores their
	/// GameObjects rather than the SpriteText components.
	/// </summary>
	static GameObject PurchasePopup()
	{
		GameObject t = Kit.Template("PurchasePopup");
		StoreKitPurchasePopup p = Kit.Add<StoreKitPurchasePopup>(t);
		p.PURCHASE_INITIATED_GO = Kit.Text("PurchaseInitiated", t.transform, "Purchase initiated...").gameObject;
		p.PURCHASE_SUCCESSFUL_GO = Kit.Text("PurchaseSuccessful", t.transform, "Purchase successful").gameObject;
		p.PURCHASE_FAILED_GO = Kit.Text("PurchaseFailed", t.transform, "Purchase failed").gameObject;
		p.PURCHASE_CANCELED_GO = Kit.Text("PurchaseCanceled", t.transform, "Purchase canceled").gameObject;
		p.RESTORING_PURCHASES_GO = Kit.Text("RestoringPurchases", t.transform, "Restoring purchases...").gameObject;
		p.RESTORING_PURCHASES_FAILED_GO = Kit.Text("RestoringFailed", t.transform, "Restoring purchases failed").gameObject;
		return t;
	}

	/// <summary>
	/// Fills GarlezoManager in one setter, so every field, templates included, is in place before
	/// its Awake. Each request template is an otherwise empty object under Templates holding one
	/// request component, and it is handed over as a GameObject.
	/// </summary>
	static void BuildGarlezo()
	{
		Kit.Make<GarlezoManager>("GarlezoManager", g => {
			g.useGarlezoRequest = true;
			g.urlGarlezoAccessRequest = server + "/garlezo/access";
			g.urlGarlezoDefaultScoreRequest = server + "/garlezo/score";
			g.urlGarlezoDefaultInfoRequest = server + "/garlezo/infos";
			g.formatStringParametersAccessRequest = header + "&u={7}&h={8}";
			g.formatStringParametersConfigRequest = header + "&u={7}&n={8}&h={9}";
			g.formatStringParametersScoreRequest = header + "&u={7}&m={8}&d={9}&s={10}&t={11}&h={12}";
			// The late-score format is the score format with date inserted at {12}, which moves
			// the last placeholder from {12} to {13}.
			g.formatStringParametersLateScoreRequest = header + "&u={7}&m={8}&d={9}&s={10}&t={11}&date={12}&h={13}";
			g.formatStringParametersInfosRequest = header + "&u={7}&h={8}";
			g.LateScoreKeyName = "LATESCORES";
			g.hmacMd5Key = "garlezo-key";
			// Only an English entry is given. Its XML is read through Kit.Data from the Data
			// folder beside the program, and File.ReadAllText throws if that file is absent.
			g.defaultGarlezoTexts = new GarlezoManager.DefaultGarlezoTexts[] {
				new GarlezoManager.DefaultGarlezoTexts { lang = LANG.LANGUAGE.EN, xml = Kit.Data("garlezo_texts_en.xml") } };
			g.activateGarlezoRequest = Kit.Add<ActivateGarlezoRequest>(Kit.Template("ActivateGarlezoRequest")).gameObject;
			g.retrieveConfigGarlezoRequest = Kit.Add<RetrieveConfigGarlezoRequest>(Kit.Template("RetrieveConfigGarlezoRequest")).gameObject;
			g.updateScoreGarlezoRequest = Kit.Add<UpdateScoreGarlezoRequest>(Kit.Template("UpdateScoreGarlezoRequest")).gameObject;
			g.retrieveInfosGarlezoRequest = Kit.Add<RetrieveInfosGarlezoRequest>(Kit.Template("RetrieveInfosGarlezoRequest")).gameObject;
			g.lateScoresManager = Kit.Add<ManageLateScores>(Kit.Template("ManageLateScores")).gameObject;
			// TemporaryMessageTemplate makes a new template on every call. BuildSocial calls it
			// again, so the two managers hold separate objects.
			g.temporaryMessage = TemporaryMessageTemplate();
			g.garlezoGameOverPopup = GameOverPopup();
			// Both popups come from MenuPopup and set the same two fields. They differ only in
			// name and in the method their close button calls.
			g.garlezoMenuPopup = MenuPopup<GarlezoMenuPopup>("GarlezoMenuPopup", "MenuButtonHasBeenHit", (p, l, b) => { p.labelSpriteText = l; p.textButtonGarlezo = b; });
			g.garlezoPlayPopup = MenuPopup<GarlezoPlayPopup>("GarlezoPlayPopup", "SkipButtonHasBeenHit", (p, l, b) => { p.labelSpriteText = l; p.textButtonGarlezo = b; });
		});
	}

	/// <summary>
	/// A dormant object holding just a SpriteText and a TemporaryMessage.
	/// </summary>
	static GameObject TemporaryMessageTemplate()
	{
		GameObject t = Kit.Template("TemporaryMessage");
		Kit.Add<SpriteText>(t);
		Kit.Add<TemporaryMessage>(t);
		return t;
	}

	// The service's menu and play popups: a text, a button to the service's page and one to close.
	static GameObject MenuPopup<T>(string name, string close, System.Action<T, SpriteText, SpriteText> set) where T : MonoBehaviour
	{
		GameObject t = Kit.Template(name);
		T p = Kit.Add<T>(t);
		set(p, Kit.Text(name + "Text", t.transform), Kit.Text(name + "ButtonText", Kit.Button(name + "Garlezo", t.transform, p, "GarlezoButtonHasBeenHit").transform));
		// The close button calls the method named by close, for example SkipButtonHasBeenHit for
		// the play popup.
		Kit.Button(name + "Close", t.transform, p, close);
		return t;
	}

	/// <summary>
	/// Builds the game-over template: a button with its label as a child, five result texts, and
	/// three more buttons, all wired by method name to the GarlezoGameOverPopup. Only
	/// garlezoDisplayName is set inside the Add setter; the rest are assigned afterwards while the
	/// template stays dormant under the inactive root.
	/// </summary>
	static GameObject GameOverPopup()
	{
		GameObject t = Kit.Template("GameOverPopup");
		GarlezoGameOverPopup p = Kit.Add<GarlezoGameOverPopup>(t, g => g.garlezoDisplayName = "Garlezo");
		p.sprTxtGarlezoText = Kit.Text("GameOverGarlezoText", t.transform);
		p.sprTxtGarlezoButtonText = Kit.Text("GameOverGarlezoButtonText", Kit.Button("GameOverGarlezo", t.transform, p, "GarlezoButtonHasBeenHit").transform);
		p.sprTxtMode = Kit.Text("GameOverMode", t.transform);
		p.sprTxtScore = Kit.Text("GameOverScore", t.transform);
		p.sprTxtBestScore = Kit.Text("GameOverBestScore", t.transform);
		p.sprTxtAccuracy = Kit.Text("GameOverAccuracy", t.transform);
		p.sprTxtMaxCombo = Kit.Text("GameOverMaxCombo", t.transform);
		Kit.Button("GameOverReplay", t.transform, p, "ReplayButtonHasBeenHit");
		Kit.Button("GameOverMenu", t.transform, p, "MenuButtonHasBeenHit");
		Kit.Button("GameOverGetBalls", t.transform, p, "GetBallsButtonHasBeenHit");
		// Receives the one shared market template, not a copy.
		p.marketPopupGOPrefab = MarketPopupTemplate();
		return t;
	}

	/// <summary>
	/// Caches the single market template shared by the game-over popup, the level intro and the
	/// in-game menu.
	/// </summary>
	static GameObject marketPopup;

	// The in-game market: balls and the level unlock (one template for every caller).
	public static GameObject MarketPopupTemplate()
	{
		// Unity's overloaded comparison also treats a destroyed object as null, so a destroyed
		// template would be rebuilt here.
		if (marketPopup != null)
			return marketPopup;
		// The cache is set before the popup is filled, so every caller gets this same object
		// whichever one comes first.
		GameObject t = marketPopup = Kit.Template("MarketPopup");
		MarketPopup m = Kit.Add<MarketPopup>(t);
		m.sprTxtBalls = Kit.Text("MarketBalls", t.transform);
		m.buttonUnlockLevelsGO = Kit.Button("MarketUnlockLevels", t.transform, m, "UnlockLevelsHasBeenHit").gameObject;
		m.buttonRestoreTransactionGO = Kit.Button("MarketRestore", t.transform, m, "RestoreTransactionHasBeenHit").gameObject;
		// Button i is named MarketBalls{i} and calls Balls{i}HasBeenHit; for example, i = 3 gives
		// MarketBalls3 calling Balls3HasBeenHit.
		for (int i = 1; i <= 6; i++)
			Kit.Button("MarketBalls" + i, t.transform, m, "Balls" + i + "HasBeenHit");
		Kit.Button("MarketBack", t.transform, m, "BackButtonHasBeenHit");
		// The sliding gain is its own template under Templates, not a child of the popup.
		GameObject gain = Kit.Template("SlidingGain");
		Kit.Add<SpriteText>(gain);
		Kit.Add<SlideAndFadeOut>(gain);
		m.slidingGainGOPrefab = gain;
		return t;
	}

	/// <summary>
	/// Adds one LEVEL per entry of levelNames, in that order. For "MOON" this gives filePath
	/// "Levels/MOON", the same path RegisterLevels uses for the prefab, and the label key
	/// "LEVEL_NAME_MOON". Every level shares the one Stars template but gets its own 1x1 vignette
	/// texture.
	/// </summary>
	static void BuildLevelManager()
	{
		Kit.Make<LevelManager>("LevelManager", l => {
			l.levels = new List<LevelManager.LEVEL>();
			foreach (string name in levelNames)
				l.levels.Add(new LevelManager.LEVEL { name = name, filePath = "Levels/" + name, starsPrefab = Stars(),
					vignette = Kit.Picture(), labelLANGLevelName = "LEVEL_NAME_" + name });
			l.levelInitialScreenPrefab = LevelIntroTemplate();
		});
	}

	static GameObject stars;

	/// <summary>
	/// Creates the Stars template on the first call; later calls return that same object.
	/// </summary>
	static GameObject Stars()
	{
		if (stars == null)
		{
			stars = Kit.Template("Stars");
		}
		return stars;
	}

	/// <summary>
	/// Makes three dormant templates and hands them to a CatalogManager. It then gives
	/// GarlezoManager a menu-button template that calls OpenCatalogPopup on that manager. The last
	/// step reads the static GarlezoManager.manager and would throw a NullReferenceException if it
	/// were still null, which is why BuildBootScene calls BuildGarlezo first.
	/// </summary>
	static void BuildCatalog()
	{
		GameObject retrieve = Kit.Template("RetrieveCatalog");
		Kit.Add<RetrieveCatalog>(retrieve);
		GameObject fetch = Kit.Template("FetchPicture");
		Kit.Add<FetchPicture>(fetch);
		GameObject popup = Kit.Template("CatalogPopup");
		Kit.Add<CatalogPopup>(popup, c => {
			// A blank skin and default styles, so the popup draws with stock GUIStyle values.
			c.guiSkin = new GUISkin(); c.LowPassKernelWidthInSeconds = 1; c.logoGarlezo = Kit.Picture(); c.spaceBetweenGames = 10;
			c.guiStyleGame = new GUIStyle(); c.guiStyleButton = new GUIStyle(); c.guiStyleArea = new GUIStyle();
			c.guiStyleText = new GUIStyle(); c.guiStyleEmpty = new GUIStyle(); c.guiStyleScrollView = new GUIStyle();
			c.guiStyleScrollbar = new GUIStyle(); c.guiStyleScrollbarBckg = new GUIStyle();
		});
		CatalogManager catalog = Kit.Make<CatalogManager>("CatalogManager", c => {
			c.goRetrieveCatalog = retrieve; c.goFetchPicture = fetch; c.catalogPopup = popup;
			c.urlCatalog = server + "/catalog";
			// The catalog request uses the bare header, with no placeholders after {6}.
			c.formatStringParametersCatalog = header;
		});
		// Shown in the menu once the online service is on: it opens the catalog, whose logo opens the service's popup.
		GameObject button = Kit.Template("GarlezoMenuButton");
		Kit.Add<UIButton>(button, b => { b.scriptWithMethodToInvoke = catalog; b.methodToInvoke = "OpenCatalogPopup"; });
		GarlezoManager.manager.garlezoMenuButtonPrefab = button;
	}

	/// <summary>
	/// Like BuildCatalog, the request template is made first so the setter can hand it to
	/// SocialNetManager.
	/// </summary>
	static void BuildSocial()
	{
		GameObject request = Kit.Template("ActivateSocialNetRequest");
		Kit.Add<ActivateSocialNetRequest>(request);
		Kit.Make<SocialNetManager>("SocialNetManager", s => {
			s.urlSocialNetAccessRequest = server + "/social/access";
			s.formatStringParametersAccessRequest = header;
			s.activateSocialNetRequest = request;
			s.hmacMd5Key = "social-key";
			// A second, separate TemporaryMessage template; see the note in BuildGarlezo.
			s.temporaryMessage = TemporaryMessageTemplate();
			s.facebookMenuButtonPrefab = Kit.Add<UIButton>(Kit.Template("FacebookMenuButton")).gameObject;
			s.facebookPopupPrefab = FacebookPopupTemplate();
		});
	}

	// The share popup: it waits for a sign-in that never comes here (no sign-in service).
	static GameObject FacebookPopupTemplate()
	{
		GameObject t = Kit.Template("FacebookPopup");
		FacebookPopup p = Kit.Add<FacebookPopup>(t);
		p.sprTxtScoreMsg = Kit.Text("FacebookScoreMessage", t.transform);
		p.textField = Kit.Make<UITextField>("FacebookText", null, t.transform);
		p.messagePrefab = Kit.Add<SpriteText>(Kit.Template("FacebookMessage")).gameObject;
		// The send button is kept as a GameObject, while the cancel button below is wired but not
		// stored.
		p.sendButtonGO = Kit.Button("FacebookSend", t.transform, p, "SendButtonHasBeenHit").gameObject;
		Kit.Button("FacebookCancel", t.transform, p, "CancelButtonHasBeenHit");
		return t;
	}

	/// <summary>
	/// Puts AdManager and both provider components on one object. Kit.Add reactivates the object
	/// right after AdManager is added, so its Awake runs before the two provider components exist
	/// on that object.
	/// </summary>
	static void BuildAds()
	{
		GameObject ads = Kit.GO("AdManager");
		Kit.Add<AdManager>(ads, a => {
			a.debug = true;
			// The cascade lists two provider types, matching the two provider components added
			// below.
			a.adProviderCascade = new List<AdManager.AdProviderType> { AdManager.AdProviderType.ADMOB, AdManager.AdProviderType.INMOBI };
			a.urlAdClickTrackRequest = server + "/ad/click"; a.urlInGameAdRequest = server + "/ad/ingame"; a.applicationNameOnServer = "basket";
		});
		Kit.Add<AdProviderAdmob>(ads);
		Kit.Add<AdProviderInmobi>(ads);
		Kit.Make<OnGuiTrigger>("OnGuiTrigger");
		Kit.Make<AdClickTracker_DALTELIX>("AdClickTracker");
		Kit.Make<AdLoadingIndicator>("AdLoadingIndicator", l => l.texturesLoadingIcon = new Texture2D[] { Kit.Picture() });
		Kit.Make<AdMenu>("AdMenu", a => {
			// A full-width banner one tenth high at the bottom; AdGameOver in the game scene uses
			// the same size at the top.
			a.adPlacementName = "menu"; a.adSize = new Vector2(1, 0.1f);
			a.bannerAdPositionLayout = AdManager.BannerAdPositionLayout.Bottom_Centered;
			a.preferredBannerType = AdManager.BannerAdType.Universal_Banner_320x50;
		});
	}

	// The ad system, then the launch interstitial: once it is done or has failed, the next scene loads.
	static void BuildAdsScene()
	{
		BuildAds();
		BuildAdSource();
		Kit.Make<AdIntersticielLaunch>("AdIntersticielLaunch", a => a.adPlacementName = "launch");
	}

	/// <summary>
	/// A boot scene holding only the loader, which is live as soon as it is made.
	/// </summary>
	static void BuildBootScene2()
	{
		Kit.Make<LoadNextLevelAfterStart>("LoadNextLevelAfterStart");
	}
}
