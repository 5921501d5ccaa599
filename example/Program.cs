using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

// The start: does the engine's part. It loads RPS_Intro, goes on to MainMenu, opens the level selection and starts
// Level_1 with the menu's buttons, then walks the route given as letters W, A, S and D (by default one that picks up
// the coin, the egg, the gold egg and the food and wins), printing the player's position and the HUD after each move.
public static class Program
{
	public static void Main (string[] args)
	{
		Scenes.Use ();
		Application.LoadLevel ("RPS_Intro");
		Engine.Run (10);
		Scenes.Play ("Level_1");
		Text coins = GameObject.Find ("CoinsText").GetComponent<Text> ();
		Text eggs = GameObject.Find ("EggsText").GetComponent<Text> ();
		Image food = GameObject.Find ("ChickFood").GetComponent<Image> ();
		Transform player = GameObject.FindGameObjectWithTag ("Player").transform;
		string route = args.Length > 0 ? args[0] : "WWWWSSSSS";
		foreach (char move in route.ToUpperInvariant ())
		{
			Scenes.Step ((KeyCode)Enum.Parse (typeof (KeyCode), move.ToString ()));
			Console.WriteLine ("{0}: player at {1}, coins {2}, eggs {3}, food {4}, camera size {5:F1}", move, player.position, coins.text, eggs.text, food.color.r == 1 ? "yes" : "no", Camera.main.orthographicSize);
		}
		Engine.Seconds (2);
		bool won = GameObject.Find ("GameWonCanvas").GetComponent<Canvas> ().enabled;
		bool lost = GameObject.Find ("GameOverCanvas").GetComponent<Canvas> ().enabled;
		Console.WriteLine (won ? "Level won" : lost ? "Level lost" : "Level still running");
		Console.WriteLine ("Saved: coins {0}, eggs {1}, Level_2 open {2}", ObscuredPrefs.GetInt ("Coins"), ObscuredPrefs.GetInt ("Eggs"), ObscuredPrefs.GetInt ("Level_2") == 1);
	}
}
