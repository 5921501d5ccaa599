/*
 * Keeps the current level's coin and egg counts and its chick-food flag in static fields. The
 * static Add methods update them, and each plays "AddAnim" on its UI element and refreshes its
 * text. GameWon then shows the totals on the win panel, adds them to the saved totals in
 * ObscuredPrefs, and sets the next level's unlock and the area flags.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ScoreManager : MonoBehaviour {
	
	public static int currentCoins;
	private static Animation coinsAnim;
	private static UnityEngine.UI.Text coinsText;
	
	public static int currentEggs;
    private static Animation eggsAnim;
	private static UnityEngine.UI.Text eggsText;

	public static bool hasChickFood;
    private static Animation chickFoodAnim;
	private static UnityEngine.UI.Image chickFood;

	private static UnityEngine.UI.Text eggAmount;
	private static UnityEngine.UI.Text coinAmount;


    static int levelSet1 = 10;
    static int levelSet2 = 19;
	
	void Awake()
	{
		// Static fields outlive a scene load, so the counts are reset here each time a level
		// loads.
		currentCoins = 0;
		coinsAnim = GameObject.Find("CoinsText").GetComponent<Animation>();
		coinsText = GameObject.Find("CoinsText").GetComponent<UnityEngine.UI.Text>();
		coinsText.text = currentCoins.ToString();
		
		currentEggs = 0;
		eggsAnim = GameObject.Find("EggsText").GetComponent<Animation>();
		eggsText = GameObject.Find("EggsText").GetComponent<UnityEngine.UI.Text>();
		eggsText.text = currentEggs.ToString();
		
		hasChickFood = false;
		chickFoodAnim = GameObject.Find ("ChickFood").GetComponent<Animation>();
		chickFood = GameObject.Find ("ChickFood").GetComponent<UnityEngine.UI.Image>();
		// The chick-food icon stays dark grey until HasChickFood turns it white.
		chickFood.color = new Color(0.2f, 0.2f, 0.2f, 1.0f);


		eggAmount = GameObject.Find ("EggAmount").GetComponent<UnityEngine.UI.Text>();
		coinAmount = GameObject.Find ("CoinAmount").GetComponent<UnityEngine.UI.Text>();
	}
	
	static public void AddScore(int amount)
	{
		currentCoins += amount;
		coinsAnim.Play("AddAnim");
		coinsText.text = currentCoins.ToString();
	}
	
	static public void AddEgg(int amount)
	{
		currentEggs += amount;
		eggsAnim.Play("AddAnim");
		eggsText.text = currentEggs.ToString();
	}
	
	static public void HasChickFood()
	{
		hasChickFood = true;
		chickFoodAnim.Play("AddAnim");
		chickFood.color = new Color(1,1,1,1);
	}

	static public void GameWon()
	{
		eggAmount.text = currentEggs.ToString();
		coinAmount.text = currentCoins.ToString();

		ObscuredPrefs.SetInt ("Coins", ObscuredPrefs.GetInt("Coins")+currentCoins);
		ObscuredPrefs.SetInt ("Eggs", ObscuredPrefs.GetInt("Eggs")+currentEggs);

        // Unlocks the next level by name, so Level_3 sets Level_4 to 1; finishing Level_9 sets
        // CanGetSet2 instead and does not unlock Level_10 here.
        for (int i = 1; i < levelSet1; i++)
        {
            if (Application.loadedLevelName == "Level_9")
            {
                ObscuredPrefs.SetBool("CanGetSet2", true);
            }
            else if (Application.loadedLevelName == "Level_" + i)
            {
                ObscuredPrefs.SetInt("Level_" + (i + 1), 1);
            }
        }

        // The second set covers Level_10 to Level_18, so Level_18 unlocks Level_19.
        for (int w = 10; w < levelSet2; w++)
        {
            if (Application.loadedLevelName == "Level_" + w)
            {
                ObscuredPrefs.SetInt("Level_" + (w + 1), 1);
            }
        }

        if (Application.loadedLevelName == "Level_9")
        {
            ObscuredPrefs.SetBool("FarmLands", true);
        }
        if (Application.loadedLevelName == "Level_18")
        {
            ObscuredPrefs.SetBool("Desert", true);
        }
    }
}
