/*
 * Covers the branches the level and menu tests rely on: which win opens which level, the one-way
 * barrier, death sounds by level, bought ad removal, sign-in on demand, and the coin and chance
 * limits on purchases. Loops that seed prefs call Engine.Reset before each case so that one case's
 * prefs do not leak into the next.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class Rules : Afresh
{
	[Fact]
	public void ScoreManagerUnlocksByLevel ()
	{
		// Winning Level_9 opens no level but grants the Set 2 chance and FarmLands. Winning
		// Level_18 sets Desert and opens Level_19. No win here opens Level_10.
		foreach ((string level, string opened) in new[] { ("Level_4", "Level_5"), ("Level_9", null), ("Level_17", "Level_18"), ("Level_18", "Level_19") })
		{
			Engine.Reset ();
			Level (level);
			ScoreManager.GameWon ();
			Assert.Equal (level == "Level_9", ObscuredPrefs.GetBool ("CanGetSet2") && ObscuredPrefs.GetBool ("FarmLands"));
			Assert.Equal (level == "Level_18", ObscuredPrefs.GetBool ("Desert"));
			Assert.Equal (0, ObscuredPrefs.GetInt ("Level_10"));
			Assert.Equal (opened == null ? 0 : 1, ObscuredPrefs.GetInt (opened ?? "Level_10"));
		}
	}

	[Fact]
	public void BarrierBlocksOneWayOnly ()
	{
		Level ();
		// The fifth W is blocked, which leaves z = 4. From the next lane the player can pass the
		// barrier and then step back across it at z = 6.
		Walk ("WWWWW");
		Is (new Vector3 (0, 0, 4), Player.transform.position);
		Walk ("DW");
		Is (new Vector3 (1, 0, 5), Player.transform.position);
		Walk ("WA");
		Is (new Vector3 (0, 0, 6), Player.transform.position);
	}

	[Fact]
	public void DeathSoundsByLevelRange ()
	{
		foreach ((string level, string keys, bool dead, bool splash) in new[] {
			("Level_1", "D", true, false), ("Level_9", "WD", false, true), ("Level_10", "D", false, true), ("Level_18", "WD", true, false), ("Endless", "D", false, false) })
		{
			Level (level);
			Walk (keys);
			Player player = Player.GetComponent<Player> ();
			Assert.Equal ((dead, splash), (player.deadSound.isPlaying, player.waterSplash.isPlaying));
		}
	}

	[Fact]
	public void NoAdsOnceBought ()
	{
		// With Ads owned, neither a win nor a death turns on a banner, and no video is logged even
		// though canWatchAds is true.
		ObscuredPrefs.SetBool ("Ads", true);
		GameManager.canWatchAds = true;
		Level ();
		Walk ("WWWWSSSSS");
		Assert.False (Get<AndroidAdMobBanner> ("CANVASES_MANAGERS").enabled);
		Level ();
		Death ("D", 2);
		Assert.False (Get<AndroidAdMobBanner> ("CANVASES_MANAGERS").enabled || Get<AndroidAdMobBannerInterstitial> ("CANVASES_MANAGERS").enabled);
		Assert.DoesNotContain (Debug.log, l => l.StartsWith ("Ad video"));
	}

	[Fact]
	public void SignInWhenNeeded ()
	{
		// With FTCheck already set, no sign-in starts on load; asking for achievements starts it,
		// and the list is logged three frames later.
		ObscuredPrefs.SetBool ("FTCheck", true);
		MainMenu menu = Menu ();
		Engine.Run (3);
		Assert.Equal (GPConnectionState.STATE_UNCONFIGURED, GooglePlayConnection.state);
		menu.LoadAchievements ();
		Assert.DoesNotContain (Debug.log, l => l.StartsWith ("Achievements unlocked"));
		Engine.Run (3);
		Assert.Contains (Debug.log, l => l.StartsWith ("Achievements unlocked: YOUR_ACHIEVEMENT_ID_SIGNED_IN"));
		Engine.Reset ();
		ObscuredPrefs.SetBool ("FTCheck", true);
		menu = Menu ();
		// BuyAll also signs in and connects billing first, so no failure message is logged.
		menu.BuyAll ();
		Engine.Run (5);
		Assert.Equal (GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		Assert.True (AndroidInAppPurchaseManager.instance.IsConnectd);
		Assert.DoesNotContain (Debug.log, l => l.StartsWith ("Message"));
	}

	[Fact]
	public void UnlockSet2NeedsTheChanceAnd100Coins ()
	{
		// Either missing condition blocks the unlock: no chance with 150 coins, or the chance with
		// only 99 coins. The button can be clicked only when the chance is set.
		foreach ((bool chance, int coins) in new[] { (false, 150), (true, 99) })
		{
			Engine.Reset ();
			ObscuredPrefs.SetBool ("CanGetSet2", chance);
			ObscuredPrefs.SetInt ("Coins", coins);
			Menu ().UnlockSet_2 ();
			Assert.Equal (chance, Get<UnityEngine.UI.Button> ("UNLOCKSET_2").interactable);
			Assert.False (ObscuredPrefs.GetBool ("Set2"));
			Assert.NotNull (GameObject.Find ("UNLOCKSET_2"));
			Assert.False (Get<UnityEngine.UI.Button> ("LEVEL_10").interactable);
		}
	}

	[Fact]
	public void NightModeNeeds200CoinsAndIsNightOnlyOnceBought ()
	{
		ObscuredPrefs.SetInt ("Coins", 199);
		MainMenu menu = Menu ();
		// 199 coins is one short of the 200 price, and toggling night mode without owning it
		// leaves the day light at 1.
		menu.BuyNightMode ();
		Assert.Equal (199, ObscuredPrefs.GetInt ("Coins"));
		Assert.False (ObscuredPrefs.GetBool ("NightMode"));
		menu.ToggleNightMode ();
		Assert.False (GameManager.nightMode);
		Is (1, Get<Light> ("TheSun").intensity);
	}
}
