/*
 * Drives a level's UI and flow. Awake looks up the win, game-over and pause panels and stores them
 * in static fields, so that the static GameWon and GameOver can be called from other scripts;
 * Start then sets the scene lighting. Pausing and resuming each pair a button handler with a
 * coroutine, and Time.timeScale is changed only where the scaled waits can still finish. When the
 * "Ads" preference is false, the ad components are disabled at load and turned on at a win or game
 * over. Restart and quit reset the time scale before loading a scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using System.IO;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake and read by the static GameWon and GameOver, so Awake must run before either of
	/// them is called.
	/// </summary>
	static GameObject gameWonCanvas;
	static GameObject gameOverCanvas = null;
	static GameObject gameCanvas;
	static GameObject pausedCanvas;

	/// <summary>
	/// Read from the "NightMode" preference in Awake; nightMode is only looked at in Start when
	/// this is true.
	/// </summary>
	public static bool nightModeUnlocked;
	public static bool nightMode;
    Light theSun;
    Light chickLight;

    static Image screenshotImage;

    static Texture2D theScreenshot;

    static AndroidAdMobBanner adBanner;
    static AndroidAdMobBannerInterstitial interstitialAd;

    /// <summary>
    /// Set elsewhere; a video ad is offered at game over only while this is true, and a finished or
    /// skipped video clears it.
    /// </summary>
    public static bool canWatchAds = false;
	
	
	void Awake () {
		//Set the Game Won Canvas
		gameOverCanvas = GameObject.Find("GameOverPanel");
		gameWonCanvas = GameObject.Find ("GameWonPanel");
		pausedCanvas = GameObject.Find ("PausedPanel");
		
		gameCanvas = GameObject.Find ("GameCanvas");
		gameCanvas.GetComponent<Canvas>().enabled = true;

		nightModeUnlocked = ObscuredPrefs.GetBool("NightMode");

        theSun = GameObject.Find("TheSun").GetComponent<Light>();
        chickLight = GameObject.Find ("ChickLight").GetComponent<Light>();
        screenshotImage = GameObject.Find("SCREENSHOT").GetComponent<Image>();
		
		// When "Ads" is false, the ad components start disabled and GameWon or GameOver turns them
		// on later; if either component is missing, the empty catch lets the rest of Awake run.
		if(!ObscuredPrefs.GetBool("Ads"))
		{
			try
            {
			    adBanner = GetComponent<AndroidAdMobBanner>();
                interstitialAd = GetComponent<AndroidAdMobBannerInterstitial>();

                adBanner.enabled = false;
                interstitialAd.enabled = false;
            }
            catch {
            }
		}

		//Disable Game Over Canvas
		GameObject.Find("GameOverCanvas").GetComponent<Canvas>().enabled = false;
		
		// Each panel's Canvas is found through its *Canvas object, while its Animation is reached
		// through the *Panel object stored above.
		GameObject.Find("GameWonCanvas").GetComponent<Canvas>().enabled = false;
		
		GameObject.Find("PausedCanvas").GetComponent<Canvas>().enabled = false;

	}
	
	void Start () {
        // Three lighting setups: with night mode locked, a plain day sun; with it unlocked and
        // nightMode on, a dim low sun, dark ambient light and the chick light at 8; with it
        // unlocked and nightMode off, the day sun turned 45 degrees.
        if (!nightModeUnlocked)
        {
            theSun.GetComponent<Transform>().rotation = Quaternion.Euler(40, 0, 0);
            theSun.intensity = 1.0f;
            theSun.shadowStrength = 0.5f;
            RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f, 1);
            chickLight.intensity = 0;
        }
        else if (nightMode)
        {
            theSun.GetComponent<Transform>().rotation = Quaternion.Euler(20, 45, 0);
            theSun.intensity = 0.2f;
            theSun.shadowStrength = 0.5f;
            RenderSettings.ambientLight = new Color(0.1f, 0.1f, 0.1f, 1);
            chickLight.intensity = 8;
        }
        else {
            theSun.GetComponent<Transform>().rotation = Quaternion.Euler(40, 45, 0);
            theSun.intensity = 1.0f;
            theSun.shadowStrength = 0.5f;
            RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f, 1);
            chickLight.intensity = 0;

            // Only in the unlocked daytime case, build indices 11 to 19 get a softer sun of 0.7.
            if (Application.loadedLevel >= 11 && Application.loadedLevel <= 19)
            {
                theSun.intensity = 0.7f;
            }
        }
	}
	
	public void LoadLevel(string levelName) 
	{
		Application.LoadLevel(levelName);
	}
	
	public void PauseGame() 
	{
		
		GameObject.Find("PausedCanvas").GetComponent<Canvas>().enabled = true;
		// Rewinding to 0 at speed 1 plays the panel's opening animation forward from its start.
		pausedCanvas.GetComponent<Animation>()["GameOverAnim"].time = 0.0F;
		pausedCanvas.GetComponent<Animation>()["GameOverAnim"].speed = 1;
		pausedCanvas.GetComponent<Animation>().Play("GameOverAnim");

		// The pause button stays off until UnpauseTime, and the resume and menu buttons stay off
		// until PauseTime ends its half-second wait.
		GameObject.Find ("PauseButton").GetComponent<Button>().interactable = false;
		GameObject.Find ("RESUME").GetComponent<Button>().interactable = false;
		GameObject.Find ("PAUSETOMENU").GetComponent<Button>().interactable = false;
		
		StartCoroutine("PauseTime");
	}
	
	IEnumerator PauseTime()
	{
		// timeScale is still 1 here, so this scaled wait completes; stopping time before it would
		// leave the coroutine waiting forever.
		yield return new WaitForSeconds(0.5f);
		
		GameObject.Find ("RESUME").GetComponent<Button>().interactable = true;
		GameObject.Find ("PAUSETOMENU").GetComponent<Button>().interactable = true;
		
		Time.timeScale = 0;
	}
	
	public void ResumeGame() 
	{
		// Time must run again first, or the reversed animation and the scaled wait in UnpauseTime
		// would not advance.
		Time.timeScale = 1;
		
		// Starting at 0.1 s with speed -1 plays the opening animation backwards to its start.
		pausedCanvas.GetComponent<Animation>()["GameOverAnim"].time = 0.1F;
		pausedCanvas.GetComponent<Animation>()["GameOverAnim"].speed = -1;
		pausedCanvas.GetComponent<Animation>().Play("GameOverAnim");
		
		StartCoroutine("UnpauseTime");
	}
	
	IEnumerator UnpauseTime()
	{
		yield return new WaitForSeconds(0.05f);

		GameObject.Find ("PauseButton").GetComponent<Button>().interactable = true;
		GameObject.Find ("PausedCanvas").GetComponent<Canvas>().enabled = false;
	}
	
	static public void GameWon() 
	{
		if(!ObscuredPrefs.GetBool("Ads"))
		{
			try
			{
				adBanner.enabled = true;
			}
			catch {
			}
		}
		
		gameCanvas.GetComponent<Canvas>().enabled = false;
		GameObject.Find("GameWonCanvas").GetComponent<Canvas>().enabled = true;
		
		gameWonCanvas.GetComponent<Animation>()["GameOverAnim"].time = 0.0F;
		gameWonCanvas.GetComponent<Animation>()["GameOverAnim"].speed = 1;
		gameWonCanvas.GetComponent<Animation>().Play("GameOverAnim");
		
		// Banks this level's coins and eggs and records level unlocks.
		ScoreManager.GameWon();

		System.GC.Collect ();
	}
	
	static public void GameOver() 
	{
        //Get player screenshot for sharing later
        try
        {
            // If the file is missing or unreadable, the failure is logged and skipped;
            // theScreenshot then keeps whatever it held before, and the share buttons send that.
            byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + "/chickyraft.png");
            theScreenshot = new Texture2D(1024, 1024, TextureFormat.RGBA32, false);
            theScreenshot.filterMode = FilterMode.Bilinear;
            theScreenshot.LoadImage(bytes);
            Sprite mySprite = Sprite.Create(theScreenshot, new Rect(0, 0, 1024, 1024), new Vector2(0.5f, 0.5f), 1);
            screenshotImage.sprite = mySprite;
        }
        catch
        {
            Debug.Log("Failed to load an image");
        }

		if(!ObscuredPrefs.GetBool("Ads"))
		{
			try
			{
				adBanner.enabled = true;
				// A video is shown only when it is ready and canWatchAds is set. Finishing or
				// skipping it turns on the interstitial and clears canWatchAds, while any other
				// result leaves both unchanged. Without a video, the interstitial is enabled
				// directly.
				if (Advertisement.isReady ("defaultVideoAndPictureZone") && canWatchAds == true)
				{
					Advertisement.Show ("defaultVideoAndPictureZone", new ShowOptions {
						pause = true,
						resultCallback = result => {
							if(result.ToString() == "Finished" || result.ToString() == "Skipped")
							{
								interstitialAd.enabled = true;
								canWatchAds = false;
							}
						}
					});
				}
				else {
					try
					{
						interstitialAd.enabled = true;
					}
					catch {
					}
				}
			}
			catch {
			}
		}
		
		gameCanvas.GetComponent<Canvas>().enabled = false;
		GameObject.Find("GameOverCanvas").GetComponent<Canvas>().enabled = true;
		
		gameOverCanvas.GetComponent<Animation>()["GameOverAnim"].time = 0.0F;
		gameOverCanvas.GetComponent<Animation>()["GameOverAnim"].speed = 1;
		gameOverCanvas.GetComponent<Animation>().Play("GameOverAnim");
		
		System.GC.Collect ();
	}

	public void ShareToFB() 
	{
		// Sends the fixed message and the last loaded screenshot through a share intent narrowed
		// by the last argument.
		AndroidSocialGate.StartShareIntent("Share", "I just died on Chicky Raft! Think you can do better?", theScreenshot, "facebook.katana");
	}

	public void ShareToTwitter() 
	{
		AndroidSocialGate.StartShareIntent("Share", "I just died on Chicky Raft! Think you can do better?", theScreenshot, "twi");
	}
	
	public void RestartLevel()
	{
		
		try
		{
			adBanner.HideBanner();
		}
		catch {
		}
		
		// Time.timeScale is global and survives a scene load, so it is reset here in case the game
		// was paused.
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void NextLevel()
	{
		// Level_9 and Level_18 end their sets and return to the menu; any other level loads the
		// next build index, so index 4 loads 5.
		if(Application.loadedLevelName == "Level_9" || Application.loadedLevelName == "Level_18")
		{
			Application.LoadLevel("MainMenu");
		}
		else {
		Application.LoadLevel (Application.loadedLevel + 1);
		}
	}
	
	public void QuitToMenu()
	{
		try
		{
			adBanner.HideBanner();
		}
		catch {
		}
		
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}

}
