// The game's scenes, built in code as Unity would load them: the objects, names, components and fields
// that the scripts look up. Art is blank: textures, skins, sounds and animation clips are named placeholders.
using System;
using UnityEngine;

public static class Scenes
{
	// Where a warrior's sword and shield boss stand in front of him, so that an attack in reach lands.
	public const float SwordReach = 2.2f;
	/// <summary>
	/// Shorter than SwordReach, so in front of a warrior the shield boss sits between him and the
	/// point his sword reaches.
	/// </summary>
	public const float ShieldReach = 1.6f;

	/// <summary>
	/// Set by Register and read when Persistent builds the StatsSender, so Register has to run
	/// before a scene holding it is built.
	/// </summary>
	private static string serverUrl;

	/// <summary>
	/// Pairs each scene name with the method that builds it; these are the names Start and
	/// Application.LoadLevel take.
	/// </summary>
	public static void Register(string statsServerUrl)
	{
		serverUrl = statsServerUrl;
		Engine.RegisterScene("Splash", Splash);
		Engine.RegisterScene("Camp", Camp);
		Engine.RegisterScene("Arena", Arena);
		Engine.RegisterScene("Menu", Menu);
		Engine.RegisterScene("ModelViewer", ModelViewer);
	}

	public static void Start(string scene)
	{
		Application.LoadLevel(scene);
		// The two frames after the load let the new scene's objects run before Start returns and
		// the first command is read.
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>
	/// Every scene object is made here; the position is local, so a child such as a warrior's
	/// Hitter sits relative to its parent, and a null parent leaves the object at the root.
	/// </summary>
	private static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	private static Texture2D Tex(string name) { return new Texture2D(name); }

	private static GUISkin Skin()
	{
		// Each call makes a new skin with the two custom styles 'text' and 'title', so no two
		// screens share one instance.
		return new GUISkin { name = "skin", customStyles = new[] { new GUIStyle { name = "text" }, new GUIStyle { name = "title" } } };
	}

	/// <summary>
	/// The object takes the name given, which is what GameObject.Find, and so the mouse and message
	/// commands, look up.
	/// </summary>
	private static T Script<T>(string name) where T : MonoBehaviour, new() { return Go(name).AddComponent<T>(); }

	private static GUIText Text(string name, Transform parent, float x, float y)
	{
		// GUIText positions are in viewport units, 0 to 1 across the screen, so (0.5, 0.6) sits a
		// little above the centre.
		return Go(name, parent, x, y).AddComponent<GUIText>();
	}

	private static GUITexture Picture(string name, string texture, Transform parent = null)
	{
		// A picture is centred on the screen at viewport (0.5, 0.5) and carries a placeholder
		// texture of the given name.
		GUITexture picture = Go(name, parent, 0.5f, 0.5f).AddComponent<GUITexture>();
		picture.texture = Tex(texture);
		return picture;
	}

	private static Camera MainCamera(float x = 0, float y = 0, float z = 0)
	{
		return Go("Main Camera", null, x, y, z).AddComponent<Camera>();
	}

	// What lives in the first scene and survives loads.
	private static void Persistent()
	{
		Script<PersistentData>("PersistentData");
		Script<Kongregate>("Kongregate");
		// StatsSender appends paths such as 'session' straight onto url, so any separating slash
		// has to come with the server's Url.
		Script<StatsSender>("StatsSender").url = serverUrl;
	}

	private static void Splash()
	{
		MainCamera();
		Splash splash = Script<Splash>("Splash");
		splash.logo = Picture("Logo", "logo", splash.transform);
		splash.presents = Picture("Presents", "presents", splash.transform);
		Persistent();
	}

	private static void Camp()
	{
		Camera camera = MainCamera(-31.17f, 41.27f, -48.955f);
		camera.gameObject.AddComponent<CampCameraController>();
		// The music source sits on the camera and is handed to CharacterCreator as music, so that
		// script reaches it without a lookup; the horn gets a source of its own.
		AudioSource music = camera.gameObject.AddComponent<AudioSource>();
		music.clip = new AudioClip("camp music");

		CreditsScreen credits = Script<CreditsScreen>("CreditsScreen");
		credits.guiSkin = Skin();
		credits.creditText = Text("CreditText", credits.transform, 0.5f, 0.5f);
		credits.creditTexture = Picture("CreditTexture", "credits", credits.transform);

		CharacterCreator creator = Script<CharacterCreator>("CharacterCreator");
		creator.gameObject.AddComponent<AudioSource>().clip = new AudioClip("horn");
		creator.music = music;
		creator.guiSkin = Skin();
		creator.swordBox = Tex("sword box");
		creator.helpScreen = Tex("instructions");
		creator.clanBear = Tex("clan bear");
		creator.clanEagle = Tex("clan eagle");
		creator.clanElk = Tex("clan elk");
		creator.religionChristian = Tex("religion christian");
		creator.religionPagan = Tex("religion pagan");

		DeathScreen death = Script<DeathScreen>("DeathScreen");
		death.guiSkin = Skin();
		death.background = Tex("death background");
		death.perkBackground = Tex("perk background");

		LeaderboardScreen leaderboard = Script<LeaderboardScreen>("LeaderboardScreen");
		leaderboard.guiSkin = Skin();
		leaderboard.background = Tex("leaderboard background");

		Script<ExitConfirmDialog>("ExitConfirmDialog");
	}

	// Clip lengths in seconds at speed 1: they hold the attack frames (30 a second) that HitResolver names.
	private static readonly string[] warriorClips = { "idle", "broken", "forward", "backward", "forward_broken", "backward_broken", "thrust", "slash", "charge", "bash", "block", "retreat", "recoil", "death" };
	/// <summary>
	/// Paired by index with warriorClips, so both arrays need the same length and order; slash at
	/// 2.4 s spans 72 frames at 30 a second.
	/// </summary>
	private static readonly float[] warriorClipLengths = { 1f, 1f, 1f, 1f, 1f, 1f, 0.8f, 2.4f, 1.34f, 1f, 0.5f, 0.8f, 1f, 2f };

	private static Animation WarriorAnimation(GameObject go)
	{
		Animation animation = go.AddComponent<Animation>();
		// Each clip is added under its own name, the name that Animation.Play and IsPlaying take.
		for (int i = 0; i < warriorClips.Length; i++)
			animation.AddClip(new AnimationClip(warriorClips[i], warriorClipLengths[i]), warriorClips[i]);
		return animation;
	}

	private static WarriorController Warrior(string name, int playerNum, Transform arenaCenter)
	{
		GameObject go = Go(name);
		WarriorController warrior = go.AddComponent<WarriorController>();
		warrior.playerNum = playerNum;
		warrior.arenaCenter = arenaCenter;
		// Hitter and ShieldBoss stand 1.2 up and SwordReach and ShieldReach ahead on the warrior's
		// local z axis, and move with him as his children.
		warrior.hitter = Go(name + "Hitter", go.transform, 0, 1.2f, SwordReach).transform;
		warrior.targetPoint = Go(name + "TargetPoint", go.transform, 0, 1.2f, 0).transform;
		warrior.collisionPoint = Go(name + "CollisionPoint", go.transform, 0, 1f, 0).transform;
		warrior.shieldBoss = Go(name + "ShieldBoss", go.transform, 0, 1.2f, ShieldReach).transform;
		GameObject overturnText = Go(name + "OverturnText", go.transform, 0, 2.5f, 0);
		overturnText.AddComponent<TextMesh>().text = "Overturn!";
		// The overturn object holds both a TextMesh with the text and the MeshRenderer that the
		// warrior keeps.
		warrior.overturnText = overturnText.AddComponent<MeshRenderer>();
		warrior.overturnTextBackground = Go(name + "OverturnTextBackground", go.transform).AddComponent<MeshRenderer>();
		warrior.shield = Go(name + "Shield", go.transform, 0.3f, 1.2f, 0.5f);
		warrior.shield.AddComponent<MeshRenderer>();
		warrior.shieldPagan = Tex("shield pagan");
		warrior.shieldBumpPagan = Tex("shield bump pagan");
		warrior.shieldChristian = Tex("shield christian");
		warrior.shieldBumpChristian = Tex("shield bump christian");
		go.AddComponent<PerkManager>();
		go.AddComponent<PlayerWarriorController>();
		go.AddComponent<BloodController>().emitter = go.AddComponent<ParticleEmitter>();
		WarriorAudioController audio = go.AddComponent<WarriorAudioController>();
		// Enum.GetNames lists names by value, so with AudioEvent numbered from 0 up, clips[(int)e]
		// in WarriorAudioController is the clip named after e.
		audio.clips = Array.ConvertAll(Enum.GetNames(typeof(AudioEvent)), n => new AudioClip(n));
		go.AddComponent<AudioSource>();
		WarriorAnimation(go);
		return warrior;
	}

	private static void Arena()
	{
		GameObject ui = Go("UI");
		DuelManager duel = Script<DuelManager>("DuelManager");
		duel.ui = ui;
		duel.mainText = Text("MainText", ui.transform, 0.5f, 0.6f);
		duel.p1name = Text("P1Name", ui.transform, 0.1f, 0.95f);
		duel.p2name = Text("P2Name", ui.transform, 0.9f, 0.95f);

		GameObject center = Go("ArenaCenter");
		// Both warriors share the one ArenaCenter transform, and each is then given the other as
		// otherCharacter, so both must exist before either link is set.
		WarriorController one = Warrior("PlayerOne", 1, center.transform);
		WarriorController two = Warrior("PlayerTwo", 2, center.transform);
		one.otherCharacter = two.gameObject;
		two.otherCharacter = one.gameObject;
		// Only PlayerTwo has isAI set; PlayerOne keeps the field's default.
		two.GetComponent<PlayerWarriorController>().isAI = true;
		duel.playerOne = one.gameObject;
		duel.playerTwo = two.gameObject;

		// The camera starts 30 units behind the centre and 2 up; the harbour walls stand 30 to
		// either side.
		Camera camera = MainCamera(0, 2, -30);
		GameCameraMovement cameraMovement = camera.gameObject.AddComponent<GameCameraMovement>();
		cameraMovement.characterOne = one.transform;
		cameraMovement.characterTwo = two.transform;
		cameraMovement.flyAroundCenter = center.transform;

		HitResolver hitResolver = Script<HitResolver>("HitResolver");
		hitResolver.playerOne = one.gameObject;
		hitResolver.playerTwo = two.gameObject;
		hitResolver.gameCamera = camera.gameObject;

		HarborController harbor = Script<HarborController>("Harbor");
		harbor.gameCamera = camera.transform;
		harbor.wallLeft = Go("WallLeft", null, -30, 0, 0);
		harbor.wallLeft.AddComponent<MeshRenderer>();
		harbor.wallRight = Go("WallRight", null, 30, 0, 0);
		harbor.wallRight.AddComponent<MeshRenderer>();

		HelpGUI help = Script<HelpGUI>("HelpGUI");
		help.guiSkin = Skin();
		help.playerOne = one;
		help.playerTwo = two;
		help.duelManager = duel;
		help.helpImage = Tex("help");
		help.playerInfoBg = Tex("player info");
		help.enemyInfoBg = Tex("enemy info");
		help.perkBg = Tex("perk background");

		Glory glory = Script<Glory>("Glory");
		glory.guiSkin = Skin();
		glory.player = one;
		glory.opponent = two;
		glory.infoSymbol = Tex("info");

		MomentumBarController bar = Script<MomentumBarController>("MomentumBar");
		bar.gameObject.AddComponent<GUITexture>();
		bar.momentumBar = bar.gameObject.AddComponent<GUITexture>();
		bar.textureNeutral = Tex("momentum neutral");
		bar.textureWinning = Tex("momentum winning");
		bar.textureBroken = Tex("momentum broken");
		bar.textureCover = Tex("momentum cover");
		bar.backgroundTexture = Tex("momentum background");

		OpponentSelector opponents = Script<OpponentSelector>("OpponentSelector");
		opponents.duelManager = duel;
		opponents.guiSkin = Skin();
		opponents.background = Tex("opponent background");
		opponents.perkBackgroundLarge = Tex("perk background");
		opponents.clanBear = Tex("clan bear");
		opponents.clanEagle = Tex("clan eagle");
		opponents.clanElk = Tex("clan elk");
		opponents.religionChristian = Tex("religion christian");
		opponents.religionPagan = Tex("religion pagan");
		// The duel manager and the selector hold each other, as do the duel manager and the
		// level-up screen below.
		duel.opponentSelector = opponents;

		LevelupScreen levelup = Script<LevelupScreen>("LevelupScreen");
		levelup.duelManager = duel;
		levelup.guiSkin = Skin();
		levelup.levelUpBg = Tex("level up background");
		levelup.perkInfoBg = Tex("perk info");
		duel.levelupScreen = levelup;
	}

	private static void Menu()
	{
		Persistent();
		MainCamera(433.8065f, 4.066437f, 251.8026f).gameObject.AddComponent<CameraMove>();
		// Each menu item's object is named after its action, so the mouse command can reach it by
		// that word.
		foreach (string action in new[] { "single", "versus", "characters", "back", "exit" })
		{
			GameObject item = Go(action);
			item.AddComponent<MeshRenderer>();
			item.AddComponent<MenuItem>().action = action;
		}
		TextMesh explanation = Go("PerkExplanation").AddComponent<TextMesh>();
		TextMesh flavor = Go("PerkFlavor").AddComponent<TextMesh>();
		CharacterData[] characters = new CharacterData[2];
		foreach (CharacterData.CharacterId id in new[] { CharacterData.CharacterId.One, CharacterData.CharacterId.Two })
		{
			GameObject character = Go("Character" + id);
			// The id is used as an index into the two-slot array, so One and Two have to count 0
			// and 1.
			characters[(int)id] = character.AddComponent<CharacterData>();
			characters[(int)id].id = id;
			GameObject perks = Go("Perks" + id, character.transform);
			for (int i = 0; i < 5; i++)
			{
				// Names join the id and a 1-based slot, as in PerkSlotOne1 to PerkSlotOne5, while
				// perkNumber counts the same slots from 0.
				GameObject slot = Go("PerkSlot" + id + (i + 1), perks.transform);
				PerkTextMouseOver perkText = Go("Perk" + id + (i + 1), slot.transform).AddComponent<PerkTextMouseOver>();
				perkText.perkNumber = i;
				// All ten perk texts share one explanation and one flavor TextMesh.
				perkText.explanationText = explanation;
				perkText.flavorText = flavor;
			}
		}
		GameObject arrow = Go("Arrow");
		arrow.AddComponent<MeshRenderer>();
		ArrowController arrowController = arrow.AddComponent<ArrowController>();
		arrowController.playerOne = characters[0].gameObject;
		arrowController.playerTwo = characters[1].gameObject;
	}

	private static ModelController Model<T>(string name, Camera camera, string model, float x, string[] animations, string[] animationNames) where T : ModelController, new()
	{
		// Models are spread along x, the warrior at 0 and the longship at 10; each gets a theme
		// clip named after it and a child object holding the model.
		ModelController controller = Go(name, null, x).AddComponent<T>();
		controller.gameObject.AddComponent<AudioSource>().clip = new AudioClip(name + " theme");
		controller.model = Go(model, controller.transform);
		controller.cam = camera;
		controller.modelName = name;
		controller.modelDescriptionShort = "A model of the game";
		controller.author = "by the game's artists";
		controller.animations = animations;
		// animations and animationNames are paired by index, each clip name against its label.
		controller.animationNames = animationNames;
		return controller;
	}

	private static void ModelViewer()
	{
		Camera camera = MainCamera(0, 1, -5);
		ModelViewCamera viewCamera = camera.gameObject.AddComponent<ModelViewCamera>();
		viewCamera.snow = Go("Snow").AddComponent<ParticleEmitter>();

		ModelViewerMainControl control = Script<ModelViewerMainControl>("ModelViewerMainControl");
		control.cam = camera;
		viewCamera.controller = control;
		ModelController warrior = Model<WarriorModelController>("Viking Warrior", camera, "WarriorModel", 0,
			new[] { "idle", "thrust", "slash", "charge", "bash", "block", "death" },
			new[] { "Idle", "Thrust", "Slash", "Charge", "Bash", "Block", "Death" });
		// The warrior model gets all fourteen warrior clips, more than the seven its list names.
		WarriorAnimation(warrior.model);
		ModelController ship = Model<ModelController>("Longship", camera, "LongshipModel", 10,
			new[] { "row", "sail" }, new[] { "Row", "Sail" });
		Animation shipAnimation = ship.model.AddComponent<Animation>();
		shipAnimation.AddClip(new AnimationClip("row", 2f), "row");
		shipAnimation.AddClip(new AnimationClip("sail", 3f), "sail");
		control.models = new[] { warrior.gameObject, ship.gameObject };
	}
}
