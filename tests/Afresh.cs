/*
 * Sets up every test and gives the tests their shared helpers. The constructor resets the engine
 * and the static flags that scripts read at start-up. Dispose fails the test if any logged line
 * begins with "Exception". The helpers find objects by name, load a level and run one frame, send
 * keys one step each, and compare floats and vectors within 0.01.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// What every test shares: the engine's stand-in is one for the process, so each test starts it afresh with the
// example's scenes; then loads scenes, walks, and reads what the scripts changed. No script may throw on the way.
public class Afresh : IDisposable
{
	public Afresh ()
	{
		// Static fields stay alive across scene loads, so each one is set back here; otherwise a
		// value left by one test would carry into the next.
		Engine.Reset ();
		Scenes.Use ();
		PlayerSpawner.playerSelected = 0;
		GameManager.nightMode = false;
		GameManager.canWatchAds = false;
		MusicManager.musicOn = true;
		ObscuredPrefs.onAlterationDetected = null;
		EnvironmentInteraction.canTouch = true;
	}

	public void Dispose ()
	{
		// Runs after each test, so a script exception logged at any point fails the test even when
		// all its asserts passed.
		Assert.DoesNotContain (Debug.log, l => l.StartsWith ("Exception"));
	}

	internal static T Get<T> (string name) where T : Component
	{
		return GameObject.Find (name).GetComponent<T> ();
	}

	internal static GameObject Player { get { return GameObject.FindGameObjectWithTag ("Player"); } }

	internal static GameManager Game { get { return Get<GameManager> ("CANVASES_MANAGERS"); } }

	internal static AudioSource Sound (string name)
	{
		return Get<SoundManager> (name).soundFX;
	}

	internal static bool Shown (string canvas)
	{
		return Get<Canvas> (canvas).enabled;
	}

	internal static void Level (string name = "Level_1")
	{
		Application.LoadLevel (name);
		// Runs one frame so that the loaded scene has updated before the caller reads it.
		Engine.Run (1);
	}

	internal static MainMenu Menu ()
	{
		Application.LoadLevel ("MainMenu");
		return Get<MainMenu> ("MainMenu");
	}

	internal static void Walk (string keys)
	{
		foreach (char key in keys)
		{
			// Each character must be a KeyCode name such as "W"; Enum.Parse throws on anything
			// else.
			Scenes.Step ((KeyCode)Enum.Parse (typeof (KeyCode), key.ToString ()));
		}
	}

	internal static void Is (float expected, float actual)
	{
		// The tolerance is 0.01 either way; for example, an expected 2 accepts anything from 1.99
		// to 2.01.
		Assert.InRange (actual, expected - 0.01f, expected + 0.01f);
	}

	internal static void Is (Vector3 expected, Vector3 actual)
	{
		Assert.True (Vector3.Distance (expected, actual) < 0.01f, expected + " != " + actual);
	}

	internal static Vector3 Facing (GameObject go)
	{
		return go.transform.rotation * Vector3.forward;
	}

	internal static void Death (string keys, float seconds)
	{
		Walk (keys);
		Assert.False (Player.GetComponent<PlayerMovement> ().enabled);
		Assert.False (Player.collider.enabled);
		Engine.Seconds (seconds);
	}
}
