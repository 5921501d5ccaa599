// Stand-in for the anti-cheat plug-in's saved values (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs): a small
// working replacement. Each value is kept in the engine's PlayerPrefs beside a check value made from its key and
// value; a stored value whose check fails is reported through onAlterationDetected and read as the default.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public static Action onAlterationDetected;

		static string Check (string key, string value)
		{
			return Convert.ToHexString (SHA256.HashData (Encoding.UTF8.GetBytes (key + "\n" + value)));
		}

		static void Set (string key, string value)
		{
			PlayerPrefs.SetString (key, value);
			PlayerPrefs.SetString (key + ".check", Check (key, value));
		}

		// The stored value, or null when the key was never saved or its value was changed behind the game's back.
		static string Get (string key)
		{
			if (!PlayerPrefs.HasKey (key))
			{
				return null;
			}
			string value = PlayerPrefs.GetString (key, null);
			if (value != null && PlayerPrefs.GetString (key + ".check") == Check (key, value))
			{
				return value;
			}
			if (onAlterationDetected != null)
			{
				onAlterationDetected ();
			}
			return null;
		}

		public static int GetInt (string key)
		{
			string value = Get (key);
			return value == null ? 0 : int.Parse (value, CultureInfo.InvariantCulture);
		}

		public static void SetInt (string key, int value)
		{
			Set (key, value.ToString (CultureInfo.InvariantCulture));
		}

		public static bool GetBool (string key)
		{
			return Get (key) == bool.TrueString;
		}

		public static void SetBool (string key, bool value)
		{
			Set (key, value.ToString ());
		}

		public static string GetString (string key)
		{
			return Get (key) ?? "";
		}

		public static void SetString (string key, string value)
		{
			Set (key, value);
		}

		public static void SetFloat (string key, float value)
		{
			Set (key, value.ToString ("R", CultureInfo.InvariantCulture));
		}
	}
}
