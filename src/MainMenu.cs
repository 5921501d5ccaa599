/*
 * Runs the main menu scene. On load it reads saved settings and progress from ObscuredPrefs,
 * restores the sound, shadow, battery and day/night state, and unlocks level buttons. It then
 * hooks the anti-cheat, notification, sign-in and billing events and deactivates the sub-panels.
 * The public methods are UI button handlers that slide panels in and out through DisplayPanel,
 * spend coins, show rewarded ads and flip settings. Each Toggle method applies the opposite of its
 * flag and inverts the flag before saving it, so Awake inverts the saved value first to reapply
 * it. Sign-in and billing callbacks finish work that a button started before the player was
 * connected, and an owned buy-all product ends in UnlockEverything.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using CodeStage.AntiCheat.ObscuredTypes;
using UnionAssets.FLE;

public class MainMenu : MonoBehaviour {

    /// <summary>
    /// Product SKU for the buy-all purchase; the same string is passed to purchase, matched against
    /// the SKU of completed purchases, and looked up in the owned inventory once store data loads.
    /// </summary>
    public const string BUYALL = "buyall";

    /// <summary>
    /// Set to true at the end of Awake and cleared when an ad reward is paid, so after one reward
    /// ShowAd shows no further ad until the menu loads again.
    /// </summary>
    bool canWatchAd;

    public Animation gotRewardAnim;

    public GameObject adRewardButton;
    GameObject watchAdsCanvas;

	SoundManager sm;

	Ray ray;
	RaycastHit hit;

    Text shadowsText, farmsText, desertText;
    GameObject[] unlockText;
    Text shopText, nightModeText, fullGameText, watchAdsText;
    Text buyAllText, buyAllTitleText;

	GameObject mainCanvas, levelSelectionCanvas, optionsCanvas;
    GameObject buyAllPanel, inventoryCanvas, creditsPanel;

    /// <summary>
    /// After its Toggle method runs, each of these flags holds the inverse of the live state: true
    /// means shadows, music or audio are now off, and that value is what gets saved.
    /// </summary>
    bool toggleShadows = true;
    bool toggleMusic = true;
    bool toggleAudio = true;

    Image nightMode;
    public Sprite nightModeBought, nightModeNotBought;
    bool nightModeToggle;

    Light theSun;
    Text myCoins, myEggs;

    GameObject canvas, cheatedCanvas;

    Image musicImage, audioImage;
    public Sprite musicOn, musicOff;
    MusicManager mm;

    public Sprite audioOn, audioOff;

    /// <summary>
    /// These sizes are used only as loop bounds: set 1 covers LEVEL_1 to LEVEL_9 and set 2 covers
    /// LEVEL_10 to LEVEL_18.
    /// </summary>
    int numberOfLevelsSet1 = 9;
    int numberOfLevelsSet2 = 9;

    Image touchControls, buttonControls;

    Image batteryImage;
    bool toggleBattery;
    
    public Sprite batteryOn, batteryOff;

    int[] levels_set1, levels_set2;

    GameObject unlockSet_2;
    bool levelSet2Unlocked;

    /// <summary>
    /// Saved character index, pushed to PlayerSpawner at load and again by SelectPlayer.
    /// </summary>
    int playerSelected;
    public GameObject chickSelected, roosterSelected, penguinSelected;
    public Image gotRooster, gotPenguin;

    public Sprite buttonSprite;

    void Awake() {
        
        levels_set1 = new int[numberOfLevelsSet1];
        levels_set2 = new int[numberOfLevelsSet2];

        unlockSet_2 = GameObject.Find("UNLOCKSET_2");

        // Must be looked up before the day/night call below, since both ToggleNightMode and
        // ToggleDayMode change this light.
        theSun = GameObject.Find("TheSun").GetComponent<Light>();//SUN
        
        // NightModeOn records whether night lighting was on last time, but ToggleNightMode still
        // changes nothing unless the NightMode purchase flag is set, so the scene keeps its
        // authored lighting in that case.
        if(ObscuredPrefs.GetBool("NightModeOn")) {
			ToggleNightMode();
		} else {
            ToggleDayMode();
        }
        
        sm = GameObject.Find("AUDIO MANAGERS").GetComponent<SoundManager>();

        mm = GameObject.Find("MUSIC_MANAGER").GetComponent<MusicManager>();//MUSIC
		
		mainCanvas = GameObject.Find("MainCanvasPanel");

		levelSelectionCanvas = GameObject.Find("LevelSelectionCanvasPanel");

        optionsCanvas = GameObject.Find("OptionsCanvasPanel");

        creditsPanel = GameObject.Find("CreditsPanel");

        buyAllPanel = GameObject.Find("BuyAllPanel");

        musicImage = GameObject.Find("MusicImage").GetComponent<Image>();
        audioImage = GameObject.Find("AudioImage").GetComponent<Image>();
        
        nightMode = GameObject.Find("NightMode").GetComponent<Image>();

        batteryImage = GameObject.Find("BatteryImage").GetComponent<Image>();

        inventoryCanvas = GameObject.Find("InventoryPanel");
        
        myEggs = GameObject.Find("MyEggs").GetComponent<Text>();
        myCoins = GameObject.Find("MyCoins").GetComponent<Text>();

        myEggs.text = ObscuredPrefs.GetInt("Eggs").ToString();
        myCoins.text = ObscuredPrefs.GetInt("Coins").ToString();

        canvas = GameObject.Find("MainCanvas");
        cheatedCanvas = GameObject.Find("CheatedCanvas");
        // The cheat screen starts hidden and is turned on only by CheatingDetected.
        cheatedCanvas.GetComponent<Canvas>().enabled = false;
        //PLAYER


        playerSelected = ObscuredPrefs.GetInt("PlayerSelected");

        PlayerSpawner.playerSelected = playerSelected;

        // Replays the saved choice so the matching highlight is shown and the value is written
        // back to PlayerSpawner and prefs.
        if(playerSelected == 0) {
            SelectPlayer(0);
        }
        if (playerSelected == 1) {
            SelectPlayer(1);
        }
        if (playerSelected == 2) {
            SelectPlayer(2);
        }
        if (playerSelected == 3) {
            SelectPlayer(3);
        }

        watchAdsCanvas = GameObject.Find("WatchAdsCanvas");

        // Each menu load makes the ad reward button usable again with a solid grey tint; a paid
        // reward in ShowAd greys it out.
        adRewardButton.GetComponent<Button>().interactable = true;
        adRewardButton.GetComponent<Image>().color = new Color (0.3f, 0.3f, 0.3f, 1f);

        //SHADOWS
        ObscuredPrefs.SetFloat("ShadowStrength", QualitySettings.shadowDistance);

        //NIGHTMODE
        if(ObscuredPrefs.GetBool("NightMode")) {
            // The icon shows whether night mode was bought, separately from whether it is
            // currently on.
            nightMode.sprite = nightModeBought;
        } else {
            nightMode.sprite = nightModeNotBought;
        }

        // Level 1 is forced to unlocked so a fresh save always has one playable level.
        ObscuredPrefs.SetInt("Level_1", 1);

        for (int i = 0; i < levels_set1.GetLength(0); i++) {

            GameObject temp_GO = GameObject.Find("LEVEL_" + (i + 1));

            // A flag of 1 shows the button solid green and clickable, and 0 shows it at 0.2 alpha
            // and disabled; any other stored value leaves the button as the scene set it.
            if (ObscuredPrefs.GetInt("Level_" + (i + 1)) == 1 ) {
                temp_GO.GetComponent<Button>().interactable = true;
                temp_GO.GetComponent<Image>().color = new Color(0, 1, 0, 1);
            }
            if(ObscuredPrefs.GetInt("Level_" + (i + 1)) == 0) {
                temp_GO.GetComponent<Button>().interactable = false;
                temp_GO.GetComponent<Image>().color = new Color(0, 1, 0, 0.2f);
            }
        }

        //lock unlock
        if (ObscuredPrefs.GetBool("CanGetSet2")) {
            // CanGetSet2 only makes the unlock button clickable; the coin check for the purchase
            // happens in UnlockSet_2.
            unlockSet_2.GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 1);
            unlockSet_2.GetComponent<Button>().interactable = true;
        } else {
            unlockSet_2.GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 0.5f);
            unlockSet_2.GetComponent<Button>().interactable = false;
        }
        
        for (int i = 0; i < levels_set2.GetLength(0); i++) {

            GameObject temp_GO = GameObject.Find("LEVEL_" + (i + 10));

            // Set 2 levels open only when their own flag is 1 and Set2 is owned. A flag of 1
            // without Set2 matches neither branch and keeps the scene's button state. Example: i =
            // 0 reads Level_10 and finds LEVEL_10.
            if (ObscuredPrefs.GetInt("Level_" + (i + 10)) == 1 && ObscuredPrefs.GetBool("Set2")) {
                temp_GO.GetComponent<Button>().interactable = true;
                temp_GO.GetComponent<Image>().color = new Color(1, 1, 0, 1);
            }
            if (ObscuredPrefs.GetInt("Level_" + (i + 10)) == 0) {
                temp_GO.GetComponent<Button>().interactable = false;
                temp_GO.GetComponent<Image>().color = new Color(1, 1, 0, 0.2f);
            }
        }

        // Once a set is owned, its unlock button is removed from the menu.
        if(ObscuredPrefs.GetBool("Set2")) {
            GameObject.Find("UNLOCKSET_2").SetActive(false);
        }
        if (ObscuredPrefs.GetBool("Set3")) {
            GameObject.Find("UNLOCKSET_3").SetActive(false);
        }

        
        // The saved flag is inverted because ToggleMusic flips it back while applying it. Example:
        // saved false becomes true, ToggleMusic takes its true branch, starts music and saves
        // false again.
        toggleMusic = ObscuredPrefs.GetBool("Music");
        if (toggleMusic == false) {
            toggleMusic = true;
        } else {
            toggleMusic = false;
        }
        ToggleMusic();
		
		// Same inversion: saved true becomes false, so ToggleShadows sets distance 0 and saves
		// true again; it also overwrites the ShadowStrength stored a few lines above with 0 or 30.
		toggleShadows = ObscuredPrefs.GetBool("Shadows");
		if (toggleShadows == false) {
			toggleShadows = true;
		} else {
			toggleShadows = false;
		}
		ToggleShadows();

        // Example: saved true becomes false, ToggleAudio mutes and saves true again.
        toggleAudio = ObscuredPrefs.GetBool("Audio");
        if (toggleAudio == false) {
            toggleAudio = true;
        } else {
            toggleAudio = false;
        }
        ToggleAudio();

        // Example: saved true becomes false, ToggleBattery forces 30 FPS and saves true again.
        toggleBattery = ObscuredPrefs.GetBool("BatteryMode");
        if (toggleBattery == false) {
            toggleBattery = true;
        } else {
            toggleBattery = false;
        }
        ToggleBattery();

        //CheatDetection
        ObscuredPrefs.onAlterationDetected = CheatingDetected;
        
        // Connects to Google Play automatically only on the first launch while the connection is
        // unconfigured; FTCheck is saved at once, so later launches connect only from a button.
        if (ObscuredPrefs.GetBool("FTCheck") == false && GooglePlayConnection.state == GPConnectionState.STATE_UNCONFIGURED) {
            SA_Singleton<GooglePlayConnection>.instance.connect();
            ObscuredPrefs.SetBool("FTCheck", true);
        }

        //HANDLE NOTIFICATIONS
        SA_Singleton<AndroidNotificationManager>.instance.LocadAppLaunchNotificationId();
        // Together with the request above for the launching notification's id, this lets
        // OnNotificationIdLoaded compare it with the id QuitGame saved; all pending local
        // notifications are then cancelled, including that reminder.
        SA_Singleton<AndroidNotificationManager>.instance.OnNotificationIdLoaded += OnNotificationIdLoaded;
        SA_Singleton<AndroidNotificationManager>.instance.CancelAllLocalNotifications();
        
        // OnConnect and the billing setup handler each remove themselves after their first call,
        // while the purchase handler stays registered.
        SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_connected", OnConnect);

        SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_purchased", OnProductPurchased);
        SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);
        
        // Each panel is deactivated only after every lookup above, because GameObject.Find does
        // not return inactive objects.
        levelSelectionCanvas.SetActive(false);
        optionsCanvas.SetActive(false);
        creditsPanel.SetActive(false);
        buyAllPanel.SetActive(false);
        inventoryCanvas.SetActive(false);
        watchAdsCanvas.SetActive(false);

        canWatchAd = true;
    }

    /// <summary>
    /// A match means this launch came from the reminder notification; OnConnect later reads
    /// LoadFromNotification to unlock an achievement.
    /// </summary>
    void OnNotificationIdLoaded(int notificationid)
    {
        if (ObscuredPrefs.GetInt("NotifID") == notificationid) {
            ObscuredPrefs.SetBool("LoadFromNotification", true);
        }
    }

    /// <summary>
    /// Assigned as the ObscuredPrefs alteration callback: hides the whole main canvas and shows the
    /// cheat canvas in its place, and no method here switches them back.
    /// </summary>
    void CheatingDetected() {
        canvas.GetComponent<Canvas>().enabled = false;
        cheatedCanvas.GetComponent<Canvas>().enabled = true; 
    }

    //MENUS
    public void LoadLEVELSELECTION() {
        // The main canvas plays forward from 0 and is hidden afterwards, while the level panel
        // plays backwards from 0.1 and slides in; each ...ToMenu method swaps the two calls.
        DisplayPanel(mainCanvas, 0, 1);
        DisplayPanel(levelSelectionCanvas, 0.1f, -1);
    }
    public void LevelSelectionToMenu() {
        DisplayPanel(mainCanvas, 0.1f, -1);
        DisplayPanel(levelSelectionCanvas, 0, 1);
    }
    public void LoadOPTIONS() {
        DisplayPanel(mainCanvas, 0, 1);
        DisplayPanel(optionsCanvas, 0.1f, -1);
    }
    public void OptionsToMenu() {
        DisplayPanel(mainCanvas, 0.1f, -1);
        DisplayPanel(optionsCanvas, 0, 1);
    }

    public void InventoryToMenu() {
        DisplayPanel(mainCanvas, 0.1f, -1);
        DisplayPanel(inventoryCanvas, 0, 1);
    }
    public void LoadINVENTORY() {
        DisplayPanel(mainCanvas, 0, 1);
        DisplayPanel(inventoryCanvas, 0.1f, -1);
    }

    public void ShowCredits()
    {
        DisplayPanel(mainCanvas, 0, 1);
        DisplayPanel(creditsPanel, 0.1f, -1);

    }

    public void CreditsToMenu()
    {
        DisplayPanel(mainCanvas, 0.1f, -1);
        DisplayPanel(creditsPanel, 0, 1);
    }

    /// <summary>
    /// Plays the shared MainCanvasAnim clip on a panel. Time 0 with speed 1 plays it forward from
    /// the start and deactivates the panel 0.1 s later; time 0.1 with speed -1 plays it backwards
    /// to the start and leaves the panel active. Each panel passed here needs an Animation holding
    /// a clip of that name.
    /// </summary>
    void DisplayPanel(GameObject panel, float time, float speed) {
        panel.SetActive(true);
        panel.GetComponent<Animation>()["MainCanvasAnim"].time = time;
        panel.GetComponent<Animation>()["MainCanvasAnim"].speed = speed;
        panel.GetComponent<Animation>().Play("MainCanvasAnim");
        if(time == 0) {
            StartCoroutine("HidePanelBegin", panel);
        }
    }

    /// <summary>
    /// Waits 0.1 s of scaled game time before deactivating, which gives the outgoing animation time
    /// to play.
    /// </summary>
    IEnumerator HidePanelBegin(GameObject panel) {
        yield return new WaitForSeconds(0.1f);
        HidePanel(panel);
    }

    void HidePanel(GameObject panel) {
        panel.SetActive(false);
    }

    /// <summary>
    /// Sets PlayerSpawner's choice and enables only the matching selection highlight. The index is
    /// saved even when no case matches it.
    /// </summary>
    public void SelectPlayer(int i) {
        switch (i) {
            case 0:
                PlayerSpawner.playerSelected = 0;
                chickSelected.GetComponent<Image>().enabled = true;
                roosterSelected.GetComponent<Image>().enabled = false;
                penguinSelected.GetComponent<Image>().enabled = false;
                break;
            case 1:
                PlayerSpawner.playerSelected = 1;
                chickSelected.GetComponent<Image>().enabled = false;
                roosterSelected.GetComponent<Image>().enabled = true;
                penguinSelected.GetComponent<Image>().enabled = false;
                break;
            case 3:
                PlayerSpawner.playerSelected = 3;
                chickSelected.GetComponent<Image>().enabled = false;
                roosterSelected.GetComponent<Image>().enabled = false;
                penguinSelected.GetComponent<Image>().enabled = true;
                break;
        }
        ObscuredPrefs.SetInt("PlayerSelected", i);
    }

    public void UnlockSet_2() {
        // Needs CanGetSet2 and at least 100 coins. It then hides the unlock button, saves Set2 and
        // opens LEVEL_10, the first level of set 2, so later loads show the rest through Awake's
        // set 2 loop.
        if(ObscuredPrefs.GetBool("CanGetSet2") && ObscuredPrefs.GetInt("Coins") >= 100) {
            unlockSet_2.SetActive(false);
            ObscuredPrefs.SetBool("Set2", true);
            ObscuredPrefs.SetInt("Level_10", 1);
            GameObject.Find("LEVEL_10").GetComponent<Button>().interactable = true;
            GameObject.Find("LEVEL_10").GetComponent<Image>().color = new Color(1,1,0,1);
        }
    }

    public void BuyNightMode() {
		// The click sound plays even when the purchase is refused.
		sm.PlayButton();
		// Needs 200 coins and no earlier purchase. It deducts the price, refreshes the label and
		// saves the unlock, but night lighting is applied only by ToggleNightMode. Example: 250
		// coins leaves 50.
		if(ObscuredPrefs.GetInt("Coins") >= 200 && !ObscuredPrefs.GetBool("NightMode")) {
            ObscuredPrefs.SetInt("Coins", ObscuredPrefs.GetInt("Coins") - 200);
            myCoins.text = ObscuredPrefs.GetInt("Coins").ToString();
			GameManager.nightModeUnlocked = true;
			ObscuredPrefs.SetBool("NightMode", GameManager.nightModeUnlocked);
            nightMode.sprite = nightModeBought;
		}
	}

    public void WatchAds() {
        DisplayPanel(inventoryCanvas, 0, 1);
        DisplayPanel(watchAdsCanvas, 0.1f, -1);
    }

    public void AdsToMenu() {
        DisplayPanel(inventoryCanvas, 0.1f, -1);
        DisplayPanel(watchAdsCanvas, 0, 1);
    }

    /// <summary>
    /// Slides the ad panel out and the inventory back in first, then shows a rewarded video only if
    /// the zone is ready and no reward has been paid since this menu loaded.
    /// </summary>
    public void ShowAd() {
        DisplayPanel(inventoryCanvas, 0.1f, -1);
        DisplayPanel(watchAdsCanvas, 0, 1);
        if (Advertisement.isReady("rewardedVideoZone") && canWatchAd) {
            var options = new ShowOptions { pause = true, resultCallback = result => {

                    // Both a finished and a skipped video pay 50 coins and 5 eggs, and any other
                    // result pays nothing; labels are reread from prefs so they show the saved
                    // totals.
                    if (result.ToString() == "Finished" || result.ToString() == "Skipped") {
                        //Give final reward
                        ObscuredPrefs.SetInt("Coins", ObscuredPrefs.GetInt("Coins") + 50);
                        myCoins.text = ObscuredPrefs.GetInt("Coins").ToString();
                        ObscuredPrefs.SetInt("Eggs", ObscuredPrefs.GetInt("Eggs") + 5);
                        myEggs.text = ObscuredPrefs.GetInt("Eggs").ToString();
                        gotRewardAnim.Play();
                        adRewardButton.GetComponent<Button>().interactable = false;
                        adRewardButton.GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f, 0.5f);
                        canWatchAd = false; 
                        sm.PlayGoldEgg();

                        // Counts paid ads and sends the achievement on every fifth one, then
                        // resets the count. Example: a stored 4 becomes 5, the achievement is sent
                        // and the count returns to 0.
                        ObscuredPrefs.SetInt("AdsWatched", ObscuredPrefs.GetInt("AdsWatched") + 1);
                        if (ObscuredPrefs.GetInt("AdsWatched") >= 5) {
                            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_ADS_WATCHED");
                            ObscuredPrefs.SetInt("AdsWatched", 0);
                        }
                    }
                }
            };
                        
			Advertisement.Show("rewardedVideoZone", options);
		}
	}

    public void LoadLevel(string levelName) {
        // Set before the scene change so the loaded level starts with ad watching enabled.
        GameManager.canWatchAds = true;
		Application.LoadLevel(levelName);
	}

	public void QuitGame() {
        // Before quitting, schedules a reminder notification and saves the id it returns, which
        // the notification check in Awake compares on the next launch.
        ObscuredPrefs.SetInt("NotifID", SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification("Come back and play with me!", "Tap here to play!", 21600));
        Debug.Log(ObscuredPrefs.GetInt("NotifID"));
        Application.Quit ();
	}

    /// <summary>
    /// Pending-click flags, set when a button needs a Google Play connection that is not there yet,
    /// and cleared by OnConnect after it runs the deferred action.
    /// </summary>
    bool isClickAchievements, isClickStore;

    public void LoadAchievements() {
		sm.PlayButton();
        // When not connected, this starts a connect and sets isClickAchievements, so OnConnect
        // opens the achievements screen once the connection succeeds.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
            SA_Singleton<GooglePlayManager>.instance.ShowAchievementsUI();
        } else {
            SA_Singleton<GooglePlayConnection>.instance.connect();
            isClickAchievements = true;
        }
    }

    /// <summary>
    /// False turns shadows off with distance 0 and shows the icon; true restores distance 30 and
    /// hides it. The new flag and distance are both saved.
    /// </summary>
    public void ToggleShadows() {
		if(toggleShadows == false) {
			QualitySettings.shadowDistance = 0;
            GameObject.Find("ShadowsIcon").GetComponent<Image>().enabled = true;
			toggleShadows = true;
		} else if(toggleShadows == true) {
			QualitySettings.shadowDistance = 30;
            GameObject.Find("ShadowsIcon").GetComponent<Image>().enabled = false;
            toggleShadows = false;
		}

		ObscuredPrefs.SetBool("Shadows", toggleShadows);
        ObscuredPrefs.SetFloat("ShadowStrength", QualitySettings.shadowDistance);
    }

    /// <summary>
    /// Applies night lighting only if night mode was bought; otherwise nothing changes, not even
    /// the saved NightModeOn.
    /// </summary>
    public void ToggleNightMode() {
        
        if (ObscuredPrefs.GetBool("NightMode")) {

            GameManager.nightMode = true;
            theSun.intensity = 0.2f;
            theSun.shadowStrength = 0;
            RenderSettings.ambientLight = new Color(0.1f, 0.1f, 0.1f, 1);
            ObscuredPrefs.SetBool("NightModeOn", true);
        }
    }

    /// <summary>
    /// Restores day lighting without checking any purchase and records that night mode is off.
    /// </summary>
    public void ToggleDayMode() {
        GameManager.nightMode = false;
        theSun.intensity = 1f;
        theSun.shadowStrength = 0.5f;
        RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f, 1);
        ObscuredPrefs.SetBool("NightModeOn", false);
    }

    /// <summary>
    /// False marks music off and calls VolumeDown. True first cancels pending NextSong and
    /// VolumeDown invokes on the music manager, so an earlier scheduled call does not run after
    /// music is back on, and then starts the next song.
    /// </summary>
    public void ToggleMusic() {
		if(toggleMusic == false) {
			MusicManager.musicOn = false;
            mm.VolumeDown();
            musicImage.sprite = musicOff;
            toggleMusic =  true;
		} else if(toggleMusic == true) {
            MusicManager.musicOn = true;
			mm.CancelInvoke("NextSong");
			mm.CancelInvoke("VolumeDown");
			mm.NextSong();
            musicImage.sprite = musicOn;
            toggleMusic = false;	
		}

		ObscuredPrefs.SetBool("Music", toggleMusic);
	}

    /// <summary>
    /// Muting sets the global listener volume to 0 and pauses it, and unmuting restores volume 1
    /// and resumes, so this acts on the scene's audio as a whole rather than only menu sounds.
    /// </summary>
    public void ToggleAudio() {
        if (toggleAudio == false) {
            AudioListener.volume = 0;
            AudioListener.pause = true;
            audioImage.sprite = audioOff;
            toggleAudio = true;
        } else if (toggleAudio == true) {
            AudioListener.volume = 1;
            AudioListener.pause = false;
            audioImage.sprite = audioOn;
            toggleAudio = false;
        }

        ObscuredPrefs.SetBool("Audio", toggleAudio);
    }

    /// <summary>
    /// Battery mode caps the frame rate with Force30FPS, and leaving it calls Force60FPS; the
    /// battery-on icon shows while capped.
    /// </summary>
    public void ToggleBattery() {
        if (toggleBattery == false) {
            FPSControl.Force30FPS();
            batteryImage.sprite = batteryOn;
            toggleBattery = true;
        } else if (toggleBattery == true) {
            FPSControl.Force60FPS();
            batteryImage.sprite = batteryOff;
            toggleBattery = false;
        }

        ObscuredPrefs.SetBool("BatteryMode", toggleBattery);

    }
    
    public void LoadOtherGames() {
		// Plays the click sound, then opens the developer's store listing page.
		sm.PlayButton();
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Game+Studio");
	}

    public void GoToBuyAllCanvas() {
        // Opens the buy-all panel from level selection, sending both the level panel and the main
        // canvas out.
        DisplayPanel(buyAllPanel, 0.1f, -1);
        DisplayPanel(levelSelectionCanvas, 0, 1);
        DisplayPanel(mainCanvas, 0, 1);
    }

    public void BuyAllCanvas() {
        DisplayPanel(buyAllPanel, 0.1f, -1);
        DisplayPanel(inventoryCanvas, 0, 1);
    }

    public void CloseBuyAllPanel() {
        DisplayPanel(buyAllPanel, 0, 1);
        DisplayPanel(inventoryCanvas, 0.1f, -1);
    }

    //In App Purchase
    public void BuyAll() {
        // Buys at once when connected. Otherwise it connects and sets isClickStore, and OnConnect
        // then loads the store, which leads to OnBillingConnected and a check of owned products.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
            SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(BUYALL);
        } else {
            SA_Singleton<GooglePlayConnection>.instance.connect();
            isClickStore = true;
        }
        
    }
    /// <summary>
    /// Runs when Google Play reports the player connected and unregisters itself so it handles that
    /// event once. It loads achievements, makes sure the billing store is loaded, and replays any
    /// pending store or achievements click. It then unlocks achievements whose progress flags were
    /// saved earlier, so progress made before signing in still reaches Google Play.
    /// </summary>
    public void OnConnect() {
        ObscuredPrefs.SetBool("LoggedIn", true);
        SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_connected", OnConnect);
        SA_Singleton<GooglePlayManager>.instance.LoadAchievements();

        SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_SIGNED_IN");

        if (!SA_Singleton<AndroidInAppPurchaseManager>.instance.IsConnectd) {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
        }

        if (isClickStore) {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
            isClickStore = false;
        }

        if (isClickAchievements) {
            SA_Singleton<GooglePlayManager>.instance.ShowAchievementsUI();
            isClickAchievements = false;
        }

        if (ObscuredPrefs.GetBool("GoldEgg")) {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_GOLD_EGG");

        }
        if (ObscuredPrefs.GetBool("Played10")) {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_PLAYED_10");

        }

        if (ObscuredPrefs.GetBool("LoadFromNotification")) {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_NOTIFICATION");
        }
        if (ObscuredPrefs.GetBool("FarmLands")) {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_FARMLANDS");
        }
        if (ObscuredPrefs.GetBool("Desert")) {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_DESERT");
        }
        if (ObscuredPrefs.GetBool("Tundra")) {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_TUNDRA");
        }
        
        // Sheep is a saved count, not a flag; 5 or more unlocks the achievement.
        if (ObscuredPrefs.GetInt("Sheep") >= 5) {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_SHEEP");
        }
        if (ObscuredPrefs.GetBool("UFO")) {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_UFO");
        }
        

    }





    /// <summary>
    /// These callbacks are static and use only the purchase manager singleton, not menu fields. The
    /// setup handler removes itself, and on success asks for product details, whose result goes to
    /// OnRetrieveProductsFinised.
    /// </summary>
    private static void OnBillingConnected(CEvent e) {
        BillingResult result = e.data as BillingResult;
        SA_Singleton<AndroidInAppPurchaseManager>.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);
        if (result.isSuccess) {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_retrieve_produc_finished", OnRetrieveProductsFinised);
            SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
        }
    }
    
    private static void OnProductPurchased(CEvent e) {
        BillingResult result = e.data as BillingResult;

        // A successful purchase is routed by SKU; a failure shows a native dialog with the
        // response code and message.
        if (result.isSuccess) {
            OnProcessingPurchasedProduct(result.purchase);
        } else {
            AndroidMessage.Create("Product Purchase Failed", result.response.ToString() + " " + result.message);
        }
    }

    private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
        // Only the buy-all SKU has an action here; other SKUs fall through the switch untouched.
        switch (purchase.SKU) {
            case BUYALL:
                UnlockEverything();
				break;
        }
    }
    private static void OnRetrieveProductsFinised(CEvent e) {
        BillingResult result = e.data as BillingResult;
        // Removes itself after one result, and on success checks owned products, so a buy-all
        // bought earlier is restored whenever the store data loads.
        SA_Singleton<AndroidInAppPurchaseManager>.instance.removeEventListener("on_retrieve_produc_finished", OnRetrieveProductsFinised);
        if (result.isSuccess) {
            UpdateStoreData();
        }
    }

    private static void UpdateStoreData() {
        if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(BUYALL)) {
            UnlockEverything();
        }
    }

    public static void UnlockEverything() {
        // Both a new buy-all purchase and a restored one end here, and the only effect is turning
        // ads off through AdManager.
        AdManager.DisableAds();
	}

}
