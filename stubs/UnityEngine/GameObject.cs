// Stand-in for UnityEngine.GameObject: components, activity, tags, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool keptOnLoad;
		internal bool activeState = true;
		readonly Transform trans;

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name)
		{
			this.name = name;
			trans = new Transform { gameObject = this };
			components.Add (trans);
			Engine.objects.Add (this);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here, and an unknown tag simply matches no object in
		/// FindGameObjectsWithTag. Unity throws for a tag that is not defined in the project, both
		/// when setting it and when searching by it.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public bool activeSelf { get { return activeState; } internal set { activeState = value; } }
		public bool activeInHierarchy
		{
			get { return activeState && !destroyed && (trans.parentTransform == null || trans.parentTransform.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			if (activeState == value || destroyed)
				return;
			bool was = activeInHierarchy;
			activeState = value;
			Engine.Activate (this, was);
		}

		public Component AddComponent (Type type)
		{
			// A type that does not derive from Component throws here. Unity's AddComponent logs an
			// error and returns null instead.
			var c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour b && activeInHierarchy)
			{
				b.awoken = true;
				Engine.Call (b, "Awake");
				if (b.enabled && !b.destroyed && activeInHierarchy)
					Engine.Call (b, "OnEnable");
			}
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		IEnumerable<Component> Live (Type type) { return components.Where (c => !c.destroyed && type.IsInstanceOfType (c)); }
		public T GetComponent<T> () { return Live (typeof (T)).OfType<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () { return Live (typeof (T)).OfType<T> ().ToArray (); }
		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			return Engine.Subtree (this).Where (g => includeInactive || g.activeInHierarchy)
				.SelectMany (g => g.Live (typeof (T)).OfType<T> ()).ToArray ();
		}
		public T GetComponentInChildren<T> () { return GetComponentInChildren<T> (false); }
		public T GetComponentInChildren<T> (bool includeInactive) { return GetComponentsInChildren<T> (includeInactive).FirstOrDefault (); }
		public T GetComponentInParent<T> ()
		{
			for (Transform t = trans; t != null; t = t.parentTransform)
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T> () is T found && found != null)
					return found;
			return default (T);
		}

		public void SendMessage (string methodName) { SendMessage (methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage (string methodName, object value) { SendMessage (methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage (methodName, null, options, false); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { SendMessage (methodName, value, options, true); }

		/// <summary>Calls the method on every MonoBehaviour of this active object, disabled ones too.</summary>
		void SendMessage (string methodName, object value, SendMessageOptions options, bool withValue)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ())
					if (!b.destroyed && Engine.Method (b.GetType (), methodName) != null)
					{
						received = true;
						Engine.Call (b, methodName, value, withValue);
					}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>An active object by name, or by path "A/B" (a leading "/" means a root).</summary>
		public static GameObject Find (string name)
		{
			string[] parts = name.TrimStart ('/').Split ('/');
			foreach (GameObject go in Engine.objects.ToArray ())
			{
				if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1])
					continue;
				Transform t = go.transform;
				int i = parts.Length - 2;
				for (; i >= 0 && t.parentTransform != null && t.parentTransform.name == parts[i]; i--)
					t = t.parentTransform;
				if (i < 0 && (!name.StartsWith ("/") || t.parentTransform == null))
					return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag (tag).FirstOrDefault (); }
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.objects.Where (g => !g.destroyed && g.activeInHierarchy && g.tag == tag).ToArray ();
		}
	}
}
