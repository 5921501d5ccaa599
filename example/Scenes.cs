/*
 * Builds every scene of the game in code and drives it the way a player would. Use stores the
 * build list and Build in Engine. Build takes a scene name and makes the intro object, the menu or
 * the shared level layout from the helpers Put, Box, Fill, Sounds, Character and Effect. Objects
 * get the exact names and tags that the scripts and Program look up, so renaming one here breaks
 * the lookup that expects it. Step and Play then feed in keys and menu calls, reading the static
 * PlayerMovement.canMove to tell when a move has begun and when it has landed.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The game's scenes as the engine would load them: the build list, and a builder that makes each scene's objects with
// the names, tags, components and public fields that the scripts look up. Art is blank placeholders.
public static class Scenes
{
	/// <summary>
	/// Holds 21 names in order: RPS_Intro, MainMenu, Level_1 to Level_18 (Range (1, 18) yields 1
	/// through 18, not 0 through 17), then Endless.
	/// </summary>
	public static readonly string[] levels = new[] { "RPS_Intro", "MainMenu" }
		.Concat (Enumerable.Range (1, 18).Select (i => "Level_" + i)).Concat (new[] { "Endless" }).ToArray ();

	// Hands the build list and the builder to the engine.
	public static void Use ()
	{
		Engine.levels = levels;
		Engine.builder = Build;
	}

	/// <summary>
	/// Any name other than RPS_Intro and MainMenu gets the single level layout, Endless included,
	/// so a misspelt scene name still builds a level rather than failing.
	/// </summary>
	public static void Build (string scene)
	{
		if (scene == "RPS_Intro")
		{
			new GameObject ("Language", typeof (Language));
		}
		else if (scene == "MainMenu")
		{
			Menu ();
		}
		else
		{
			Level (scene);
		}
	}

	/// <summary>
	/// Clips default to one second; the menu's music tracks are the only longer ones.
	/// </summary>
	static AudioClip Clip (string name, float length = 1)
	{
		return new AudioClip (name, length);
	}

	static Sprite Blank (string name)
	{
		// Makes a 4 by 4 texture, a rect covering all of it and a centred pivot; each call makes
		// its own texture.
		Sprite sprite = Sprite.Create (new Texture2D (4, 4), new Rect (0, 0, 4, 4), new Vector2 (0.5f, 0.5f), 1);
		sprite.name = name;
		return sprite;
	}

	// Every field of the given type gets a blank placeholder named after it.
	static void Fill<T> (object script, Func<string, T> make)
	{
		// Matches the field type exactly, so array fields such as AudioClip[] are left unset and
		// must be set by hand, as chirps and tracks are. For example, a public Sprite field named
		// X gets a Blank sprite named X.
		foreach (FieldInfo f in script.GetType ().GetFields ().Where (f => f.FieldType == typeof (T)))
		{
			f.SetValue (script, make (f.Name));
		}
	}

	/// <summary>
	/// Makes an object with the given components, then sets its tag and world position; pass
	/// Untagged for objects that are found only by name.
	/// </summary>
	static GameObject Put (string name, string tag, float x, float y, float z, params Type[] types)
	{
		GameObject go = new GameObject (name, types);
		go.tag = tag;
		go.transform.position = new Vector3 (x, y, z);
		return go;
	}

	/// <summary>
	/// Makes a cube of side size around the object's centre; the caller may reshape it afterwards,
	/// as the fences and the UFO do by setting size again.
	/// </summary>
	static BoxCollider Box (GameObject go, bool trigger, float size)
	{
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.isTrigger = trigger;
		box.size = new Vector3 (size, size, size);
		return box;
	}

	/// <summary>
	/// The object must already carry both SoundManager and AudioSource, or GetComponent yields null
	/// and the first assignment throws; every AudioClip field of the manager then gets a one-second
	/// clip named after that field.
	/// </summary>
	static void Sounds (GameObject go)
	{
		SoundManager sound = go.GetComponent<SoundManager> ();
		sound.soundFX = go.GetComponent<AudioSource> ();
		Fill<AudioClip> (sound, n => Clip (n));
	}

	static void Menu ()
	{
		new GameObject ("TheSun", typeof (Light));
		Sounds (new GameObject ("AUDIO MANAGERS", typeof (AudioSource), typeof (SoundManager)));
		MusicManager music = new GameObject ("MUSIC_MANAGER", typeof (AudioSource), typeof (MusicManager)).GetComponent<MusicManager> ();
		music.music = music.GetComponent<AudioSource> ();
		// Three tracks of 30, 40 and 50 seconds, set by hand because Fill skips arrays.
		music.tracks = new[] { Clip ("Track_1", 30), Clip ("Track_2", 40), Clip ("Track_3", 50) };
		// Panels, toggle images, counters and canvases exist only so that lookups by these names
		// find an object with the right component.
		foreach (string panel in new[] { "MainCanvasPanel", "LevelSelectionCanvasPanel", "OptionsCanvasPanel", "CreditsPanel", "BuyAllPanel", "InventoryPanel", "WatchAdsCanvas" })
		{
			new GameObject (panel, typeof (Animation));
		}
		foreach (string image in new[] { "MusicImage", "AudioImage", "NightMode", "BatteryImage", "ShadowsIcon" })
		{
			new GameObject (image, typeof (Image));
		}
		new GameObject ("MyEggs", typeof (Text));
		new GameObject ("MyCoins", typeof (Text));
		new GameObject ("MainCanvas", typeof (Canvas));
		new GameObject ("CheatedCanvas", typeof (Canvas));
		// Makes 20 buttons: LEVEL_1 through LEVEL_18, plus UNLOCKSET_2 and UNLOCKSET_3, each with
		// an Image beside the Button.
		foreach (string button in Enumerable.Range (1, 18).Select (i => "LEVEL_" + i).Concat (new[] { "UNLOCKSET_2", "UNLOCKSET_3" }))
		{
			new GameObject (button, typeof (Button), typeof (Image));
		}
		MainMenu menu = new GameObject ("MainMenu", typeof (MainMenu)).GetComponent<MainMenu> ();
		menu.gotRewardAnim = new GameObject ("GotReward", typeof (Animation)).GetComponent<Animation> ();
		menu.adRewardButton = new GameObject ("AdRewardButton", typeof (Button), typeof (Image));
		menu.chickSelected = new GameObject ("ChickSelected", typeof (Image));
		menu.roosterSelected = new GameObject ("RoosterSelected", typeof (Image));
		menu.penguinSelected = new GameObject ("PenguinSelected", typeof (Image));
		menu.gotRooster = new GameObject ("GotRooster", typeof (Image)).GetComponent<Image> ();
		menu.gotPenguin = new GameObject ("GotPenguin", typeof (Image)).GetComponent<Image> ();
		// Runs last, so every public Sprite field of MainMenu gets a blank sprite named after it,
		// while the object fields above are wired by hand.
		Fill<Sprite> (menu, Blank);
	}

	static GameObject Effect (string name)
	{
		// Passes the name, a ParticleSystem and ObjectDestroy to Engine.Prefab; each Character
		// call makes four new effects, so the three characters share none.
		return Engine.Prefab (name, typeof (ParticleSystem), typeof (ObjectDestroy));
	}

	static GameObject Character (string name)
	{
		// All three characters carry the Player tag. Their trigger box of 0.6 has half-size 0.3;
		// against a 0.8 pickup box (half-size 0.4) they overlap only while their centres are under
		// 0.7 apart, so on the same cell (0 apart) but never from the next one (1 apart).
		GameObject p = Engine.Prefab (name, typeof (Animator), typeof (Animation), typeof (Player), typeof (PlayerMovement));
		p.tag = "Player";
		Box (p, true, 0.6f);
		Player player = p.GetComponent<Player> ();
		// Each AddComponent makes a separate AudioSource, so each of the five sound fields gets
		// its own source rather than sharing one.
		player.deadSound = p.AddComponent<AudioSource> ();
		player.waterSplash = p.AddComponent<AudioSource> ();
		player.lavaDeath = p.AddComponent<AudioSource> ();
		player.deadEffect = Effect ("DeadEffect");
		player.coinEffect = Effect ("CoinEffect");
		player.eggEffect = Effect ("EggEffect");
		player.goldEggEffect = Effect ("GoldEggEffect");
		PlayerMovement movement = p.GetComponent<PlayerMovement> ();
		movement.chickChirp = p.AddComponent<AudioSource> ();
		movement.jump = p.AddComponent<AudioSource> ();
		movement.chirps = new[] { Clip ("Chirp_1"), Clip ("Chirp_2") };
		return p;
	}

	/// <summary>
	/// Makes a unit square on the ground plane, from (0,0,0) to (1,0,1), with upward normals. It is
	/// split into two sub-meshes of one triangle each: 0-1-2 in sub-mesh 0 and 0-2-3 in sub-mesh 1.
	/// </summary>
	static Mesh Quad ()
	{
		Mesh mesh = new Mesh ();
		mesh.vertices = new[] { new Vector3 (0, 0, 0), new Vector3 (0, 0, 1), new Vector3 (1, 0, 1), new Vector3 (1, 0, 0) };
		mesh.normals = Enumerable.Repeat (Vector3.up, 4).ToArray ();
		mesh.uv = new[] { new Vector2 (0, 0), new Vector2 (0, 1), new Vector2 (1, 1), new Vector2 (1, 0) };
		// Must come before the second SetTriangles, since a new mesh has one sub-mesh and index 1
		// would not exist yet.
		mesh.subMeshCount = 2;
		mesh.SetTriangles (new[] { 0, 1, 2 }, 0);
		mesh.SetTriangles (new[] { 0, 2, 3 }, 1);
		return mesh;
	}

	// One small layout for every level: the player starts at the origin; on the grid the coin, egg, gold egg and food
	// lie ahead, LevelEnd behind, the sea obstacle right, the ground obstacle ahead right, a Barrier past the food with
	// a second coin filling the cell past it, and the raft on the left, from its home dock to the island dock three
	// units further (Endless has no docks). A character's and the raft's boxes are small enough that, turned on one
	// cell, they never reach the next cell. The baby chick hops in a lane between two Barrier fences.
	static void Level (string scene)
	{
		// The level's managers share one object; Sounds needs its AudioSource and SoundManager.
		GameObject managers = new GameObject ("CANVASES_MANAGERS", typeof (AudioSource), typeof (SoundManager), typeof (AndroidAdMobBanner), typeof (AndroidAdMobBannerInterstitial), typeof (GameManager), typeof (ScoreManager));
		Sounds (managers);
		// The ad components start hidden (enabled means shown): GameManager shows them when a level ends.
		managers.GetComponent<AndroidAdMobBanner> ().enabled = false;
		managers.GetComponent<AndroidAdMobBannerInterstitial> ().enabled = false;
		// Canvases, panels and buttons are matched by name; Program reads the enabled flags of
		// GameWonCanvas and GameOverCanvas to report the outcome.
		foreach (string canvas in new[] { "GameCanvas", "GameOverCanvas", "GameWonCanvas", "PausedCanvas" })
		{
			new GameObject (canvas, typeof (Canvas));
		}
		foreach (string panel in new[] { "GameOverPanel", "GameWonPanel", "PausedPanel", "TutorialPanel" })
		{
			new GameObject (panel, typeof (Animation));
		}
		foreach (string button in new[] { "PauseButton", "RESUME", "PAUSETOMENU" })
		{
			new GameObject (button, typeof (Button), typeof (Image));
		}
		new GameObject ("SCREENSHOT", typeof (Image));
		// CoinsText, EggsText and ChickFood make up the HUD that Program prints after each move:
		// the two texts and ChickFood's colour.
		new GameObject ("CoinsText", typeof (Animation), typeof (Text));
		new GameObject ("EggsText", typeof (Animation), typeof (Text));
		new GameObject ("ChickFood", typeof (Animation), typeof (Image));
		new GameObject ("EggAmount", typeof (Text));
		new GameObject ("CoinAmount", typeof (Text));
		new GameObject ("TouchPoint", typeof (RectTransform), typeof (Image));
		new GameObject ("TouchPointEnd", typeof (RectTransform), typeof (Image));
		Put ("TheSun", "Untagged", 0, 10, 0, typeof (Light));
		Put ("ChickLight", "Untagged", 0, 3, 0, typeof (Light), typeof (ChickLight));
		// Height 10 and z -6 match GameCamera, which keeps the height and sets z to the player's z
		// plus -6, so with the player at the origin the first frame does not move the camera.
		Put ("Main Camera", "MainCamera", 0, 10, -6, typeof (Camera), typeof (GameCamera)).GetComponent<Camera> ().orthographicSize = 6;
		// The spawner sits at the origin, the layout's starting cell, and holds all three
		// character prefabs.
		PlayerSpawner spawner = Put ("PlayerSpawner", "Untagged", 0, 0, 0, typeof (PlayerSpawner)).GetComponent<PlayerSpawner> ();
		spawner.playerChick = Character ("Player_Chick");
		spawner.playerRooster = Character ("Player_Rooster");
		spawner.playerPenguin = Character ("Player_Penguin");

		// Pickups lie one cell apart straight ahead, at z 1 to 4, with boxes of 0.8, so each stays
		// within its own cell (half-size 0.4 is under 0.5).
		Box (Put ("Coin", "Coin", 0, 0, 1), true, 0.8f);
		Box (Put ("Egg", "Egg", 0, 0, 2), true, 0.8f);
		Box (Put ("GoldEgg", "GoldEgg", 0, 0, 3), true, 0.8f);
		Box (Put ("Food", "ChickFood", 0, 0, 4), true, 0.8f);
		// LevelEnd lies one cell behind the start, at z -1.
		Box (Put ("LevelEnd", "Untagged", 0, 0, -1, typeof (ParticleSystem)), true, 0.8f);
		// A solid box of side 1 fills its cell exactly; Coin_2 behind it, at z 6, also has a box
		// of side 1.
		Box (Put ("Barrier", "Barrier", 0, 0, 5), false, 1);
		Box (Put ("Coin_2", "Coin", 0, 0, 6), true, 1);
		Box (Put ("Sea", "SeaObstacle", 1, 0, 0), true, 0.8f);
		Box (Put ("Rock", "GroundObstacle", 1, 0, 1), true, 0.8f);
		// The raft starts on the home dock's cell; its 0.7 box (half-size 0.35) meets a 0.2 dock
		// box (half-size 0.1) only when their centres are under 0.45 apart.
		Box (Put ("Raft", "Raft", -1, 0, 0, typeof (Raft)), true, 0.7f);
		// Endless gets no docks and no dock position markers, but the raft is still placed.
		if (scene != "Endless")
		{
			Box (Put ("DockHome", "RaftDockHome", -1, 0, 0), true, 0.2f);
			// Each dock has a marker without a box, with its own tag, at the same spot.
			Put ("DockHomePosition", "RaftDockHomePosition", -1, 0, 0);
			Box (Put ("DockIsland", "RaftDockIsland", -4, 0, 0), true, 0.2f);
			Put ("DockIslandPosition", "RaftDockIslandPosition", -4, 0, 0);
		}

		// The chick starts at x 3, z -3, in the middle of the fence lane.
		BabyChick chick = Put ("BabyChick", "Untagged", 3, 0, -3, typeof (Animator), typeof (AudioSource), typeof (BabyChick)).GetComponent<BabyChick> ();
		chick.chickChirp = chick.GetComponent<AudioSource> ();
		chick.chirps = new[] { Clip ("Peep_1"), Clip ("Peep_2") };
		// Fences are 0.8 wide and 12 long, centred at z -6.5, so they span z -12.5 to -0.5; their
		// inner faces at x 1.9 and 4.1 leave a lane 2.2 wide around the chick's x of 3.
		Box (Put ("FenceLeft", "Barrier", 1.5f, 0, -6.5f), false, 1).size = new Vector3 (0.8f, 1, 12);
		Box (Put ("FenceRight", "Barrier", 4.5f, 0, -6.5f), false, 1).size = new Vector3 (0.8f, 1, 12);
		// The UFO starts far off, at (8, 3, 8). Its box is stretched to 8 high, spanning y -1 to
		// 7, so that from height 3 it still reaches the characters at y 0; UFO.Update moves it
		// toward the player on x and z only.
		GameObject ufo = Put ("UFO", "UFO", 8, 3, 8, typeof (UFO));
		Box (ufo, true, 1).size = new Vector3 (1, 8, 1);

		// Each water material starts with its own texture offset: (0, 0.25) for Water and (0.5, 0)
		// for Waves.
		Material water = new Material ("Water");
		water.SetTextureOffset ("_MainTex", new Vector2 (0, 0.25f));
		Material waves = new Material ("Waves");
		waves.SetTextureOffset ("_MainTex", new Vector2 (0.5f, 0));
		Put ("WaterX", "Untagged", 0, -1, 10, typeof (MeshRenderer), typeof (OffsetScrollerX)).GetComponent<OffsetScrollerX> ().scrollSpeed = 0.25f;
		Put ("WaterY", "Untagged", 0, -1, 12, typeof (MeshRenderer), typeof (OffsetScrollerY)).GetComponent<OffsetScrollerY> ().scrollSpeed = 0.5f;
		GameObject.Find ("WaterX").renderer.sharedMaterial = water;
		GameObject.Find ("WaterY").renderer.sharedMaterial = waves;
		Put ("Windmill", "Untagged", 6, 0, 0, typeof (ActRotatorExample)).GetComponent<ActRotatorExample> ().speed = 30;

		// Props gets CombineChildren and three tree children; the loop below parents each tree to
		// it.
		Transform props = Put ("Props", "Untagged", 5, 0, -5, typeof (CombineChildren)).transform;
		Material wood = new Material ("Wood");
		Material leaves = new Material ("Leaves");
		for (int i = 0; i < 3; i++)
		{
			GameObject part = Put ("Tree_" + i, "Untagged", 5 + i * 2, 0, -5, typeof (MeshFilter), typeof (MeshRenderer));
			part.transform.parent = props;
			// Each tree gets its own mesh from a fresh Quad call.
			part.GetComponent<MeshFilter> ().sharedMesh = Quad ();
			// Trees stand at x 5, 7 and 9. Tree_0 and Tree_1 have only wood, while Tree_2 has wood
			// and leaves, one material for each sub-mesh of Quad.
			part.renderer.sharedMaterials = i == 2 ? new[] { wood, leaves } : new[] { wood };
		}
	}

	// Holds a key until the player's step starts, then runs frames until the step lands.
	public static void Step (KeyCode key)
	{
		Input.keys.Add (key);
		// Waits at most 30 frames for canMove to drop, which marks the step as begun. If it never
		// drops, because the move could not start, the key is released anyway and the second loop
		// ends at once.
		for (int n = 0; n < 30 && PlayerMovement.canMove; n++)
		{
			Engine.Run (1);
		}
		Input.keys.Remove (key);
		// Then waits up to 60 frames for canMove to return, so one call runs at most 90 frames.
		for (int n = 0; n < 60 && !PlayerMovement.canMove; n++)
		{
			Engine.Run (1);
		}
	}

	// Loads the menu and starts a level by the menu's own buttons, as a player does.
	public static void Play (string level)
	{
		Application.LoadLevel ("MainMenu");
		// Ten frames run before the menu object is looked up and its buttons are used.
		Engine.Run (10);
		MainMenu menu = GameObject.Find ("MainMenu").GetComponent<MainMenu> ();
		// Opens the level selection first, with ten more frames before the level is chosen,
		// spacing the calls as a player's taps would be.
		menu.LoadLEVELSELECTION ();
		Engine.Run (10);
		menu.LoadLevel (level);
		Engine.Run (1);
	}
}
