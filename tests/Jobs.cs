/*
 * Drives the level scripts through real scenes and checks what each one changed, one behaviour per
 * test. Every test inherits the fresh start from Afresh and loads a level. It then advances time
 * by frames with Engine.Run or by seconds with Engine.Seconds, and reads positions, UI text, prefs
 * and the log. The timing asserts rest on that split: a check placed between two Seconds calls
 * pins down when a script acted.
 */
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of the level, L1 to L23, through the example's scenes.
public class Jobs : Afresh
{
	[Fact]
	public void L1_SpawnTheChosenCharacter ()
	{
		// Each pair maps a selection index to the prefab the spawner clones, and the clone must
		// sit at the spawner's own position.
		foreach ((int selected, string name) in new[] { (0, "Player_Chick"), (1, "Player_Rooster"), (3, "Player_Penguin") })
		{
			PlayerSpawner.playerSelected = selected;
			Level ();
			Assert.Equal (name + "(Clone)", Player.name);
			Is (Get<Transform> ("PlayerSpawner").position, Player.transform.position);
		}
	}

	[Fact]
	public void L2_WalkByKeys ()
	{
		Level ();
		Input.keys.Add (KeyCode.W);
		// While W is held, two frames are enough to see the hop lift the player above the ground.
		Engine.Run (2);
		Assert.True (Player.transform.position.y > 0);
		Engine.Seconds (0.45f);
		Input.keys.Clear ();
		// After release the total wait of 0.95 s lets the hop finish; ending at z = 2 shows that
		// holding the key moved the player two cells, not one.
		Engine.Seconds (0.5f);
		Is (new Vector3 (0, 0, 2), Player.transform.position);
		// Walk sends one step per key, so S, A and D each move exactly one cell: z goes back to 1,
		// then x goes to -1 and back to 0.
		Walk ("S");
		Is (new Vector3 (0, 0, 1), Player.transform.position);
		Walk ("A");
		Is (new Vector3 (-1, 0, 1), Player.transform.position);
		Walk ("D");
		Is (new Vector3 (0, 0, 1), Player.transform.position);
	}

	[Fact]
	public void L3_WalkBySwipe ()
	{
		Level ();
		Image mark = Get<Image> ("TouchPoint");
		// A swipe is fed as three phases with the middle one held for ten frames; the touch list
		// is replaced each time, so only one touch is ever present.
		foreach ((TouchPhase phase, float x, float y, int frames) in new[] { (TouchPhase.Began, 200f, 100f, 1), (TouchPhase.Moved, 300f, 300f, 10), (TouchPhase.Ended, 300f, 300f, 1) })
		{
			Input.touches.Clear ();
			Input.touches.Add (new Touch { phase = phase, position = new Vector2 (x, y) });
			Engine.Run (frames);
		}
		Input.touches.Clear ();
		// The start mark stays where the touch began, at (200, 100), and the end mark where it
		// ended, at (300, 300).
		Is (new Vector3 (200, 100, 0), mark.transform.position);
		Is (new Vector3 (300, 300, 0), Get<Transform> ("TouchPointEnd").position);
		Assert.True (mark.color.a > 0.2f);
		// Two seconds later the start mark has faded out, and the swipe has moved the player one
		// cell forward to z = 1.
		Engine.Seconds (2);
		Assert.True (mark.color.a < 0.01f);
		Is (new Vector3 (0, 0, 1), Player.transform.position);
		// A press and release over the same points with no Moved phase still counts as a swipe and
		// brings z to 2.
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
		{
			Input.touches.Add (new Touch { phase = phase, position = phase == TouchPhase.Began ? new Vector2 (200, 100) : new Vector2 (300, 300) });
			Engine.Run (1);
			Input.touches.Clear ();
		}
		Engine.Seconds (0.5f);
		Is (new Vector3 (0, 0, 2), Player.transform.position);
	}

