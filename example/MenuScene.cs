// The "Menu" scene (build index 3): panels, lists and buttons of the main menu, wired as the editor would.
using UnityEngine;

public static partial class GameWorld
{
	/// <summary>
	/// Builds a template object with a UIListItem. This file uses the result as the item prefab for
	/// the players, scores, more-games, missions and levels scroll lists.
	/// </summary>
	static GameObject ListItem(string name)
	{
		GameObject t = Kit.Template(name);
		Kit.Add<UIListItem>(t);
		return t;
	}

	/// <summary>
	/// Program.cs registers this as the build for scene index 3. The Menu component is added before
	/// any panel exists, and its panel, list and button fields are filled in afterwards as each
	/// part is built. The environment panel is built last.
	/// </summary>
	static void BuildMenuScene()
	{
		GUICamera();
		Camera main = Kit.Make<Camera>("MainCamera");
		main.tag = "MainCamera";

		GameObject menuGO = Kit.GO("Menu");
		menuGO.AddComponent<AudioSource>().clip = Kit.Clip("MENU_MUSIC", 60f);
		Menu menu = Kit.Add<Menu>(menuGO);
		// Created after Menu.Awake, which tells a fresh install from an old save by whether REACHEDLEVEL exists:
		// these two read it (achievements at start, the parameters' level unlock). Later copies remove themselves.
		Kit.Make<AchievementManager>("AchievementManager", a => {
			// Each accumulated entry has the form "name:limit". For example, "kills:100" gives the
			// name "kills" and an accumulate limit of 100. An entry with no ':' makes the [1]
			// index throw.
			foreach (string n in accumulated)
				a.listAchievements.Add(new AchievementManager.Achievement { name = n.Split(':')[0],
					type = AchievementManager.ACHIEVEMENT_TYPE.accumulate, accumulateLimit = float.Parse(n.Split(':')[1]) });
			// Boolean entries are used whole as the achievement name. They follow all the
			// accumulated ones in listAchievements.
			foreach (string n in booleans)
				a.listAchievements.Add(new AchievementManager.Achievement { name = n, type = AchievementManager.ACHIEVEMENT_TYPE.boolean });
			a.popupGOPrefab = AchievementPopup();
			// The display list is the numbers 1 to Count, one per line, in list order. With three
			// achievements, the text is "1\n2\n3".
			string[] order = new string[a.listAchievements.Count];
			for (int i = 0; i < order.Length; i++)
				order[i] = (i + 1).ToString();
			a.xmlAchievementDisplayList = new TextAsset(string.Join("\n", order));
		});
		BuildGameParameters();
		GameObject shooters = Kit.GO("ShootersMenu");
		// Adds one empty child per CharacterManager.TYPE name except "none", named "Shooter" plus
		// the type name. All the children are in place before the ShootersMenu component is added.
		foreach (string type in System.Enum.GetNames(typeof(CharacterManager.TYPE)))
			if (type != "none")
				Kit.GO("Shooter" + type, shooters.transform);
		Kit.Add<ShootersMenu>(shooters);

		// The panel names are also used as strings by UIBtnChangePanel.changeTo ("MainPanel",
		// "MoreGamesPanel"). Renaming a panel here breaks those switches.
		UIPanelManager panels = Kit.Make<UIPanelManager>("PanelManager");
		Transform main_ = Panel(panels, "MainPanel");
		Transform players = Panel(panels, "PlayersPanel");
		Transform environment = Panel(panels, "EnvironmentPanel");
		Transform scores = Panel(panels, "ScoresPanel");
		Transform missions = Panel(panels, "MissionsPanel");
		Transform moreGames = Panel(panels, "MoreGamesPanel");

		menu.panelManager = panels;
		// The Sound button's text child is what menu.soundText holds.
		menu.soundText = Kit.Text("SoundText", Kit.Button("Sound", main_, menu, "AudioButtonHasBeenHit").transform);
		Kit.Button("Play", main_, menu, "PlayHasBeenHit");
		Kit.Button("Scores", main_, menu, "ScoresButtonHasBeenHit");
		Kit.Button("Missions", main_, menu, "MissionsButtonHasBeenHit");
		Kit.Button("MoreGames", main_, menu, "MoreGamesButtonHasBeenHit");
		// This button switches to MoreGamesPanel and invokes InitMoreGamesList on the menu.
		Kit.Make<UIBtnChangePanel>("MoreGamesList", b => { b.changeTo = "MoreGamesPanel"; b.scriptWithMethodToInvoke = menu; b.methodToInvoke = "InitMoreGamesList"; }, main_);
		// The target is whatever CatalogManager.manager holds when the scene is built, not when
		// the button is pressed.
		Kit.Button("Catalog", main_, CatalogManager.manager, "OpenCatalogPopup");
		Kit.Button("Options", main_, menu, "OptionsButtonHasBeenHit");
		Kit.Button("NextShooter", main_, menu, "NextShooterHasBeenHit");
		menu.missionsNewLabelGO = Kit.Text("MissionsNew", main_, "NEW").gameObject;
		GameObject glow = Kit.GO("MissionsGlow", main_);
		Kit.Renderer(glow);
		// The glow's alpha pulses between 0.3 and 1 at speed 4.
		menu.spriteColorSinMissionButton = Kit.Add<SpriteColorSin>(glow, g => { g.speed = 4; g.minAlpha = 0.3f; g.maxAlpha = 1; });
		// The array order is Easy, Medium, Hard, at indexes 0, 1 and 2.
		menu.difficultyRadioButton = new UIRadioBtn[] {
			Radio("Easy", main_, menu, "EasyButtonHasBeenHit"),
			Radio("Medium", main_, menu, "MediumButtonHasBeenHit"),
			Radio("Hard", main_, menu, "HardButtonHasBeenHit") };
		Kit.Make<SetVersionText>("Version", v => v.sprText = Kit.Text("VersionText", v.transform), main_);

		menu.listPlayers = Kit.Make<UIScrollList>("PlayersList", null, players);
		menu.playersListItemPrefab = ListItem("PlayerItem");
		Kit.Button("NewPlayer", players, menu, "CreateNewPlayer");
		// GarlezoManager.manager is read at build time, just as the catalog manager is.
		Kit.Button("PlayOnline", players, GarlezoManager.manager, "OpenPlayPopup");
		Back("PlayersBack", players, menu, "MenuHasBeenClickedFromPlayers");

		menu.listScores = Kit.Make<UIScrollList>("ScoresList", null, scores);
		menu.scoresListItemPrefab = ListItem("ScoreItem");
		Back("ScoresBack", scores, menu, "MenuHasBeenClickedFromScores");
		// With a null target and method, this back button only brings MainPanel in.
		Back("MoreGamesBack", moreGames, null, null);

		menu.listMoreGames = Kit.Make<UIScrollList>("MoreGamesList", null, moreGames);
		GameObject gameItem = ListItem("MoreGamesItem");
		// GamePicture draws through the renderer added to the list item itself.
		Kit.Add<GamePicture>(gameItem, g => g.pixRenderer = Kit.Renderer(gameItem));
		menu.moreGamesListItemPrefab = gameItem;

		MenuMissions menuMissions = Kit.Make<MenuMissions>("Missions", m => m.sprTxtAccomplished = Kit.Text("MissionsAccomplished", m.transform), missions);
		Kit.Button("MissionsBack", missions, menuMissions, "BackButtonHasBeenHit");
		// The missions scroll list is made inside this initializer but is parented to the missions
		// panel, not to the StatsMissions object.
		menu.statsMissionsPanel = Kit.Make<StatsMissionsPanel>("StatsMissions", s => {
			s.listMissions = Kit.Make<UIScrollList>("MissionsList", null, missions);
			s.missionsListItemPrefab = ListItem("MissionItem");
		}, missions);

		menu.setupEnvironmentPanel = BuildEnvironmentPanel(environment);
	}

