// The start's scenes: each builder makes in code the objects a scene file would hold and sets the fields an
// inspector would set. A prefab is an object kept under the inactive "Prefabs" holder. UI buttons are
// UIButtonMessages that send what the game's NGUI buttons send.
using System;
using System.Collections.Generic;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using Trigger = UIButtonMessage.Trigger;

/// <summary>
/// Builds each scene in code. Register must run before a scene is loaded, since it also looks up
/// the layer numbers every builder uses; until then those fields are 0.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Register is idempotent: scenes and layer collision rules are set up only on the first call.
	/// </summary>
	static bool registered;
	/// <summary>
	/// Layer numbers, used both as layers and shifted into masks, e.g. 1 &lt;&lt; character.
	/// </summary>
	static int character, pickup, obstacle, meteor;

	public static void Register()
	{
		if (registered) return;
		registered = true;
		Host.AddScene("Loader", Loader);
		Host.AddScene("Main", MainScene);
		// The three ad test names all build the same one-object scene.
		Host.AddScene("SampleScene", AdTest);
		Host.AddScene("SampleSceneNext1", AdTest);
		Host.AddScene("SampleSceneNext2", AdTest);
		Host.AddScene("FirstPerson", FirstPerson);
		character = LayerMask.NameToLayer("Character");
		pickup = LayerMask.NameToLayer("Pickup");
		obstacle = LayerMask.NameToLayer("Obstacle");
		meteor = LayerMask.NameToLayer("Meteor");
		// Collisions are switched off between IgnoreLayer and both the Obstacle and Meteor layers.
		int ignore = LayerMask.NameToLayer("IgnoreLayer");
		Physics.IgnoreLayerCollision(ignore, obstacle);
		Physics.IgnoreLayerCollision(ignore, meteor);
	}

	static void Loader()
	{
		GameObject loader = Make("Loader");
		loader.AddComponent<LoadMainScene>();
		loader.AddComponent<TapstreamInit>();
	}

	static void AdTest()
	{
		GameObject test = Make("ChartboostAdTest");
		test.AddComponent<ChartboostAdTest>();
		test.AddComponent<ChartboostAdListener>();
	}

	static void FirstPerson()
	{
		// The player stands at y 1 and the camera child 1.8 above it; the horizontal mouse axis
		// turns the whole player, the vertical one only tilts the camera.
		GameObject player = Make("Player", null, 0, 1, 0);
		player.AddComponent<FPSInputController>();
		player.AddComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseX;
		GameObject eyes = Make("Camera", player.transform, 0, 1.8f, 0);
		eyes.tag = "MainCamera";
		eyes.AddComponent<Camera>();
		eyes.AddComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseY;
	}

	/// <summary>
	/// Builds the running scene. Objects under the inactive Prefabs holder serve as prefabs, the
	/// rest are live. Fields are set by hand first and Fill then supplies placeholders for whatever
	/// stays empty; the GameManager prefab is built last because its buttons target the runner and
	/// the game center object, and it goes to InitializeScene.
	/// </summary>
	static void MainScene()
	{
		InitializeScene initialize = Make("InitializeScene").AddComponent<InitializeScene>();
		Transform prefabs = Make("Prefabs").transform;
		// Deactivated before anything is put under it, so every prefab made later is inactive in
		// the hierarchy from the start.
		prefabs.gameObject.SetActive(false);

		// The runner, its camera and the in-game interface it drives.
		GameObject runner = Make("Runner", null, 0, 0.5f, 0);
		runner.layer = character;
		// The CharacterController and CharacterMotor read below are not added here; they have to
		// arrive with this component, or those lines fail on null.
		PlatformInputController controller = runner.AddComponent<PlatformInputController>();
		CharacterController body = runner.GetComponent<CharacterController>();
		// A capsule 14 tall with its centre raised 7.3, so its bottom is 7.3 − 7 = 0.3 above the
		// runner's origin, which starts at y 0.5.
		body.radius = 2;
		body.height = 14;
		body.center = new Vector3(0.4f, 7.3f, 0);
		GameObject model = Make("Model", runner.transform);
		model.AddComponent<Animator>();
		model.AddComponent<SkinnedMeshRenderer>();
		// The motor's animation changes are sent to the Model's CharacterAnimation.
		runner.GetComponent<CharacterMotor>().characterAnimation = model.AddComponent<CharacterAnimation>();

		GameObject cam = Make("Main Camera", null, 30, 10, -60);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		SmoothCamera2D follow = cam.AddComponent<SmoothCamera2D>();
		follow.target = runner.transform;
		follow.Offset = new Vector3(30, 10, 0);
		// The camera starts at z -60 and moves to -30 over 2 seconds with no delay; x 30 and y 10
		// match the follow offset.
		Tween(cam.AddComponent<TweenPosition>(), new Vector3(30, 10, -60), new Vector3(30, 10, -30), 0, 2);
		cam.AddComponent<Animation>();
		for (int i = 1; i <= 2; i++)
		{
			// Layer i sits 100·i ahead of the camera, turned half round about y, and scrolls at
			// 3·i: z 100 at speed 3, then z 200 at speed 6.
			Parallax layer = Make("Parallax" + i, cam.transform, 0, 0, 100 * i).AddComponent<Parallax>();
			layer.transform.eulerAngles = new Vector3(0, 180, 0);
			layer.speed = 3 * i;
			layer.x = 100;
			layer.tileSize = 100;
		}

		Transform hud = Make("HUD").transform;
		controller.CountDown = Make("CountDown", hud);
		// Children 3, 2, 1 are made in that order, each growing from zero to full size in half a
		// second.
		for (int i = 3; i >= 1; i--) Tween(Make(i.ToString(), controller.CountDown.transform).AddComponent<TweenScale>(), Vector3.zero, Vector3.one, 0, 0.5f);
		controller.CountDown.SetActive(false);
		controller.TutorialHand = Sprite("TutorialHand", hud, "Running-tutorial-HandA").gameObject;
		controller.TutorialHand.SetActive(false);
		Transform bars = Make("PowerUps", hud).AddComponent<UIGrid>().transform;
		controller.FeatherUI = Sprite("FeatherUI", bars, "Running-Feather");
		controller.MagnetUI = Sprite("MagnetUI", bars, "Running-Magnet");
		controller.CamelUI = Sprite("CamelUI", bars, "Running-Camel");
		controller.DoubleUI = Sprite("DoubleUI", bars, "Running-Double");
		foreach (Transform bar in bars) bar.gameObject.SetActive(false);
		controller.CarpetUI = Make("CarpetUI", hud);
		// The carpet indicator shrinks from 1.3 to normal size in 0.3 seconds.
		Tween(controller.CarpetUI.AddComponent<TweenScale>(), new Vector3(1.3f, 1.3f, 1), Vector3.one, 0, 0.3f);
		controller.ShopButton = Make("ShopButton", hud).AddComponent<TweenScale>();
		controller.Dust = Make("Dust", runner.transform);
		controller.Dust.AddComponent<ParticleSystem>();
		// Only the Pickup layer is in the mask; with Pickup at layer 9, for example, the mask is
		// 512.
		controller.CollisionLayerMask = 1 << pickup;

		// The terrain, its pool and the segment prefabs.
		TerrainGeneration3D terrain = Make("Terrain").AddComponent<TerrainGeneration3D>();
		controller.TerrainGenerator = terrain;
		// Fill runs after the fields above are set, so only fields still empty get placeholder
		// children; the four hidden next come from here, as nothing above sets them.
		Fill(controller);
		foreach (GameObject part in new[] { controller.Carpet, controller.Camel, controller.Magnet, controller.DoubleCoinsParticles }) part.SetActive(false);

		terrain.vertCount = 3;
		terrain.CheckpointEvery = 5;
		terrain.BGElements = new GameObject[0];
		Box("LavaBall", prefabs, 0, 0, 0, 3, 3, 3, true, obstacle, null).AddComponent<Rigidbody>();
		terrain.Segments = new GameObject[8];
		// Difficulty by id: 1–2 give 0, 3–5 give 1, 6–8 give 2; e.g. id 4 gives 1.
		for (int id = 1; id <= 8; id++) terrain.Segments[id - 1] = Segment("Segment" + id, id, id <= 2 ? 0 : id <= 5 ? 1 : 2, prefabs);
		// Tier arguments are (segments, min, max): the easy list is one tier of 0 segments with
		// difficulty 0 to 0.
		terrain.EasyElements = new List<DifficultyElement> { Tier(0, 0, 0) };
		// Listed in order: 6 segments at difficulty 1, then 1000 at difficulty 2.
		terrain.DifficultyElements = new List<DifficultyElement> { Tier(6, 1, 1), Tier(1000, 2, 2) };
		// The tutorial segment is built twice: this copy under Prefabs goes to the pool, and the
		// next one lives under the terrain as its only generated platform.
		GameObject tutorialPrefab = Segment("SegmentTutorial1", 100, 0, prefabs);
		terrain.GeneratedPlatforms = new List<Platform> { Segment("SegmentTutorial1", 100, 0, terrain.transform).GetComponent<Platform>() };
		terrain.CheckpointTotem = Make("CheckpointTotem", prefabs);
		terrain.CheckpointTotem.AddComponent<Animation>();
		terrain.CheckpointParticle = Make("CheckpointParticle", terrain.transform);
		terrain.CheckpointParticle.AddComponent<ParticleSystem>();
		terrain.CheckpointAudio = new AudioClip("CheckpointAudio");
		SpawnPool pool = Make("Pool").AddComponent<SpawnPool>();
		pool.poolName = "Segments";
		// The pool's prefabs are Segment1, the tutorial copy, the checkpoint totem and LavaBall,
		// found by name under Prefabs.
		pool.prefabs = new List<Transform> { terrain.Segments[0].transform, tutorialPrefab.transform, terrain.CheckpointTotem.transform, prefabs.FindChild("LavaBall") };

		// The rest of the scene.
		Make("AdListener").AddComponent<ChartboostAdListener>();
		Make("FPS").AddComponent<DrawFPS>().textStyle = new GUIStyle();
		TextureResolutionSwap swap = Make("TextureSwap").AddComponent<TextureResolutionSwap>();
		foreach (string art in new[] { "Ground", "Rocks" })
		{
			// Each art name adds an HD texture on its material and a separate low-res texture, so
			// the three lists stay index-aligned: 0 is Ground, 1 is Rocks.
			Material m = new Material(art);
			m.mainTexture = new Texture(art + "-HD");
			swap.AllMaterials.Add(m);
			swap.AllTextures.Add(m.mainTexture);
			swap.AllLowResMaterials.Add(new Texture(art + "-Low"));
		}
		// Sends SetLowRes to the swap object on click.
		Button("SetLowRes", hud, swap.gameObject);
		GameObject sparkles = Make("Sparkles");
		sparkles.AddComponent<ParticleSortLayerScript>();
		// The SpriteRenderer is not added here; it has to come with ParticleSortLayerScript, or
		// these lines fail on null.
		sparkles.GetComponent<SpriteRenderer>().sortingLayerID = 2;
		sparkles.GetComponent<SpriteRenderer>().sortingOrder = 7;

		GameObject gameCenter = Make("GameCenter", prefabs);
		gameCenter.AddComponent<GameCenterLeaderboard>();
		initialize.GameMangerPrefab = GameManagerPrefab(prefabs, runner, model, gameCenter);
	}

	/// <summary>
	/// Builds the GameManager under Prefabs with every screen it drives as a child. Buttons send
	/// their message either to the runner or to this root.
	/// </summary>
	static GameObject GameManagerPrefab(Transform prefabs, GameObject runner, GameObject model, GameObject gameCenter)
	{
		GameObject root = Make("GameManager", prefabs);
		Transform t = root.transform;
		GameManager gm = root.AddComponent<GameManager>();
		// UserData is a fresh instance; the other data sets are loaded by resource name.
		gm.UserData = ScriptableObject.CreateInstance<UserData>();
		gm.languageData = Resources.Load<LanguageData>("LanguageData");
		gm.tutorialData = Resources.Load<TutorialData>("TutorialData");
		gm.skinData = Resources.Load<SkinData>("SkinData");
		gm.coinsData = Resources.Load<CoinsPackageList>("CoinsPackageList");
		gm.DailyBonusHours = 24;
		gm.gameCenter = gameCenter;
		gm.MhawishMesh = model;
		gm.ArabicFont = Make("ArabicFont", t);
		gm.ArabicFont.AddComponent<UIFont>();
		gm.EnglishFont = Make("EnglishFont", t);
		gm.EnglishFont.AddComponent<UIFont>();

		// The menu, with the how-to panels.
		gm.MenuUI = Make("MenuUI", t);
		Transform menu = gm.MenuUI.transform;
		// StartGame goes to the runner; the button's label carries text id 3.
		Label("PlayLabel", Button("StartGame", menu, runner).transform).gameObject.AddComponent<LanguageLabel>().TextID = 3;
		gm.SoundsImage = Sprite("SoundsImage", Button("SoundOnOff", menu, root).transform, "").gameObject;
		gm.LanguageImage = Sprite("LanguageImage", Button("ChangeLanguage", menu, root).transform, "").gameObject;
		gm.LanguageImage.AddComponent<LanguageSprite>().TextID = 20;
		// Each button sends its own name to the root, except Leaderboard, which sends GameCenter.
		foreach (string message in new[] { "ViewComic", "SkinsMenu", "ShopView", "Leaderboard" })
			Button(message, menu, root, message == "Leaderboard" ? "GameCenter" : null);
		// Finds the ShopView button made by the loop above, so the label sits on that button.
		Label("ShopLabel", menu.FindChild("ShopView")).gameObject.AddComponent<LanguageLabel>().TextID = 4;
		Label("BestLabel", menu).gameObject.AddComponent<LanguageLabel>().TextID = 5;
		gm.bestDistance = Label("BestDistance", menu);
		GameObject howTo = Make("HowTo", menu);
		HowTo pages = howTo.AddComponent<HowTo>();
		pages.panels = Make("Panels", howTo.transform).transform;
		// Pages 1 to 3 go under Panels; only page 1 starts active.
		for (int i = 1; i <= 3; i++) Label(i.ToString(), pages.panels, "How to play, page " + i).gameObject.SetActive(i == 1);
		Button("Left", howTo.transform, howTo);
		Button("Right", howTo.transform, howTo);

		gm.Comic = Make("Comic", t);
		// Page i fades in after i − 1 seconds, over 1 second: page 1 at once, page 2 from 1
		// second. A widget on the page, if there is one, starts at alpha 0.
		for (int i = 1; i <= 2; i++) Tween(Make("Page" + i, gm.Comic.transform).AddComponent<UITexture>().gameObject.AddComponent<TweenAlpha>(), 0, 1, i - 1, 1);
		gm.Comic.transform.FindChild("Page1").gameObject.AddComponent<LanguageTexture>().TextID = 30;
		Button("HideComic", gm.Comic.transform, root);
		gm.Comic.SetActive(false);

		// The in-game interface and the pause menu.
		gm.GameUI = Make("GameUI", t);
		// Jump sends JumpPress on press and JumpRelease on release, both to the runner.
		GameObject jump = Button("Jump", gm.GameUI.transform, runner, "JumpPress", Trigger.OnPress);
		Message(jump, runner, "JumpRelease", Trigger.OnRelease);
		Button("PauseGame", gm.GameUI.transform, runner);
		gm.CarpetSprite = Sprite("CarpetSprite", gm.GameUI.transform, "Running-Carpet-Fuel");
		gm.GameUI.SetActive(false);
		// The pause menu stays active and holds only Unpause, which goes to the runner.
		Button("Unpause", Make("PauseMenu", t).transform, runner);

		// The checkpoint and game-over windows.
		gm.CheckpointWindow = Window("CheckpointWindow", t);
		Transform checkpoint = gm.CheckpointWindow.transform;
		// The GameManager keeps this button's collider, not the object.
		gm.RestFromCheckPointButton = Button("RestartFromCheckpoint", checkpoint, runner).collider;
		Button("RestartFromBegining", checkpoint, runner);
		// ShopGO sends ShopView, the same message as the menu's shop button.
		Button("ShopGO", checkpoint, root, "ShopView");
		Transform souls = Make("RequiredSouls", checkpoint).transform;
		gm.requiredSoulsLabel = Label("RequiredSoulsLabel", souls, "1x");
		gm.CheckpointSoulsImage = Sprite("CheckpointSoulsImage", souls, "Running-Soul").transform;
		Label("CheckpointLabel", checkpoint).gameObject.AddComponent<LanguageLabel>().TextID = 7;
		gm.GameOverWindow = Window("GameOverWindow", t);
		Transform gameOver = gm.GameOverWindow.transform;
		Button("Restart", gameOver, runner);
		Button("PostToFacebook", gameOver, root);
		gm.NewHighScoreLabel = Label("NewHighScoreLabel", gameOver).gameObject;
		gm.NewHighScoreLabel.AddComponent<LanguageLabel>().TextID = 6;
		gm.NewScoreCrown = Sprite("NewScoreCrown", gameOver, "Running-Crown").gameObject;

		// The shop.
		gm.ShopUI = Make("ShopUI", t);
		// Shop and background grow from zero over 3 seconds after a 2 second delay, done at 5
		// seconds; the background also rises from y -600.
		Tween(gm.ShopUI.AddComponent<TweenScale>(), Vector3.zero, Vector3.one, 2, 3);
		gm.ShopBG = Make("ShopBG", t);
		Tween(gm.ShopBG.AddComponent<TweenScale>(), Vector3.zero, Vector3.one, 2, 3);
		Tween(gm.ShopBG.AddComponent<TweenPosition>(), new Vector3(0, -600, 0), Vector3.zero, 2, 3);
		// Both start at scale zero, matching the tweens' start, so they don't show before the
		// tweens play.
		gm.ShopUI.transform.localScale = gm.ShopBG.transform.localScale = Vector3.zero;
		gm.ShopButtons = Make("ShopButtons", gm.ShopUI.transform);
		// The buttons fade in from 3.5 to 4 seconds, while the shop is still growing.
		Tween(gm.ShopButtons.AddComponent<TweenAlpha>(), 0, 1, 3.5f, 0.5f);
		Transform shop = gm.ShopButtons.transform;
		UILabel[] prices = new UILabel[5];
		string[] packages = { "mhawish_coins1", "mhawish_coins2", "mhawish_coins3", "mhawish_coins4", "mhawish_noads" };
		// All five send BuyCoins; the first four show their coinsData amount, e.g. 1000 gives
		// "1000 Gold ", and the fifth shows "No ads ".
		for (int i = 0; i < 5; i++) prices[i] = Label("Price", Button(packages[i], shop, root, "BuyCoins").transform, i < 4 ? gm.coinsData[packages[i]].amount + " Gold " : "No ads ");
		gm.coins1Label = prices[0]; gm.coins2Label = prices[1]; gm.coins3Label = prices[2]; gm.coins4Label = prices[3]; gm.adsLabel = prices[4];
		Button("RestorePurchases", shop, root);
		Button("BackFromShop", shop, root);
		// BuySouls sends BuySoulsHold on press and BuySouls on release, both to the root.
		GameObject buySouls = Button("BuySouls", shop, root, "BuySouls", Trigger.OnRelease);
		Message(buySouls, root, "BuySoulsHold", Trigger.OnPress);
		gm.BuySoulsButton = buySouls.collider;
		gm.MoveParticles = Make("MoveParticles", t).AddComponent<ParticleSystem>();

		// The skins screen.
		Transform skins = Make("Skins", t).transform;
		gm.SkinChar = Make("SkinChar", skins);
		gm.SkinChar.AddComponent<SkinnedMeshRenderer>();
		gm.SkinCoinsUI = Make("SkinCoinsUI", skins);
		// The skin coins panel slides from x 10 to 0 in 0.3 seconds.
		Tween(gm.SkinCoinsUI.AddComponent<TweenPosition>(), new Vector3(10, 0, 0), Vector3.zero, 0, 0.3f);
		gm.coinsSkins = Label("CoinsSkins", gm.SkinCoinsUI.transform);
		foreach (string message in new[] { "NextSkinChar", "PrevSkinChar", "SelectSkin", "SkinsBack" }) Button(message, skins, root);
		gm.SkinsParticles1 = Make("SkinsParticles1", skins);
		gm.SkinsParticles2 = Make("SkinsParticles2", skins);

		GameObject tutorial = Make("TutorialPanel", t);
		// The tutorial panel slides from y 400 down to 200 in 0.3 seconds.
		Tween(tutorial.AddComponent<TweenPosition>(), new Vector3(0, 400, 0), new Vector3(0, 200, 0), 0, 0.3f);
		gm.tutorialLabel = Label("TutorialLabel", tutorial.transform).gameObject;
		gm.DailyBonusPanel = DailyBonusPanel(t);
		// Fill comes after every field above is set, so it only supplies those still empty.
		Fill(gm);
		foreach (GameObject hidden in new[] { gm.NewHighScoreLabel, gm.NewScoreCrown, gm.SkinsParticles1, gm.SkinsParticles2 }) hidden.SetActive(false);
		return root;
	}

	/// <summary>
	/// The panel fades from alpha 1 to 0 over a second and starts inactive. Each chest sends
	/// ChestChosen to the panel and has a scale tween from 1 to 1.5 over half a second.
	/// </summary>
	static GameObject DailyBonusPanel(Transform parent)
	{
		GameObject panel = Make("DailyBonus", parent);
		DailyBonus bonus = panel.AddComponent<DailyBonus>();
		Tween(panel.AddComponent<TweenAlpha>(), 1, 0, 0, 1);
		GameObject[] chests = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			chests[i] = Button("Chest" + (i + 1), panel.transform, panel, "ChestChosen");
			Tween(chests[i].AddComponent<TweenScale>(), Vector3.one, new Vector3(1.5f, 1.5f, 1), 0, 0.5f);
			Sprite("Background", chests[i].transform, "Running-DailyBonus-Camel1");
		}
		bonus.Button1 = chests[0]; bonus.Button2 = chests[1]; bonus.Button3 = chests[2]; bonus.Button4 = chests[3];
		GameObject[] gifts = new GameObject[4];
		string[] names = { "Gold50", "Gold200", "Gold1000", "Soul" };
		for (int i = 0; i < 4; i++)
		{
			gifts[i] = Sprite(names[i], panel.transform, "Running-DailyBonus-" + names[i]).gameObject;
			// Gift i gets BonusType value i, so Gold50, Gold200, Gold1000 and Soul take members 0
			// to 3 in order; each fades in over half a second.
			gifts[i].AddComponent<Bonus>().bonusType = (BonusType)i;
			Tween(gifts[i].AddComponent<TweenAlpha>(), 0, 1, 0, 0.5f);
		}
		bonus.Gold50 = gifts[0]; bonus.Gold200 = gifts[1]; bonus.Gold1000 = gifts[2]; bonus.Soul = gifts[3];
		bonus.Gold1Label = Label("Gold1Label", panel.transform, "+100").gameObject;
		bonus.Gold2Label = Label("Gold2Label", panel.transform, "+500").gameObject;
		// Both gold labels fade in from alpha 0 over half a second.
		foreach (GameObject label in new[] { bonus.Gold1Label, bonus.Gold2Label }) Tween(label.AddComponent<TweenAlpha>(), 0, 1, 0, 0.5f);
		panel.SetActive(false);
		return panel;
	}

	/// <summary>A segment of track 100 long: its floor, its end point and what its id puts on it.</summary>
	static GameObject Segment(string name, int id, int difficulty, Transform parent)
	{
		GameObject segment = Make(name, parent);
		Transform s = segment.transform;
		Platform platform = segment.AddComponent<Platform>();
		platform.PlatformID = id;
		platform.DifficultyLevel = difficulty;
		// The floor is centred at x 50 and 100 wide, so it covers x 0 to 100; with the collider
		// raised half its height from y -2, its top is at y 0.
		Box("Ground", s, 50, -2, 0, 100, 2, 20, false, 0, "Ground");
		// A 40-high trigger at x 100, the segment's far end.
		platform.EndPoint = Box("EndPoint", s, 100, 0, 0, 1, 40, 40, true, 0, null);
		// Ids 4 and 7 get no coin row. The row starts at 20 + (id mod 100)·3: id 1 at 23, id 8 at
		// 44, tutorial id 100 at 20.
		if (id != 4 && id != 7) Coins(s, 20 + id % 100 * 3);
		switch (id)
		{
			case 100:
				// Six tutorial triggers on the Pickup layer at x 10, 25, 40, 55, 70 and 85.
				for (int i = 1; i <= 6; i++) Box("TutorialPoint" + i, s, i * 15 - 5, 0, 0, 1, 20, 20, true, pickup, "TutorialPoint");
				break;
			case 1:
				Item<CoinsPickup>("CoinPickup", s, 70, -1).NumberOfCoins = new Vector2(5, 10);
				break;
			case 2:
				Item<CarpetFuelPickup>("CarpetFuel", s, 50, -1);
				Item<Pickup>("GoldenAura", s, 80, 10);
				break;
			case 3:
				// Segment 3's parent is the Prefabs holder, so the obstacle prefabs that Obstacles
				// makes go there too.
				Obstacles(s, parent);
				Item<Pickup>("DoubleCoins", s, 5, 10);
				break;
			case 4:
				// Only the Character layer is in the catapult's mask; it has force 50 along (1, 1,
				// 0), up and forward at 45 degrees.
				CatapultTrap catapult = Box("Catapult", s, 30, 0, 0, 4, 2, 10, true, 0, null).AddComponent<CatapultTrap>();
				catapult.layerMask = 1 << character;
				catapult.Force = 50;
				catapult.ShootDirection = new Vector3(1, 1, 0);
				catapult.gameObject.AddComponent<Animator>();
				Item<Pickup>("FeatherAura", s, 70, 10);
				break;
			case 5:
				// The wolf's collider sits at the origin of a WolfSpot placed at x 80.
				MovingTowardEnemies wolf = Box("Wolf", Make("WolfSpot", s, 80, 0, 0).transform, 0, 0, 0, 6, 6, 4, true, obstacle, null).AddComponent<MovingTowardEnemies>();
				Hazard(wolf, 20, new Vector3(-1, 0, 0), 60);
				Item<Pickup>("CamelPickup", s, 20, 10);
				break;
			case 6:
				// The meteor starts at x 90, 60 up, on the Meteor layer and kinematic; Fill
				// supplies its empty fields before its explosion particles are hidden.
				MeteorEnemy rock = Box("Meteor", Make("MeteorSpot", s, 90, 60, 0).transform, 0, 0, 0, 4, 4, 4, true, meteor, null).AddComponent<MeteorEnemy>();
				rock.gameObject.AddComponent<Rigidbody>().isKinematic = true;
				Hazard(rock, 60, new Vector3(-0.6f, -1, 0), 90);
				Fill(rock);
				rock.ExplosionParticles.SetActive(false);
				Box("Obstacle", s, 40, -0.5f, 0, 10, 1, 20, true, obstacle, null);
				break;
			case 7:
				LavaPitShooter lava = Make("LavaPit", s, 60, 0, 0).AddComponent<LavaPitShooter>();
				lava.gameObject.AddComponent<Animation>();
				lava.Railgun = Make("Railgun", lava.transform, 0, 2, 0).transform;
				// Found by name under parent, so LavaBall must already be there when segment 7 is
				// built; MainScene makes it before the segments.
				lava.LavaBallPrefab = parent.FindChild("LavaBall").gameObject;
				lava.force = new Vector3(-400, 1500, 0);
				lava.radius = 80;
				lava.CoolDownTime = 1;
				lava.layerMask = 1 << character;
				Make("SpinningHead", s, 20, 10, 0).AddComponent<HeadSpinners>();
				break;
			case 8:
				FireSpitter fire = Make("FireSpitter", s, 50, 0, 0).AddComponent<FireSpitter>();
				fire.FireParticles = Box("Fire", fire.transform, 0, 0, 0, 4, 10, 10, true, obstacle, null).AddComponent<ParticleSystem>();
				fire.OnTime = 2;
				fire.OffTime = 2;
				fire.soundRadius = 30;
				fire.CollisionLayerMask = 1 << character;
				GameObject stones = Make("Stones", s, 75, 0, 0);
				stones.AddComponent<StaticBatchingCombine>();
				// Three stones at x 3, 6 and 9 within Stones, which sits at x 75.
				for (int i = 1; i <= 3; i++) Make("Stone" + i, stones.transform, i * 3, 0, 0);
				break;
		}
		// Every behaviour in the segment gets its empty fields filled, except Platform and
		// PointType, whose empty fields stay null; e.g. points 1 to 4 keep no Prefab.
		foreach (MonoBehaviour c in segment.GetComponentsInChildren<MonoBehaviour>())
			if (!(c is Platform || c is PointType)) Fill(c);
		return segment;
	}

	/// <summary>An obstacle generator with a point of each kind; its obstacle prefabs are shared by the segments.</summary>
	static void Obstacles(Transform s, Transform prefabs)
	{
		ObstacleGenerator generator = Make("ObstacleGenerator", s).AddComponent<ObstacleGenerator>();
		// One Rock prefab serves both ground and jump obstacles.
		GameObject rock = Box("Rock", prefabs, 0, 0, 0, 4, 6, 10, true, obstacle, null);
		generator.GroundObstaclePrefabs = new[] { rock };
		generator.JumpObstaclePrefabs = new[] { rock };
		generator.DoubleJumpObstaclePrefabs = new[] { Box("TallRock", prefabs, 0, 0, 0, 4, 20, 10, true, obstacle, null) };
		// The fly obstacle is a 120-wide pit, longer than the 100-long segment.
		generator.FlyObstaclePrefabs = new[] { Box("LongPit", prefabs, 0, 0, 0, 120, 4, 20, true, obstacle, null) };
		generator.ObstaclePoints = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			PointType point = Make("Point" + i, s, 10 + i * 20, 0, 0).AddComponent<PointType>();
			// Types by index: points 0 and 1 get value 0, and points 2, 3, 4 get 1, 2, 3; e.g. i =
			// 3 gives 2. Points are 20 apart, from x 10 to 90.
			point.Type = (PointTypeEnum)Math.Max(0, i - 1);
			generator.ObstaclePoints[i] = point.gameObject;
		}
		// Only point 0 gets a fixed prefab, a bare Cactus object under Prefabs.
		generator.ObstaclePoints[0].GetComponent<PointType>().Prefab = Make("Cactus", prefabs);
	}

	static void Coins(Transform s, float x)
	{
		Transform coins = Make("Coins", s, x, 0, 0).AddComponent<CoinsGenerator>().transform;
		// Five coins 4 apart, from 0 to 16 past the generator and 3 up, each a trigger on the
		// Pickup layer tagged Coin.
		for (int i = 0; i < 5; i++)
		{
			Coin coin = Box("Coin", coins, i * 4, 3, 0, 2, 2, 2, true, pickup, "Coin").AddComponent<Coin>();
			coin.angleRange = new Vector2(30, 50);
			coin.offsetRange = new Vector2(0, 50);
		}
	}

	/// <summary>A pickup under its segment's CoinsGenerator, which brings it back each time the pool reuses the segment.</summary>
	static T Item<T>(string tag, Transform s, float x, int activeTime) where T : Pickup
	{
		// The first item of a segment makes the Pickups holder with its CoinsGenerator; later
		// items reuse it, so segment 2's fuel and aura share one.
		Transform pickups = s.FindChild("Pickups") ?? Make("Pickups", s).AddComponent<CoinsGenerator>().transform;
		// The tag is also the object's name; items stand 2 up.
		T item = Box(tag, pickups, x, 2, 0, 3, 3, 3, true, pickup, tag).AddComponent<T>();
		item.PickupActiveTime = activeTime;
		return item;
	}

	static void Hazard(MovingTowardEnemies enemy, int speed, Vector3 direction, float radius)
	{
		enemy.speed = speed;
		enemy.direction = direction;
		enemy.radius = radius;
		enemy.layerMask = 1 << character;
	}

	static DifficultyElement Tier(int levelSegments, int min, int max)
	{
		DifficultyElement tier = new DifficultyElement();
		tier.LevelSegments = levelSegments;
		tier.MinMaxDifficulty = new Vector2(min, max);
		return tier;
	}

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		// Parented first, then placed, so x, y, z are local to the parent; with no parent they are
		// world coordinates.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>An object with a box collider standing on its position.</summary>
	static GameObject Box(string name, Transform parent, float x, float y, float z, float width, float height, float depth, bool trigger, int layer, string tag)
	{
		GameObject go = Make(name, parent, x, y, z);
		Collider box = go.AddComponent<Collider>();
		// The centre is raised half the height, so the box stands on its position: a 6-high box
		// spans 0 to 6 above it.
		box.size = new Vector3(width, height, depth);
		box.center = new Vector3(0, height / 2, 0);
		box.isTrigger = trigger;
		go.layer = layer;
		// A null tag keeps the object's default tag.
		if (tag != null) go.tag = tag;
		return go;
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, Transform parent, string spriteName)
	{
		UISprite sprite = Make(name, parent).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	static TweenPosition Window(string name, Transform parent)
	{
		// Windows start 800 below centre and slide up to it in half a second.
		TweenPosition window = Make(name, parent, 0, -800, 0).AddComponent<TweenPosition>();
		return Tween(window, new Vector3(0, -800, 0), Vector3.zero, 0, 0.5f);
	}

	static T Tween<T>(T tween, Vector3 from, Vector3 to, float delay, float duration) where T : UITweener
	{
		// from and to are looked up by name on T, since the constraint only exposes UITweener's
		// members; a T without public Vector3 fields of those names makes this throw.
		typeof(T).GetField("from").SetValue(tween, from);
		typeof(T).GetField("to").SetValue(tween, to);
		tween.delay = delay;
		tween.duration = duration;
		return tween;
	}

	/// <summary>A widget of the tween's own object starts at from, as the scene shows it before the tween plays.</summary>
	static TweenAlpha Tween(TweenAlpha tween, float from, float to, float delay, float duration)
	{
		// E.g. the daily bonus panel (1 to 0) starts at alpha 1, and its gifts (0 to 1) start
		// invisible.
		UIWidget widget = tween.GetComponent<UIWidget>();
		if (widget != null) widget.alpha = from;
		tween.from = from;
		tween.to = to;
		tween.delay = delay;
		tween.duration = duration;
		return tween;
	}

	/// <summary>A button that sends message (its own name by default) to target, as an NGUI button would.</summary>
	static GameObject Button(string name, Transform parent, GameObject target, string message = null, Trigger trigger = Trigger.OnClick)
	{
		GameObject button = Make(name, parent);
		// This collider is the one Press checks for being enabled.
		button.AddComponent<Collider>();
		Message(button, target, message ?? name, trigger);
		return button;
	}

	static void Message(GameObject button, GameObject target, string message, Trigger trigger)
	{
		UIButtonMessage m = button.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = message;
		m.trigger = trigger;
	}

	/// <summary>Fills each object field that a behaviour leaves empty with a new object named after the field, under the
	/// behaviour's object; sounds and textures get named placeholders.</summary>
	static void Fill(Component behaviour)
	{
		// Only public instance fields are seen, and any field already holding a value is left
		// alone, so Fill can follow the fields set by hand.
		foreach (FieldInfo f in behaviour.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(behaviour) != null) continue;
			Type t = f.FieldType;
			if (t == typeof(GameObject)) f.SetValue(behaviour, Make(f.Name, behaviour.transform));
			else if (t == typeof(Transform)) f.SetValue(behaviour, Make(f.Name, behaviour.transform).transform);
			else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(behaviour, Make(f.Name, behaviour.transform).AddComponent(t));
			else if (t == typeof(AudioClip) || t == typeof(Texture)) f.SetValue(behaviour, Activator.CreateInstance(t, f.Name));
		}
	}
}