	[Fact]
	public void L4_RideTheRaft ()
	{
		Level ();
		Transform raft = Get<Transform> ("Raft");
		// Two steps left put the player on the raft, which is then parented to the player and
		// moves with it to x = -2 while the player still faces forward.
		Walk ("AA");
		Assert.Equal (Player.transform, raft.parent);
		Is (new Vector3 (-2, 0, 0), raft.position);
		Is (Vector3.forward, Facing (Player));
		Walk ("S");
		// Stepping back sets the camera offset to -8, and the camera then follows at the player's
		// z minus 8.
		Is (-8, GameCamera.zPosition);
		Is (Player.transform.position.z - 8, Camera.main.transform.position.z);
		Walk ("A");
		Is (-Vector3.forward, Facing (Player));
		// After this turn the player faces backward and the camera's size is 8.
		Is (8, Camera.main.orthographicSize);
		Walk ("WA");
		// Stepping off with W and then A leaves the raft unparented at x = -4, still turned
		// backward.
		Assert.Null (raft.parent);
		Is (new Vector3 (-4, 0, 0), raft.position);
		Is (-Vector3.forward, raft.rotation * Vector3.forward);
		Walk ("DAWDDDS");
		Is (-8, GameCamera.zPosition);
		Is (Vector3.forward, raft.rotation * Vector3.forward);
		// The last D puts the offset back to -6; two seconds later the camera's size is back to 6
		// and the raft has moved to x = -1.
		Walk ("D");
		Is (-6, GameCamera.zPosition);
		Engine.Seconds (2);
		Is (6, Camera.main.orthographicSize);
		Is (new Vector3 (-1, 0, 0), raft.position);
	}

	[Fact]
	public void L5_PickThingsUp ()
	{
		Level ();
		Walk ("W");
		// A coin adds 1 and spawns its effect. The third step adds 50 coins and 10 eggs at once,
		// making 51 and 11, and sets the GoldEgg pref.
		Assert.Equal ("1", Get<Text> ("CoinsText").text);
		Assert.Null (GameObject.Find ("Coin"));
		Assert.NotNull (GameObject.Find ("CoinEffect(Clone)"));
		Assert.Equal ("coin", Sound ("CANVASES_MANAGERS").clip.name);
		Walk ("W");
		Assert.Equal ("1", Get<Text> ("EggsText").text);
		Assert.NotNull (GameObject.Find ("EggEffect(Clone)"));
		Walk ("W");
		Assert.Equal ("51", Get<Text> ("CoinsText").text);
		Assert.Equal ("11", Get<Text> ("EggsText").text);
		Assert.True (ObscuredPrefs.GetBool ("GoldEgg"));
		Assert.NotNull (GameObject.Find ("GoldEggEffect(Clone)"));
		// Until the food is eaten its icon is dark grey at 0.2. Eating it turns the icon white and
		// starts the level-end particles and the tutorial panel.
		Assert.Equal (new Color (0.2f, 0.2f, 0.2f, 1), Get<Image> ("ChickFood").color);
		Walk ("W");
		Assert.Equal (Color.white, Get<Image> ("ChickFood").color);
		Assert.True (Get<ParticleSystem> ("LevelEnd").isPlaying);
		Assert.True (Get<Animation> ("TutorialPanel").IsPlaying ("TutorialPanel"));
		Assert.Equal ("chickFood", Sound ("CANVASES_MANAGERS").clip.name);
		Assert.Null (GameObject.Find ("Food"));
	}