	// An orthographic camera named "CameraGUI": the purchase and achievement popups are placed in front of it.
	static void GUICamera()
	{
		Camera gui = Kit.Make<Camera>("CameraGUI");
		gui.orthographic = true;
		// With an orthographic size of 1, half the view height spans one world unit.
		gui.orthographicSize = 1;
		gui.enabled = false;
	}

	static Transform Panel(UIPanelManager manager, string name)
	{
		// Each panel is a child of the manager's transform.
		return Kit.Make<UIPanel>(name, null, manager.transform).transform;
	}

	// A back button: brings the main panel in, then calls its method.
	static UIBtnChangePanel Back(string name, Transform panel, MonoBehaviour target, string method)
	{
		return Kit.Make<UIBtnChangePanel>(name, b => { b.changeTo = "MainPanel"; b.scriptWithMethodToInvoke = target; b.methodToInvoke = method; }, panel);
	}

	static UIRadioBtn Radio(string name, Transform parent, MonoBehaviour target, string method)
	{
		return Kit.Make<UIRadioBtn>(name, b => { b.scriptWithMethodToInvoke = target; b.methodToInvoke = method; }, parent);
	}

	static GameObject AchievementPopup()
	{
		GameObject t = Kit.Template("AchievementPopup");
		Kit.Add<PopupAchievement>(t, p => {
			// The popup takes 0.3 s to move in, stays for 2 s and takes 0.3 s to move out. Its
			// start position is offset one unit up.
			p.durationInOut = 0.3f; p.durationStay = 2f; p.offsetStartPos = new Vector3(0, 1, 0);
			// If read as viewport coordinates, this is horizontally centered and 80% of the way up
			// the screen.
			p.targetViewportPos = new Vector3(0.5f, 0.8f, 1f);
			p.sprTxtText1 = Kit.Text("AchievementTitle", t.transform);
			p.sprTxtText2 = Kit.Text("AchievementText", t.transform);
		});
		return t;
	}

