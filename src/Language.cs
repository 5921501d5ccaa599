/*
 * Stores the chosen language in ObscuredPrefs and maps text keys to display strings. On the intro
 * scene, when no language has been saved yet, Awake seeds the setting from the device's system
 * language. GetString resolves a key for one language. French, German, Spanish and Portuguese
 * override a few keys and pass every other key to the English table, and any other language name
 * goes straight to English.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Language : MonoBehaviour
{
	public string currentLanguage;

    /// <summary>
    /// Sets the default only once, because after the first save the stored string is no longer
    /// empty.
    /// </summary>
    void Awake()
    {
		if (Application.loadedLevelName == "RPS_Intro" && ObscuredPrefs.GetString("currentLanguage") == string.Empty)
		{
			// SystemLanguage enum names such as "English" or "French" match the case labels in
			// GetString.
			currentLanguage = Application.systemLanguage.ToString();
			
			SetLanguage (currentLanguage);
		}
	}
	
	public void SetLanguage (string language)
    {
        currentLanguage = language;
		
		ObscuredPrefs.SetString("currentLanguage", currentLanguage);
    }

	/// <summary>
	/// Reads back from prefs rather than trusting the field, so the field is refreshed on each
	/// call.
	/// </summary>
	public string GetLanguage()
	{
		currentLanguage = ObscuredPrefs.GetString("currentLanguage");
		
		return currentLanguage;
	}
	
	/// <summary>
	/// Returns the key unchanged when no table holds it; for example "foo" asked for in French
	/// falls to the English default, which leaves text as "foo".
	/// </summary>
	public string GetString (string text, string language)
	{
		switch (language)
		{
			case "English":
				// The English table is where every other language ends up; its default does not
				// recurse, so lookups always terminate.
				switch (text)
				{
					case "shadows":
					{
						text = "SHADOWS";
						break;
					}
					case "buy_all":
					{
						text = "BUY FULL GAME";
						break;
					}
					case "buy_all_description":
					{
						text = "Includes:\n\n- Volcanic Level Set\n- All Characters\n- Removes All Ads";
						break;
					}
					case "tutorial_panel":
					{
						text = "Take the food back home!";
						break;
					}
					case "language":
					{
						text = "LANGUAGE";
						break;
					}
					case "inventory":
					{
						text = "SHOP";
						break;
					}
					case "nightmode":
					{
						text = "Night Mode";
						break;
					}
					case "fullgame":
					{
						text = "Full Game";
						break;
					}
					case "watchads":
					{
						text = "Watch a short video to gain coins and eggs?";
						break;
					}
					case "farms":
					{
						text = "FARMS";
						break;
					}
					case "desert":
					{
						text = "DESERT";
						break;
					}
					case "tundra":
					{
						text = "TUNDRA";
						break;
					}
					case "volcanic":
					{
						text = "VOLCANIC";
						break;
					}
					case "unlock":
					{
						text = "UNLOCK";
						break;
					}
					case "levelfailed":
					{
						text = "LEVEL FAILED!";
						break;
					}
					case "levelcompleted":
					{
						text = "LEVEL COMPLETED!";
						break;
					}
					case "levelfailedtext":
					{
						text = "You failed to get food for the chicks! Try again?";
						break;
					}
					default:
					{
						break;
					}
				}
				break;
			case "French":
				switch (text)
				{
					case "shadows":
					{
						text = "OMBRES";
						break;
					}
					// For these keys in this language the caller receives an empty string, not the
					// key.
					case "buy_all_description":
					{
						text = string.Empty;
						break;
					}
					case "tutorial_panel":
					{
						text = string.Empty;
						break;
					}
					default:
					{
						text = GetString (text, "English");
						break;
					}
				}
				break;
			case "German":
				switch (text)
				{
					case "shadows":
					{
						text = "SCHATTEN";
						break;
					}
					case "buy_all_description":
					{
						text = string.Empty;
						break;
					}
					case "tutorial_panel":
					{
						text = string.Empty;
						break;
					}
					default:
					{
						text = GetString (text, "English");
						break;
					}
				}
				break;
			case "Spanish":
				switch (text)
				{
					case "shadows":
					{
						text = string.Empty;
						break;
					}
					case "buy_all_description":
					{
						text = string.Empty;
						break;
					}
					case "tutorial_panel":
					{
						text = string.Empty;
						break;
					}
					default:
					{
						text = GetString (text, "English");
						break;
					}
				}
				break;
			case "Portuguese":
				switch (text)
				{
					case "shadows":
					{
						text = string.Empty;
						break;
					}
					case "buy_all_description":
					{
						text = string.Empty;
						break;
					}
					case "tutorial_panel":
					{
						text = string.Empty;
						break;
					}
					default:
					{
						text = GetString (text, "English");
						break;
					}
				}
				break;
			default:
			{
				text = GetString (text, "English");
				break;
			}
		}
		
		return text;
	}
}