	[Fact]
	public void L6_WinTheLevel ()
	{
		// The test starts with 10 saved coins; the win adds the level's 51 to make 61 and unlocks
		// Level_2.
		ObscuredPrefs.SetInt ("Coins", 10);
		Level ();
		Walk ("S");
		// A single S does not win; only the longer walk to the goal shows the win canvas.
		Assert.False (Shown ("GameWonCanvas"));
		Walk ("WWWWWSSSSS");
		Assert.True (Shown ("GameWonCanvas"));
		Assert.Equal ("51", Get<Text> ("CoinAmount").text);
		Assert.Equal ("11", Get<Text> ("EggAmount").text);
		Assert.Equal (61, ObscuredPrefs.GetInt ("Coins"));
		Assert.Equal (11, ObscuredPrefs.GetInt ("Eggs"));
		Assert.Equal (1, ObscuredPrefs.GetInt ("Level_2"));
		Assert.False (Player.GetComponent<PlayerMovement> ().enabled);
		Assert.Null (GameObject.Find ("GameCanvas"));
		Assert.False (EnvironmentInteraction.canTouch);
		Assert.True (Get<AndroidAdMobBanner> ("CANVASES_MANAGERS").enabled);
		Assert.Equal ("gameWin", Sound ("CANVASES_MANAGERS").clip.name);
		Is (new Vector3 (-1, 0, 0), Get<Transform> ("Raft").position);
	}

	[Fact]
	public void L7_DieOnAnObstacle ()
	{
		Level ();
		// This walk rides the raft and ends on an obstacle, and the raft is unparented from the
		// dead player.
		Death ("AWDSD", 0.3f);
		Assert.Null (Get<Transform> ("Raft").parent);
		Assert.True (Player.GetComponent<Player> ().deadSound.isPlaying);
		Assert.True (Player.animation.IsPlaying ("DeadAnimation"));
		// The death writes a screenshot file. The game-over canvas appears only between 1.0 and
		// 1.5 s after the death walk: 0.3 + 0.7 s, then a further 0.5 s.
		string shot = Path.Combine (Application.persistentDataPath, "chickyraft.png");
		Assert.True (File.Exists (shot));
		Engine.Seconds (0.7f);
		Assert.False (Shown ("GameOverCanvas"));
		Engine.Seconds (0.5f);
		Assert.True (Shown ("GameOverCanvas"));
		Assert.Equal (1024, Get<Image> ("SCREENSHOT").sprite.texture.width);
		Assert.Equal ("gameOver", Sound ("CANVASES_MANAGERS").clip.name);
		// Restart reloads the level, and after one frame the camera is back at z = -6.
		Game.RestartLevel ();
		Engine.Run (1);
		Is (-6, Camera.main.transform.position.z);
	}

	[Fact]
	public void L8_KilledByAnAlien ()
	{
		Level ();
		// If the player stands still, the alien reaches them within 10.5 s; Death with no keys
		// only checks what follows.
		Engine.Seconds (10.5f);
		Death ("", 1.5f);
		Assert.True (Player.GetComponent<Player> ().deadSound.isPlaying);
		// This death plays the dead sound but not the water splash.
		Assert.False (Player.GetComponent<Player> ().waterSplash.isPlaying);
		Assert.False (Player.GetComponent<PlayerMovement> ().enabled);
		Assert.True (Shown ("GameOverCanvas"));
	}

	[Fact]
	public void L9_TheUFO ()
	{
		Level ();
		Transform ufo = Get<Transform> ("UFO");
		Engine.Seconds (1);
		// The UFO flies diagonally from (8, 3, 8), moving 0.7071 per second on both x and z, which
		// is one unit per second along the diagonal; for example, at time 1 it is near (7.29, 3,
		// 7.29).
		Is (new Vector3 (8 - Time.time * 0.7071f, 3, 8 - Time.time * 0.7071f), ufo.position);
		Engine.Seconds (9.5f);
		// By 10.5 s it has dropped its target and is climbing; it still exists at 13 s and is
		// destroyed by 14 s.
		Assert.Null (UFO.target);
		Assert.True (ufo.position.y > 3);
		Engine.Seconds (2.5f);
		Assert.True (ufo);
		Engine.Seconds (1);
		Assert.Null (GameObject.Find ("UFO"));
		Level ();
		// The second run wins the level first, and after that the UFO no longer moves.
		Walk ("WWWWSSSSS");
		Vector3 stopped = Get<Transform> ("UFO").position;
		Engine.Seconds (1);
		Is (stopped, Get<Transform> ("UFO").position);
	}