	static SetupEnvironmentPanel BuildEnvironmentPanel(Transform panel)
	{
		// The level item template carries three children: PictureQuad with a renderer, lock, and
		// Unlockbutton.
		GameObject item = ListItem("LevelItem");
		Kit.Renderer(Kit.GO("PictureQuad", item.transform));
		Kit.GO("lock", item.transform);
		Kit.Make<UIButton>("Unlockbutton", null, item.transform);

		return Kit.Make<SetupEnvironmentPanel>("Environment", s => {
			s.listVignettes = Kit.Make<UIScrollList>("LevelsList", null, panel);
			s.environmentListItemPrefab = item;
			// There is one vignette per level name, in levelNames order. For example, "Forest"
			// gives the label key "LEVEL_NAME_Forest".
			foreach (string name in levelNames)
				s.vignettes.Add(new SetupEnvironmentPanel.VIGNETTE { labelLANGName = "LEVEL_NAME_" + name, picture = Kit.Picture() });
			s.windCheckBox = Kit.Make<UIStateToggleBtn>("Wind", b => { b.scriptWithMethodToInvoke = s; b.methodToInvoke = "WindCheckButtonHasBeenHit"; }, panel);
			// The wind force slider is a child of the wind checkbox, not of the panel.
			s.windForceSlider = Kit.Make<UISlider>("WindForce", b => { b.scriptWithMethodToInvoke = s; b.methodToInvoke = "WindForceHasBeenChanged"; }, s.windCheckBox.transform);
			s.backButton = Back("EnvironmentBack", panel, s, "MenuButtonHasBeenHit").gameObject;
			// BeGoodOrInApp is a plain object with no button component.
			s.beGoodOrInAppButton = Kit.GO("BeGoodOrInApp", panel);
			s.unlockAllButton = Kit.Button("UnlockAll", panel, s, "UnlockButtonHasBeenHit").gameObject;
			s.restoreTransactionsButton = Kit.Button("RestoreTransactions", panel, s, "RestoreTransactionsButtonHasBeenHit").gameObject;
		}, panel);
	}
}
