// Stand-in for the game engine's (UnityEngine 4.x) object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Not the engine: only the members that the game's scripts and the other stand-ins call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Keeps Unity's object model in memory: GameObjects register in a shared Engine list and hold
	/// their Transform as their first component, activation, cloning and destruction go through
	/// Engine, and Transforms combine parent matrices to give world position and rotation.
	/// </summary>
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull (Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static implicit operator bool (Object o)
		{
			return !IsNull (o);
		}

		public static bool operator == (Object a, Object b)
		{
			return IsNull (a) ? IsNull (b) : !IsNull (b) && (object)a == (object)b;
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// This cast makes a Component argument throw InvalidCastException, whereas Unity
			// clones that component's GameObject and returns the matching component.
			GameObject copy = Engine.Clone ((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake (copy);
			return copy;
		}

		public static void Destroy (Object obj)
		{
			// A Component argument throws here, whereas Unity's Destroy removes just that
			// component.
			GameObject go = (GameObject)obj;
			Engine.Disable (go);
			Engine.Remove (go);
		}

		/// <summary>
		/// A Component argument throws here, whereas Unity keeps that component's GameObject.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{
			((GameObject)target).keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool asset;
		internal bool keep;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			transform = Array.IndexOf (types, typeof (RectTransform)) >= 0 ? new RectTransform () : new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			Engine.objects.Add (this);
			foreach (Type t in types)
			{
				if (t != typeof (RectTransform))
				{
					AddComponent (t);
				}
			}
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy { get { return active && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }

		public void SetActive (bool value)
		{
			if (!value)
			{
				Engine.Disable (this);
			}
			active = value;
			Engine.Wake (this);
		}

		public static GameObject Find (string name)
		{
			return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Engine.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);
		}

		public Component AddComponent (Type componentType)
		{
			Component c = (Component)Activator.CreateInstance (componentType, true);
			c.gameObject = this;
			components.Add (c);
			Engine.Wake (this);
			return c;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (string className)
		{
			return AddComponent (Engine.TypeNamed (className));
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public Component GetComponent (Type type)
		{
			return components.FirstOrDefault (type.IsInstanceOfType);
		}

		public Component GetComponent (string type)
		{
			return components.FirstOrDefault (c => c.GetType ().Name == type);
		}

		public Component[] GetComponentsInChildren (Type type)
		{
			return Engine.Tree (this).Where (o => o.activeInHierarchy).SelectMany (o => o.components).Where (type.IsInstanceOfType).ToArray ();
		}

		public void SendMessage (string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ())
			{
				Engine.Send (b, methodName, value);
			}
		}

		internal void MakeAsset ()
		{
			foreach (GameObject o in Engine.Tree (this))
			{
				o.asset = true;
				Engine.objects.Remove (o);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Animation animation { get { return gameObject.animation; } }

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		public Component GetComponent (Type type)
		{
			return gameObject.GetComponent (type);
		}

		public Component GetComponent (string type)
		{
			return gameObject.GetComponent (type);
		}

		public Component[] GetComponentsInChildren (Type type)
		{
			return gameObject.GetComponentsInChildren (type);
		}

		public void SendMessage (string methodName, object value = null)
		{
			gameObject.SendMessage (methodName, value);
		}

		internal Component Copy ()
		{
			return (Component)MemberwiseClone ();
		}
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				// Only OnDisable is sent, whereas Unity also calls OnEnable when a disabled
				// Behaviour on an active object is enabled again.
				if (on && !value && gameObject.activeInHierarchy)
				{
					Engine.Send (this, "OnDisable", null);
				}
				on = value;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void StartCoroutine (string methodName, object value = null)
		{
			Engine.StartRoutine (this, methodName, value);
		}

		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add (new Engine.Timer { owner = this, method = methodName, due = Time.time + time });
		}

		public void CancelInvoke (string methodName)
		{
			Engine.invokes.RemoveAll (i => (object)i.owner == this && i.method == methodName);
		}

		public bool IsInvoking (string methodName)
		{
			return Engine.invokes.Exists (i => (object)i.owner == this && i.method == methodName);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if ((object)parentTransform != null)
				{
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if ((object)value != null)
				{
					value.children.Add (this);
					if (value.gameObject.asset)
					{
						gameObject.MakeAsset ();
					}
				}
				// World position and rotation are restored but localScale is left unchanged,
				// whereas Unity also adjusts it to keep the world scale.
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.localToWorldMatrix.MultiplyPoint (localPosition); }
			set { localPosition = parent == null ? value : parent.worldToLocalMatrix.MultiplyPoint (value); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS (localPosition, localRotation, localScale);
				return parent == null ? local : parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 TransformDirection (Vector3 direction)
		{
			return rotation * direction;
		}

		public void Rotate (float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler (xAngle, yAngle, zAngle);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}
}
