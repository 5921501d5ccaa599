/*
 * Checks the main menu's scripts. Each test seeds ObscuredPrefs before Menu() loads the scene,
 * then calls MainMenu methods directly. It reads back prefs, UI state, static flags and the log.
 * Some tests run a few frames so that start-up work such as sign-in or a store check can finish
 * first.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main menu's jobs, M1 to M13.
public class MenuJobs : Afresh
{
	static bool Active (string name)
	{
		// GameObject.Find returns only active objects, so this tells whether a panel is shown.
		return GameObject.Find (name) != null;
	}

	static bool Unlocked (string achievement)
	{
		// An achievement counts as unlocked once its id is in the manager's list.
		return GooglePlayManager.instance.achievements.Contains (achievement);
	}

	[Fact]
	public void M1_MenuStart ()
	{
		ObscuredPrefs.SetInt ("Coins", 120);
		ObscuredPrefs.SetInt ("Eggs", 7);
		// PlayerSelected 1 makes the rooster the chosen character and copies it into the spawner's
		// static field.
		ObscuredPrefs.SetInt ("PlayerSelected", 1);
		ObscuredPrefs.SetInt ("Level_2", 1);
		ObscuredPrefs.SetBool ("Set2", true);
		ObscuredPrefs.SetInt ("Level_10", 1);
		ObscuredPrefs.SetBool ("NightMode", true);
		ObscuredPrefs.SetBool ("NightModeOn", true);
		ObscuredPrefs.SetBool ("Shadows", true);
		ObscuredPrefs.SetBool ("BatteryMode", true);
		MainMenu menu = Menu ();
		Assert.Equal ("120", Get<Text> ("MyCoins").text);
		Assert.Equal ("7", Get<Text> ("MyEggs").text);
		Assert.True (menu.roosterSelected.GetComponent<Image> ().enabled);
		Assert.False (menu.chickSelected.GetComponent<Image> ().enabled);
		Assert.Equal (1, PlayerSpawner.playerSelected);
		Assert.True (Get<Button> ("LEVEL_2").interactable);
		// A locked level is faded green at alpha 0.2 and cannot be clicked. Level_10, unlocked
		// through Set2, shows full yellow, while Level_11 stays locked.
		Assert.Equal (new Color (0, 1, 0, 0.2f), Get<Image> ("LEVEL_3").color);
		Assert.False (Get<Button> ("LEVEL_3").interactable);
		Assert.Equal (new Color (1, 1, 0, 1), Get<Image> ("LEVEL_10").color);
		Assert.False (Get<Button> ("LEVEL_11").interactable);
		Assert.False (Active ("UNLOCKSET_2"));
		// Set 2 is already bought, so its unlock button is gone, while the button for set 3 is
		// still shown.
		Assert.True (Active ("UNLOCKSET_3"));
		Assert.Equal (menu.nightModeBought, Get<Image> ("NightMode").sprite);
		Is (0.2f, Get<Light> ("TheSun").intensity);
		// The Shadows pref turns shadows off (distance 0), and BatteryMode caps the frame rate at
		// 30.
		Assert.Equal (0, QualitySettings.shadowDistance);
		Assert.Equal (30, Application.targetFrameRate);
		Assert.True (Get<AudioSource> ("MUSIC_MANAGER").isPlaying);
		Assert.Equal (1, AudioListener.volume);
		Assert.False (Shown ("CheatedCanvas"));
		Assert.False (Active ("LevelSelectionCanvasPanel") || Active ("OptionsCanvasPanel") || Active ("InventoryPanel") || Active ("WatchAdsCanvas"));
		Assert.True (Active ("MainCanvasPanel"));
	}

	[Fact]
	public void M2_MoveBetweenPanels ()
	{
		MainMenu menu = Menu ();
		foreach ((string button, string opened, string left) in new[] {
			("LoadLEVELSELECTION", "LevelSelectionCanvasPanel", "MainCanvasPanel"), ("LevelSelectionToMenu", "MainCanvasPanel", "LevelSelectionCanvasPanel"),
			("LoadOPTIONS", "OptionsCanvasPanel", "MainCanvasPanel"), ("OptionsToMenu", "MainCanvasPanel", "OptionsCanvasPanel"),
			("ShowCredits", "CreditsPanel", "MainCanvasPanel"), ("CreditsToMenu", "MainCanvasPanel", "CreditsPanel"),
			("LoadINVENTORY", "InventoryPanel", "MainCanvasPanel"), ("WatchAds", "WatchAdsCanvas", "InventoryPanel"),
			("AdsToMenu", "InventoryPanel", "WatchAdsCanvas"), ("BuyAllCanvas", "BuyAllPanel", "InventoryPanel"),
			("CloseBuyAllPanel", "InventoryPanel", "BuyAllPanel"), ("InventoryToMenu", "MainCanvasPanel", "InventoryPanel"),
			("LoadLEVELSELECTION", "LevelSelectionCanvasPanel", "MainCanvasPanel"), ("GoToBuyAllCanvas", "BuyAllPanel", "LevelSelectionCanvasPanel") })
		{
			// Each panel method is looked up by name. One frame later both the new and the old
			// panel are active while the new one plays MainCanvasAnim backward, and 0.1 s later
			// the old one is gone.
			typeof (MainMenu).GetMethod (button).Invoke (menu, null);
			Engine.Run (1);
			Assert.True (Active (opened) && Active (left), button);
			Animation animation = Get<Animation> (opened);
			Assert.True (animation.IsPlaying ("MainCanvasAnim") && animation["MainCanvasAnim"].speed == -1, button);
			Engine.Seconds (0.1f);
			Assert.False (Active (left), button);
		}
	}

	[Fact]
	public void M3_ChooseACharacter ()
	{
		MainMenu menu = Menu ();
		// Choosing the rooster and then the penguin leaves only the penguin's mark on and saves 3,
		// so the next level spawns the penguin.
		menu.SelectPlayer (1);
		menu.SelectPlayer (3);
		Assert.True (menu.penguinSelected.GetComponent<Image> ().enabled);
		Assert.False (menu.chickSelected.GetComponent<Image> ().enabled || menu.roosterSelected.GetComponent<Image> ().enabled);
		Assert.Equal (3, ObscuredPrefs.GetInt ("PlayerSelected"));
		menu.LoadLevel ("Level_1");
		Assert.Equal ("Player_Penguin(Clone)", Player.name);
	}

	[Fact]
	public void M4_OpenLevelSet2 ()
	{
		// Set 2 needs the CanGetSet2 chance and 100 coins. Buying it opens Level_10 at once, and
		// it stays open after the menu is loaded again.
		ObscuredPrefs.SetBool ("CanGetSet2", true);
		ObscuredPrefs.SetInt ("Coins", 100);
		MainMenu menu = Menu ();
		Assert.False (Get<Button> ("LEVEL_10").interactable);
		Assert.True (Get<Button> ("UNLOCKSET_2").interactable);
		menu.UnlockSet_2 ();
		Assert.True (ObscuredPrefs.GetBool ("Set2"));
		Assert.Equal (1, ObscuredPrefs.GetInt ("Level_10"));
		Assert.True (Get<Button> ("LEVEL_10").interactable);
		Assert.False (Active ("UNLOCKSET_2"));
		Menu ();
		Assert.True (Get<Button> ("LEVEL_10").interactable);
	}

	[Fact]
	public void M5_NightMode ()
	{
		ObscuredPrefs.SetInt ("Coins", 250);
		MainMenu menu = Menu ();
		// Night mode costs 200, so 250 coins leaves 50. A second purchase with 450 coins charges
		// nothing because night mode is already owned.
		menu.BuyNightMode ();
		Assert.Equal (50, ObscuredPrefs.GetInt ("Coins"));
		Assert.Equal ("50", Get<Text> ("MyCoins").text);
		Assert.True (ObscuredPrefs.GetBool ("NightMode"));
		Assert.Equal (menu.nightModeBought, Get<Image> ("NightMode").sprite);
		menu.ToggleNightMode ();
		Assert.True (GameManager.nightMode && ObscuredPrefs.GetBool ("NightModeOn"));
		Is (0.2f, Get<Light> ("TheSun").intensity);
		Is (0.1f, RenderSettings.ambientLight.g);
		// ToggleDayMode clears both the static flag and the saved pref and sets the sun back to 1.
		menu.ToggleDayMode ();
		Assert.False (GameManager.nightMode || ObscuredPrefs.GetBool ("NightModeOn"));
		Is (1, Get<Light> ("TheSun").intensity);
		ObscuredPrefs.SetInt ("Coins", 450);
		menu.BuyNightMode ();
		Assert.Equal (450, ObscuredPrefs.GetInt ("Coins"));
	}

	[Fact]
	public void M6_RewardedVideo ()
	{
		// The fifth watched ad earns the achievement and resets the counter to 0; the reward is 50
		// coins and 5 eggs.
		ObscuredPrefs.SetInt ("AdsWatched", 4);
		MainMenu menu = Menu ();
		menu.ShowAd ();
		Assert.Equal (50, ObscuredPrefs.GetInt ("Coins"));
		Assert.Equal (5, ObscuredPrefs.GetInt ("Eggs"));
		Assert.Equal ("50", Get<Text> ("MyCoins").text);
		Assert.Equal ("5", Get<Text> ("MyEggs").text);
		Assert.True (menu.gotRewardAnim.isPlaying);
		Assert.False (menu.adRewardButton.GetComponent<Button> ().interactable);
		Assert.True (Unlocked ("YOUR_ACHIEVEMENT_ID_ADS_WATCHED"));
		Assert.Equal (0, ObscuredPrefs.GetInt ("AdsWatched"));
		// The reward button is now disabled, so a second ShowAd gives nothing and logs no second
		// video.
		menu.ShowAd ();
		Assert.Equal (50, ObscuredPrefs.GetInt ("Coins"));
		Assert.Single (Debug.log, "Ad video shown: rewardedVideoZone");
	}

	[Fact]
	public void M7_Settings ()
	{
		MainMenu menu = Menu ();
		// With no prefs set, shadow distance starts at 30 and the frame rate at 60.
		Assert.Equal (30, QualitySettings.shadowDistance);
		// Shadows, Music and Audio each save true when their feature is turned off, whereas
		// BatteryMode saves true when the 30 fps cap is turned on.
		menu.ToggleShadows ();
		Assert.Equal (0, QualitySettings.shadowDistance);
		Assert.True (Get<Image> ("ShadowsIcon").enabled);
		Assert.True (ObscuredPrefs.GetBool ("Shadows"));
		menu.ToggleMusic ();
		Assert.False (MusicManager.musicOn);
		Assert.Equal (menu.musicOff, Get<Image> ("MusicImage").sprite);
		Assert.True (ObscuredPrefs.GetBool ("Music"));
		menu.ToggleAudio ();
		Assert.True (AudioListener.volume == 0 && AudioListener.pause);
		Assert.Equal (menu.audioOff, Get<Image> ("AudioImage").sprite);
		Assert.True (ObscuredPrefs.GetBool ("Audio"));
		Assert.Equal (60, Application.targetFrameRate);
		menu.ToggleBattery ();
		Assert.Equal (30, Application.targetFrameRate);
		Assert.Equal (menu.batteryOn, Get<Image> ("BatteryImage").sprite);
		Assert.True (ObscuredPrefs.GetBool ("BatteryMode"));
		menu.ToggleShadows ();
		menu.ToggleMusic ();
		menu.ToggleAudio ();
		// Toggling the three a second time restores their defaults and clears the Shadows pref.
		Assert.True (QualitySettings.shadowDistance == 30 && MusicManager.musicOn && AudioListener.volume == 1);
		Assert.False (Get<Image> ("ShadowsIcon").enabled || ObscuredPrefs.GetBool ("Shadows"));
	}

	[Fact]
	public void M8_PlayALevel ()
	{
		Menu ().LoadLevel ("Level_3");
		Assert.Equal ("Level_3", Application.loadedLevelName);
		// Starting a level from the menu turns canWatchAds on, which Afresh sets off.
		Assert.True (GameManager.canWatchAds);
	}

	[Fact]
	public void M9_QuitAndComeBack ()
	{
		MainMenu menu = Menu ();
		// Three frames let the menu's start-up checks run; a normal start leaves
		// LoadFromNotification false.
		Engine.Run (3);
		Assert.False (ObscuredPrefs.GetBool ("LoadFromNotification"));
		// Quitting schedules one reminder 21600 s (six hours) ahead with id 1 and logs Quit. When
		// the menu next opens with launch id 1, the start is marked as coming from the
		// notification.
		menu.QuitGame ();
		Assert.Equal (1, ObscuredPrefs.GetInt ("NotifID"));
		Assert.Single (AndroidNotificationManager.instance.scheduled, "Come back and play with me!: Tap here to play! in 21600 s");
		Assert.Contains ("Quit", Debug.log);
		AndroidNotificationManager.instance.launchNotificationId = 1;
		Menu ();
		Engine.Run (3);
		Assert.True (ObscuredPrefs.GetBool ("LoadFromNotification"));
	}

	[Fact]
	public void M10_SignInAndAchievements ()
	{
		ObscuredPrefs.SetBool ("GoldEgg", true);
		ObscuredPrefs.SetBool ("FarmLands", true);
		ObscuredPrefs.SetInt ("Sheep", 5);
		MainMenu menu = Menu ();
		// Three frames complete sign-in. Achievements are then unlocked from the saved progress,
		// such as the five sheep, but not Desert, whose pref is unset.
		Engine.Run (3);
		Assert.Equal (GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		Assert.True (ObscuredPrefs.GetBool ("LoggedIn") && ObscuredPrefs.GetBool ("FTCheck"));
		Assert.True (Unlocked ("YOUR_ACHIEVEMENT_ID_SIGNED_IN") && Unlocked ("YOUR_ACHIEVEMENT_ID_GOLD_EGG") && Unlocked ("YOUR_ACHIEVEMENT_ID_FARMLANDS") && Unlocked ("YOUR_ACHIEVEMENT_ID_SHEEP"));
		Assert.False (Unlocked ("YOUR_ACHIEVEMENT_ID_DESERT"));
		menu.LoadAchievements ();
		Assert.Contains (Debug.log, l => l.StartsWith ("Achievements unlocked: ") && l.Contains ("YOUR_ACHIEVEMENT_ID_GOLD_EGG"));
	}

	[Fact]
	public void M11_BuyTheFullGame ()
	{
		Menu ();
		// The menu runs five frames once before the purchase. The purchase then fails with code 3,
		// so Ads stays false.
		Engine.Run (5);
		MainMenu menu = Menu ();
		menu.BuyAll ();
		Engine.Run (3);
		Assert.Single (Debug.log, "Message Product Purchase Failed: 3 Billing unavailable, buyall not bought");
		Assert.False (ObscuredPrefs.GetBool ("Ads"));
		// After a reset, a purchase already in the store inventory is restored on the next menu
		// start and sets Ads.
		Engine.Reset ();
		AndroidInAppPurchaseManager.instance.inventory.purchases.Add (MainMenu.BUYALL);
		Menu ();
		Engine.Run (5);
		Assert.True (ObscuredPrefs.GetBool ("Ads"));
	}

	[Fact]
	public void M12_CatchCheating ()
	{
		ObscuredPrefs.SetInt ("Coins", 10);
		MainMenu menu = Menu ();
		// Writing the raw pref behind the obscured Coins value is detected. The next purchase
		// attempt then hides the main canvas, shows the cheated canvas and does not buy.
		PlayerPrefs.SetString ("Coins", "5000");
		menu.BuyNightMode ();
		Assert.False (Shown ("MainCanvas"));
		Assert.True (Shown ("CheatedCanvas"));
		Assert.False (ObscuredPrefs.GetBool ("NightMode"));
	}

	[Fact]
	public void M13_OtherGames ()
	{
		// Opening other games plays the button click and opens an https link.
		Menu ().LoadOtherGames ();
		Assert.Equal ("buttonClick", Sound ("AUDIO MANAGERS").clip.name);
		Assert.Contains (Debug.log, l => l.StartsWith ("OpenURL https://"));
	}
}