	[Fact]
	public void L10_PauseAndResume ()
	{
		Level ();
		Game.PauseGame ();
		Assert.True (Shown ("PausedCanvas"));
		// The pause panel animates for between 0.3 and 0.6 s while time still runs; only after
		// that are its buttons enabled and the time scale frozen at 0.
		Assert.True (Get<Animation> ("PausedPanel").IsPlaying ("GameOverAnim"));
		Engine.Seconds (0.3f);
		Assert.False (Get<Button> ("RESUME").interactable || Get<Button> ("PAUSETOMENU").interactable);
		Assert.Equal (1, Time.timeScale);
		Engine.Seconds (0.3f);
		Assert.True (Get<Button> ("RESUME").interactable);
		Assert.True (Get<Button> ("PAUSETOMENU").interactable);
		Assert.False (Get<Button> ("PauseButton").interactable);
		Assert.Equal (0, Time.timeScale);
		// Resume restores the time scale at once and plays the same animation backward at speed
		// -1. The canvas is hidden and the pause button enabled again a few frames later.
		Game.ResumeGame ();
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (-1, Get<Animation> ("PausedPanel")["GameOverAnim"].speed);
		Engine.Run (4);
		Assert.True (Get<Button> ("PauseButton").interactable);
		Assert.False (Shown ("PausedCanvas"));
	}

