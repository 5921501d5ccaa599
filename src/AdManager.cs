/*
 * DisableAds saves true under the key Ads in ObscuredPrefs.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdManager : MonoBehaviour
{
	public static void DisableAds ()
	{
		ObscuredPrefs.SetBool ("Ads", true);
	}
}
