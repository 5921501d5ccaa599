/*
 * Handles the player's trigger contacts. Pickups add to ScoreManager, play a SoundManager cue and
 * hide the picked object. Obstacles start a delayed death that stops movement, plays effects and
 * then calls GameManager.GameOver. Reaching LevelEnd while holding chick food wins the level. Kill
 * lets other objects start the same death path, and the death and screenshot coroutines are
 * started by name so they run side by side.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Player : MonoBehaviour
{
    private SoundManager sm;
	private GameObject player;
    private Transform thisTransform;
	public GameObject deadEffect;
	public AudioSource deadSound;
    public AudioSource waterSplash;
    public AudioSource lavaDeath;
    private GameObject raft;
	public GameObject coinEffect;
	public GameObject eggEffect;
	public GameObject goldEggEffect;
	/// <summary>
	/// ground and sea record which kind of obstacle was hit, and ChickDead reads them to pick a
	/// sound.
	/// </summary>
	private bool ground;
	private bool sea;
	private bool isAlien;

	void Awake ()
	{
        sm = GameObject.Find("CANVASES_MANAGERS").GetComponent<SoundManager>();
		player = GameObject.FindGameObjectWithTag ("Player");
		// The try keeps Awake going if the tag lookup throws, which leaves raft null on scenes
		// without one.
		try	{raft = GameObject.FindGameObjectWithTag ("Raft");}	catch{}
		thisTransform = transform;
	}
	
	void OnTriggerEnter (Collider theObject)
	{
		if (theObject.tag == "Coin")
		{
            ScoreManager.AddScore(1);
            sm.PlayCoin();
			Instantiate (coinEffect, theObject.transform.position, Quaternion.Euler (-90, 0, 0));
			theObject.gameObject.SetActive (false);
		}

		if (theObject.tag == "Egg")
		{
            ScoreManager.AddEgg(1);
            sm.PlayEgg();
			Instantiate (eggEffect, theObject.transform.position, Quaternion.Euler (-90, 0, 0));
			theObject.gameObject.SetActive (false);
		}

		if (theObject.tag == "ChickFood")
		{
            ScoreManager.HasChickFood();
            sm.PlayChickFood();
			theObject.gameObject.SetActive (false);
			GameObject.Find ("LevelEnd").GetComponent<ParticleSystem>().Play ();
			if (Application.loadedLevelName == "Level_1")
			{
				StartCoroutine ("TutorialTip");
			}
		}

		if (theObject.tag == "UFO")
		{
			theObject.SendMessage ("FlyAway");
		}
	
		if (theObject.tag == "SeaObstacle")
		{
			ground = false;
			sea = true;
			StartCoroutine ("ChickDead", 1.5f);
			StartCoroutine ("TakeScreenshot", 0.5f);
		}

		if (theObject.tag == "GroundObstacle")
		{
			ground = true;
			sea = false;
			StartCoroutine ("ChickDead", 1.5f);
			StartCoroutine ("TakeScreenshot", 0.5f);
		}
		
		if (theObject.tag == "GoldEgg")
		{
			ScoreManager.AddScore (50);
			ScoreManager.AddEgg (10);
            sm.PlayGoldEgg();
			ObscuredPrefs.SetBool ("GoldEgg", true);

            if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
            {
                GooglePlayManager.instance.UnlockAchievementById("GOLD_EGG_ACHIEVEMENT_ID");
            }

            Instantiate (goldEggEffect, theObject.transform.position, Quaternion.Euler (-90, 0, 0));
			theObject.gameObject.SetActive (false);
		}

        // Matches by object name and counts only once HasChickFood has been recorded, so touching
        // the exit without food does nothing.
        if (theObject.name == "LevelEnd" && ScoreManager.hasChickFood)
		{
			// Clearing the UFO target is wrapped in try so that levels without UFOs still finish.
			try	{UFO.target = null;	}	catch{}
            sm.PlayGameWin();
            GameManager.GameWon();
			GetComponent <PlayerMovement>().enabled = false;
			GameObject.Find ("GameCanvas").SetActive (false);
			EnvironmentInteraction.canTouch = false;
		}
	}

    IEnumerator ChickDead(float time)
	{
	    // Level index ranges pick which sound each obstacle kind plays; for example, a sea
	    // obstacle plays deadSound on level 5 and waterSplash on level 12.
	    if (Application.loadedLevel >= 2 && Application.loadedLevel <= 10)
		{
			if (sea)
			{
				deadSound.Play ();
			}
			if (ground)
			{
				waterSplash.Play ();
			}
		}
		if (Application.loadedLevel >= 11 && Application.loadedLevel <= 19)
		{
			if (sea)
			{
				waterSplash.Play ();
			}
			if (ground)
			{
				deadSound.Play ();
			}
		}
		if (isAlien)
		{
			deadSound.Play ();
		}
		player.GetComponent <PlayerMovement>().enabled = false;
		gameObject.collider.enabled = false;
        
		// Detaching the raft keeps it from following the player through the death animation.
		if (raft)
		{
			raft.transform.parent = null;
 		}

		animation.Play ("DeadAnimation");
		
		Instantiate (deadEffect, thisTransform.position, Quaternion.Euler (-90,0,0));
		
		// The wait lets the death animation and effect play out before game over is raised.
		yield return new WaitForSeconds (time);

        sm.PlayGameOver();
        GameManager.GameOver();
	}

	IEnumerator TakeScreenshot (float time)
	{
		yield return new WaitForSeconds (time);

		Application.CaptureScreenshot ("chickyraft.png");
	}
	
	IEnumerator TutorialTip ()
	{
		GameObject tutPanel = GameObject.Find ("TutorialPanel");
		
		// Rewinding to 0 at speed 1 plays the panel forward; after four seconds, starting at 0.15
		// with speed -1 plays it in reverse.
		tutPanel.GetComponent<Animation>()["TutorialPanel"].time = 0;
		tutPanel.GetComponent<Animation>()["TutorialPanel"].speed = 1;
		
		tutPanel.GetComponent<Animation>().Play ("TutorialPanel");
		
		yield return new WaitForSeconds (4);

		tutPanel.GetComponent<Animation>()["TutorialPanel"].time = 0.15f;
		tutPanel.GetComponent<Animation>()["TutorialPanel"].speed = -1;
		
		tutPanel.GetComponent<Animation>().Play ("TutorialPanel");
	}

	public void Kill ()
	{
		// Clearing both obstacle flags means only the alien sound branch fires in ChickDead.
		ground = false;
		sea = false;
		isAlien = true;
		
		StartCoroutine ("ChickDead", 1.5f);
		StartCoroutine ("TakeScreenshot", 0.5f);
	}
}
