// Stand-ins for the native phone plug-in's services: sign-in (GooglePlayConnection), achievements (GooglePlayManager),
// local notifications (AndroidNotificationManager), billing (AndroidInAppPurchaseManager, which answers unpaid),
// native messages and sharing (AndroidMessage, AndroidSocialGate) and the ad banners (AndroidAdMobBanner,
// AndroidAdMobBannerInterstitial). Plain stand-ins: nothing reaches a phone, a store or an account. As on the phone,
// every answer comes on a later frame, never inside the call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnionAssets.FLE;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public string name;
		public object data;
	}

	public class EventDispatcher : MonoBehaviour
	{
		List<(string, Delegate)> listeners = new List<(string, Delegate)> ();
		List<(int, Action)> answers = new List<(int, Action)> ();

		public void addEventListener (string eventName, Action listener)
		{
			Add (eventName, listener);
		}

		public void addEventListener (string eventName, Action<CEvent> listener)
		{
			Add (eventName, listener);
		}

		// A listener already registered for the event is not added again.
		void Add (string eventName, Delegate listener)
		{
			if (!listeners.Contains ((eventName, listener)))
			{
				listeners.Add ((eventName, listener));
			}
		}

		public void removeEventListener (string eventName, Action listener)
		{
			listeners.Remove ((eventName, listener));
		}

		public void removeEventListener (string eventName, Action<CEvent> listener)
		{
			listeners.Remove ((eventName, listener));
		}

		public void dispatch (string eventName, object data = null)
		{
			foreach ((string name, Delegate listener) in listeners.Where (l => l.Item1 == eventName).ToList ())
			{
				if (listener is Action call)
				{
					call ();
				}
				else
				{
					((Action<CEvent>)listener) (new CEvent { name = eventName, data = data });
				}
			}
		}

		protected void Later (Action answer)
		{
			answers.Add ((Time.frameCount, answer));
		}

		void Update ()
		{
			foreach ((int frame, Action answer) in answers.Where (a => a.Item1 < Time.frameCount).ToList ())
			{
				answers.Remove ((frame, answer));
				answer ();
			}
		}
	}
}

public class SA_Singleton<T> : EventDispatcher where T : MonoBehaviour
{
	static T single;

	public static T instance
	{
		get
		{
			if (single == null)
			{
				GameObject go = new GameObject (typeof (T).Name);
				DontDestroyOnLoad (go);
				single = go.AddComponent<T> ();
			}
			return single;
		}
	}
}

public enum GPConnectionState
{
	STATE_UNCONFIGURED,
	STATE_CONNECTED
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	GPConnectionState connection;

	public static GPConnectionState state { get { return instance.connection; } }

	// Signs in, with no account behind it.
	public void connect ()
	{
		Later (() =>
		{
			connection = GPConnectionState.STATE_CONNECTED;
			dispatch ("player_connected");
		});
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public List<string> achievements = new List<string> ();

	public void UnlockAchievementById (string achievementId)
	{
		if (!achievements.Contains (achievementId))
		{
			achievements.Add (achievementId);
		}
	}

	public void LoadAchievements ()
	{
		Debug.Log ("Achievements loaded");
	}

	public void ShowAchievementsUI ()
	{
		Debug.Log ("Achievements unlocked: " + string.Join (", ", achievements));
	}
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	public event Action<int> OnNotificationIdLoaded;
	public List<string> scheduled = new List<string> ();
	// Host: the id of the notification that opened the game, -1 when none.
	public int launchNotificationId = -1;
	int lastId;

	public int ScheduleLocalNotification (string title, string message, int seconds)
	{
		scheduled.Add (title + ": " + message + " in " + seconds + " s");
		return ++lastId;
	}

	public void CancelAllLocalNotifications ()
	{
		scheduled.Clear ();
	}

	public void LocadAppLaunchNotificationId ()
	{
		int id = launchNotificationId;
		Later (() => OnNotificationIdLoaded?.Invoke (id));
	}
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class BillingResult
{
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;

	public BillingResult (int response, string message)
	{
		this.response = response;
		this.message = message;
	}

	public bool isSuccess { get { return response == 0; } }
}

public class AndroidInventory
{
	// The products bought: it starts empty, and only a test adds to it.
	public List<string> purchases = new List<string> ();

	public bool IsProductPurchased (string SKU)
	{
		return purchases.Contains (SKU);
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public bool IsConnectd;
	public AndroidInventory inventory = new AndroidInventory ();

	public void loadStore ()
	{
		Later (() =>
		{
			IsConnectd = true;
			dispatch ("on_billing_setup_finished", new BillingResult (0, "Setup successful"));
		});
	}

	public void retrieveProducDetails ()
	{
		Later (() => dispatch ("on_retrieve_produc_finished", new BillingResult (0, "Inventory loaded")));
	}

	// Nothing is sold here: every purchase is refused.
	public void purchase (string SKU)
	{
		Later (() => dispatch ("on_product_purchased", new BillingResult (3, "Billing unavailable, " + SKU + " not bought")));
	}
}

public static class AndroidMessage
{
	public static void Create (string title, string message)
	{
		Debug.Log ("Message " + title + ": " + message);
	}
}

public static class AndroidSocialGate
{
	public static void StartShareIntent (string caption, string message, Texture2D texture, string packageNamePattern)
	{
		Debug.Log (caption + " to " + packageNamePattern + ": " + message + (texture == null ? "" : " with a " + texture.width + "x" + texture.height + " image"));
	}
}

// Enabled means shown.
public class AndroidAdMobBanner : MonoBehaviour
{
	public void HideBanner ()
	{
		enabled = false;
	}
}

public class AndroidAdMobBannerInterstitial : MonoBehaviour
{
}