	[Fact]
	public void L11_LeaveOrGoOn ()
	{
		Level ();
		// Time is frozen first to show that restarting and quitting both put the scale back to 1.
		Time.timeScale = 0;
		Game.RestartLevel ();
		Assert.Equal ("Level_1", Application.loadedLevelName);
		Assert.Equal (1, Time.timeScale);
		Game.NextLevel ();
		Assert.Equal ("Level_2", Application.loadedLevelName);
		// Level_9 and Level_18 are the last of their sets, so NextLevel from either one goes to
		// the main menu.
		Game.LoadLevel ("Level_9");
		Game.NextLevel ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Level ("Level_18");
		Game.NextLevel ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Level ("Level_5");
		Time.timeScale = 0;
		Game.QuitToMenu ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void L12_ShareTheDeath ()
	{
		Level ();
		// Sharing after a death logs, for each of the two share targets, the message together with
		// the 1024 by 1024 screenshot.
		Death ("D", 2);
		Game.ShareToFB ();
		Game.ShareToTwitter ();
		Assert.Contains ("Share to facebook.katana: I just died on Chicky Raft! Think you can do better? with a 1024x1024 image", Debug.log);
		Assert.Contains ("Share to twi: I just died on Chicky Raft! Think you can do better? with a 1024x1024 image", Debug.log);
	}

	[Fact]
	public void L13_LevelLighting ()
	{
		Level ();
		// By day, Level_1's sun points down about 40 degrees (sin 40° ≈ 0.643), and the chick
		// light is off.
		Is (new Vector3 (0, -0.643f, 0.766f), Get<Transform> ("TheSun").rotation * Vector3.forward);
		Is (0, Get<Light> ("ChickLight").intensity);
		// Night needs both the bought pref and the static flag; with both set, the sun drops to
		// 0.2, the chick light rises to 8 and ambient light falls to 0.1.
		ObscuredPrefs.SetBool ("NightMode", true);
		GameManager.nightMode = true;
		Level ();
		Is (0.2f, Get<Light> ("TheSun").intensity);
		Is (8, Get<Light> ("ChickLight").intensity);
		Is (0.1f, RenderSettings.ambientLight.r);
		GameManager.nightMode = false;
		// With the pref still set but the flag off, the sun is back at full intensity and points
		// along +x. Some levels set their own intensity, such as 0.7 for Level_10 and Level_18.
		Level ();
		Is (1, Get<Light> ("TheSun").intensity);
		Assert.True ((Get<Transform> ("TheSun").rotation * Vector3.forward).x > 0.5f);
		foreach ((string level, float intensity) in new[] { ("Level_9", 1f), ("Level_10", 0.7f), ("Level_18", 0.7f), ("Endless", 1f) })
		{
			Level (level);
			Is (intensity, Get<Light> ("TheSun").intensity);
		}
	}

	[Fact]
	public void L14_LevelAds ()
	{
		// Scenes.Play starts from the level itself, and the banner and the interstitial stay off
		// until the first death.
		Scenes.Play ("Level_1");
		AndroidAdMobBanner banner = Get<AndroidAdMobBanner> ("CANVASES_MANAGERS");
		AndroidAdMobBannerInterstitial interstitial = Get<AndroidAdMobBannerInterstitial> ("CANVASES_MANAGERS");
		Assert.False (banner.enabled || interstitial.enabled);
		Death ("D", 2);
		Assert.True (banner.enabled && interstitial.enabled);
		// The video zone is logged once. After a restart and a second death the interstitial is on
		// again, but no second video is shown.
		Assert.Single (Debug.log, "Ad video shown: defaultVideoAndPictureZone");
		Game.RestartLevel ();
		Engine.Run (1);
		Death ("D", 2);
		Assert.True (Get<AndroidAdMobBannerInterstitial> ("CANVASES_MANAGERS").enabled);
		Assert.Single (Debug.log, "Ad video shown: defaultVideoAndPictureZone");
	}

	[Fact]
	public void L15_BabyChicks ()
	{
		// The level is loaded without the extra frame that Level adds, so start is the chick's
		// first position.
		Application.LoadLevel ("Level_1");
		Transform chick = Get<Transform> ("BabyChick");
		Vector3 start = chick.position;
		Engine.Seconds (1);
		Vector3 first = chick.position;
		// The chick hops one cell within its first second, and by 8 s its chirp is playing at a
		// pitch between 0.8 and 1.2.
		Is (1, Vector3.Distance (start, first));
		Engine.Seconds (7);
		AudioSource chirp = chick.GetComponent<AudioSource> ();
		Assert.True (chirp.isPlaying);
		Assert.InRange (chirp.pitch, 0.8f, 1.2f);
		Assert.StartsWith ("Peep_", chirp.clip.name);
		// Waits frame by frame for the next hop, capped at 20 s; the hop must come between 5 and
		// 19.2 s.
		while (chick.position == first && Time.time < 20)
		{
			Engine.Run (1);
		}
		Assert.InRange (Time.time, 5, 19.2f);
		Engine.Seconds (0.5f);
		Is (1, Vector3.Distance (first, chick.position));
		// Its lane's fences block half of its picks, and it still hops after each wait.
		for (int hop = 0; hop < 15; hop++)
		{
			first = chick.position;
			float landed = Time.time;
			// Each later hop must begin within 19 s of the last landing and move exactly one cell.
			while (chick.position == first && Time.time < landed + 19)
			{
				Engine.Run (1);
			}
			Engine.Seconds (0.5f);
			Is (1, Vector3.Distance (first, chick.position));
		}
	}

	[Fact]
	public void L16_ChickLight ()
	{
		Level ();
		Walk ("WD");
		Vector3 light = Get<Transform> ("ChickLight").position;
		// The chick light follows the player at a height of 3.
		Is (new Vector3 (Player.transform.position.x, 3, Player.transform.position.z), light);
	}

	[Fact]
	public void L17_Music ()
	{
		MainMenu menu = Menu ();
		AudioSource music = Get<AudioSource> ("MUSIC_MANAGER");
		// Each track's start is taken one frame back, at the moment the volume first rose above 0.
		for (float start = 0, track = 0; track < 5; track++, start = Time.time - Time.deltaTime)
		{
			// The fade begins 5 s before a track ends; for example, a 60 s clip that started at 0
			// begins to fade at 55.
			float fade = start + music.clip.length - 5;
			while (Time.time < fade - 0.1f)
			{
				float last = music.volume;
				Engine.Run (1);
				Assert.True (music.volume >= last, "faded at " + Time.time);
			}
			// Before the fade the volume only rises, reaching 0.2. It then falls to 0 within about
			// 4.9 s, and the next track starts between 5 and 5.1 s after the fade began.
			Is (0.2f, music.volume);
			Engine.Seconds (0.2f);
			Assert.True (music.volume < 0.2f);
			Engine.Seconds (4.7f);
			Assert.Equal (0, music.volume);
			while (music.volume == 0)
			{
				Engine.Run (1);
			}
			Assert.InRange (Time.time, fade + 5, fade + 5.1f);
		}
		Engine.Seconds (4.5f);
		// Turning music off and on again within a second keeps the volume at 0.2 for the next ten
		// seconds; turning it off for good drops it to 0 within 12 s.
		menu.ToggleMusic ();
		Engine.Seconds (1);
		menu.ToggleMusic ();
		Engine.Seconds (4.5f);
		Is (0.2f, music.volume);
		Engine.Seconds (5);
		Is (0.2f, music.volume);
		menu.ToggleMusic ();
		Engine.Seconds (12);
		Assert.Equal (0, music.volume);
		Assert.False (MusicManager.musicOn);
	}

	[Fact]
	public void L18_SoundEffects ()
	{
		Menu ();
		SoundManager sound = Get<SoundManager> ("AUDIO MANAGERS");
		foreach ((string play, string clip, float volume, float low, float high) in new[] {
			("PlayCoin", "coin", 0.2f, 0.8f, 1.2f), ("PlayEgg", "egg", 1, 0.8f, 1.2f), ("PlayGoldEgg", "goldEgg", 0.3f, 0.8f, 1.2f),
			("PlayEggDoor", "eggDoor", 1, 0.8f, 1.2f), ("PlayFoundEgg", "foundEgg", 1, 1, 1), ("PlayChickFood", "chickFood", 0.3f, 1, 1),
			("PlayStone", "stone", 1, 0.9f, 1.1f), ("PlayGameWin", "gameWin", 1, 1, 1), ("PlayGameOver", "gameOver", 0.7f, 1, 1),
			("PlayChick", "chickTouch", 1, 0.8f, 1.2f), ("PlaySheep", "sheepTouch", 0.2f, 1.2f, 1.7f), ("PlaySheepExplode", "sheepExplode", 0.2f, 1.2f, 1.7f),
			("PlayAlien", "alien", 1, 1, 1), ("PlayButton", "buttonClick", 1, 1, 1) })
		{
			// isPlaying and pitch are reset first so each case proves that the call itself started
			// the clip and set the pitch; 5 lies outside every range.
			sound.soundFX.isPlaying = false;
			sound.soundFX.pitch = 5;
			// Each method is looked up by name through reflection, so a renamed method makes
			// GetMethod return null and Invoke throw.
			typeof (SoundManager).GetMethod (play).Invoke (sound, null);
			Assert.Equal (clip, sound.soundFX.clip.name);
			Is (volume, sound.soundFX.volume);
			Assert.InRange (sound.soundFX.pitch, low, high);
			Assert.True (sound.soundFX.isPlaying);
		}
	}

	[Fact]
	public void L19_CombineMeshes ()
	{
		Level ();
		Component[] filters = Get<Transform> ("Props").GetComponentsInChildren (typeof (MeshFilter));
		// Every original filter under Props has its renderer off, and exactly one combined mesh is
		// left for each material.
		Assert.All (filters.Where (f => f.name != "Combined mesh"), f => Assert.False (f.renderer.enabled));
		MeshFilter wood = (MeshFilter)filters.Single (f => f.name == "Combined mesh" && f.renderer.material.name == "Wood");
		MeshFilter leaves = (MeshFilter)filters.Single (f => f.name == "Combined mesh" && f.renderer.material.name == "Leaves");
		// Wood merges three source meshes with four vertices and one triangle each. Their indices
		// are shifted by 4 and 8, so 0,1,2 also appears as 4,5,6 and 8,9,10.
		Assert.Equal (12, wood.mesh.vertices.Length);
		Assert.Equal (new[] { 0, 1, 2, 4, 5, 6, 8, 9, 10 }, wood.mesh.triangles);
		// The leaves mesh comes from one source with the triangle 0,2,3, and its second vertex is
		// at (4, 0, 1).
		Is (new Vector3 (4, 0, 1), leaves.mesh.vertices[1]);
		Assert.Equal (new[] { 0, 2, 3 }, leaves.mesh.triangles);
	}

	[Fact]
	public void L20_ScrollTextures ()
	{
		Level ();
		Engine.Seconds (1.5f);
		Material x = Get<Renderer> ("WaterX").sharedMaterial;
		Material y = Get<Renderer> ("WaterY").sharedMaterial;
		// WaterX scrolls x at 0.25 per second and WaterY scrolls y at 0.5, each wrapped into [0,
		// 1); for example, at 1.5 s x is 0.375 and y is 0.75. The other axis keeps its fixed
		// offset.
		Is (0.25f, x.GetTextureOffset ("_MainTex").y);
		Is (0.5f, y.GetTextureOffset ("_MainTex").x);
		Is (Mathf.Repeat (Time.time * 0.25f, 1), x.GetTextureOffset ("_MainTex").x);
		Is (Mathf.Repeat (Time.time * 0.5f, 1), y.GetTextureOffset ("_MainTex").y);
		Engine.Seconds (1);
		Is (Mathf.Repeat (Time.time * 0.5f, 1), y.GetTextureOffset ("_MainTex").y);
		// Quitting to the menu resets the scrolled axes of the shared materials to 0 and leaves
		// the fixed 0.5 alone.
		Game.QuitToMenu ();
		Is (0, x.GetTextureOffset ("_MainTex").x);
		Is (0, y.GetTextureOffset ("_MainTex").y);
		Is (0.5f, y.GetTextureOffset ("_MainTex").x);
	}

	[Fact]
	public void L21_TimedRemoval ()
	{
		Level ();
		Walk ("W");
		GameObject effect = GameObject.Find ("CoinEffect(Clone)");
		// At time scale 0 the effect survives two seconds; removal follows scaled time and happens
		// within one second once the scale is back at 1.
		Time.timeScale = 0;
		Engine.Seconds (2);
		Assert.True (effect);
		Time.timeScale = 1;
		Engine.Seconds (1);
		Assert.False (effect);
	}

	[Fact]
	public void L22_Turn ()
	{
		Level ();
		Engine.Seconds (1);
		// The windmill turns 30 degrees per second about y; for example, at 1 s its forward is
		// (sin 30°, 0, cos 30°) = (0.5, 0, 0.866).
		double angle = 30 * Time.time * Math.PI / 180;
		Is (new Vector3 ((float)Math.Sin (angle), 0, (float)Math.Cos (angle)), Facing (GameObject.Find ("Windmill")));
	}

	[Fact]
	public void L23_Language ()
	{
		// The first run takes French from the system language and saves it, so a German system
		// language later does not override the saved choice.
		Application.systemLanguage = SystemLanguage.French;
		Level ("RPS_Intro");
		Language language = Get<Language> ("Language");
		Assert.Equal ("French", language.GetLanguage ());
		Application.systemLanguage = SystemLanguage.German;
		Level ("RPS_Intro");
		Assert.Equal ("French", ObscuredPrefs.GetString ("currentLanguage"));
		language = Get<Language> ("Language");
		language.SetLanguage ("German");
		Assert.Equal ("German", language.GetLanguage ());
		// GetString falls back to English for a language without the key, such as Italian or
		// French here, and returns the key itself when no text exists.
		Assert.Equal ("SCHATTEN", language.GetString ("shadows", "German"));
		Assert.Equal ("SHADOWS", language.GetString ("shadows", "Italian"));
		Assert.Equal ("LEVEL FAILED!", language.GetString ("levelfailed", "French"));
		Assert.Equal ("no_such_key", language.GetString ("no_such_key", "English"));
	}
}
