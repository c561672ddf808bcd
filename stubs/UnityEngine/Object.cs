// Stand-in for UnityEngine.Object: identity, the "destroyed equals null" rule, Destroy,
// DontDestroyOnLoad, Instantiate (a copy of the whole hierarchy with references remapped) and
// FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { HideAndDontSave = 61 }

	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public HideFlags hideFlags { get; set; }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public static bool operator == (Object a, Object b)
		{
			bool aNull = IsNull (a), bNull = IsNull (b);
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return other is Object o ? this == o : other == null && IsNull (this); }
		public override int GetHashCode () { return id; }

		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { if (!IsNull (obj)) StandIn.QueueDestroy (obj, t); }
		/// <summary>
		/// A Transform passed here is silently left alone in this stub. Unity also refuses to
		/// destroy a Transform, but it logs an error saying so.
		/// </summary>
		public static void DestroyImmediate (Object obj) { Engine.DestroyNow (obj); }
		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static Object FindObjectOfType (Type type) { return Engine.Find (type).FirstOrDefault (); }
		public static T FindObjectOfType<T> () where T : Object { return Engine.Find (typeof (T)).OfType<T> ().FirstOrDefault (); }
		public static T[] FindObjectsOfType<T> () where T : Object { return Engine.Find (typeof (T)).OfType<T> ().ToArray (); }

		public static Object Instantiate (Object original, Transform parent, bool instantiateInWorldSpace) { return Clone (original, parent, null, null, instantiateInWorldSpace); }
		public static T Instantiate<T> (T original, Transform parent) where T : Object { return (T)Clone (original, parent, null, null, false); }

		static Object Clone (Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Only GameObjects and components are copied. Any other Object comes back as the same
			// instance, whereas Unity's Instantiate returns a new copy of it.
			if (source == null)
				return original;
			var map = new Dictionary<object, object> ();
			GameObject copy = Engine.CopyHierarchy (source, map);
			foreach (var pair in map.Where (p => p.Key is Component && !(p.Key is Transform)).ToList ())
				Engine.CopyFields (pair.Key, pair.Value, map);
			copy.name = source.name + "(Clone)";
			if (parent != null)
				copy.transform.SetParent (parent, worldSpace);
			if (position.HasValue)
				copy.transform.SetPositionAndRotation (position.Value, rotation.Value);
			Engine.Activate (copy, false);
			return (Object)map[original];
		}
	}

	/// <summary>Stand-in engine internals: the object registry, lifecycle calls and copying.</summary>
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		internal static IEnumerable<Object> Find (Type type)
		{
			foreach (GameObject go in objects.ToArray ())
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType (go))
					yield return go;
				foreach (Component c in go.components.ToArray ())
					if (type.IsInstanceOfType (c) && !c.destroyed)
						yield return c;
			}
		}

		internal static MethodInfo Method (Type type, string name)
		{
			if (methods.TryGetValue ((type, name), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof (MonoBehaviour); t = t.BaseType)
				found = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where (m => m.Name == name && m.GetParameters ().Length <= 1 && !m.IsGenericMethodDefinition)
					.OrderBy (m => m.GetParameters ().Length).FirstOrDefault ();
			return methods[(type, name)] = found;
		}

		/// <summary>Calls a lifecycle or message method; an exception is logged, as the engine does.</summary>
		internal static object Call (MonoBehaviour b, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = Method (b.GetType (), name);
			if (m == null)
				return null;
			try
			{
				ParameterInfo[] p = m.GetParameters ();
				return m.Invoke (b, p.Length == 0 ? null : new[] { withArg ? arg : (p[0].ParameterType.IsValueType ? Activator.CreateInstance (p[0].ParameterType) : null) });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException (e.InnerException);
				return null;
			}
		}

		internal static IEnumerable<GameObject> Subtree (GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray ())
				foreach (GameObject g in Subtree (child.gameObject))
					yield return g;
		}

		/// <summary>Runs Awake and OnEnable (or OnDisable) where activity changed under root.</summary>
		internal static void Activate (GameObject root, bool wasActive)
		{
			bool active = root.activeInHierarchy;
			if (active == wasActive)
				return;
			foreach (GameObject go in Subtree (root).ToList ())
			{
				if (go.destroyed || (go != root && !go.activeSelf))
					continue;
				foreach (Component c in go.components.ToArray ())
				{
					if (!(c is MonoBehaviour b) || b.destroyed || go.activeInHierarchy != active)
						continue;
					if (active)
					{
						if (!b.awoken)
						{
							b.awoken = true;
							Call (b, "Awake");
						}
						if (b.enabled && !b.destroyed && go.activeInHierarchy)
							Call (b, "OnEnable");
					}
					else
					{
						b.StopAllCoroutines ();
						if (b.enabled && b.awoken)
							Call (b, "OnDisable");
					}
				}
			}
		}

		internal static void DestroyNow (Object obj)
		{
			if (obj == null)
				return;
			if (obj is GameObject go)
			{
				foreach (GameObject g in Subtree (go).Reverse ().ToList ())
				{
					bool active = g.activeInHierarchy;
					foreach (Component c in g.components.ToArray ())
						DestroyComponent (c, active);
					g.destroyed = true;
					objects.Remove (g);
				}
				go.transform.parentTransform?.children.Remove (go.transform);
				go.transform.parentTransform = null;
			}
			else if (obj is Component c && !(c is Transform))
			{
				DestroyComponent (c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove (c);
			}
			else if (!(obj is Component))
				obj.destroyed = true;
		}

		static void DestroyComponent (Component c, bool active)
		{
			if (c is MonoBehaviour b && b.awoken)
			{
				b.StopAllCoroutines ();
				if (active && b.enabled)
					Call (b, "OnDisable");
				Call (b, "OnDestroy");
			}
			c.destroyed = true;
		}

		internal static GameObject CopyHierarchy (GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject (source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.isStatic = source.isStatic;
			copy.activeSelf = source.activeSelf;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component clone = (Component)Activator.CreateInstance (c.GetType (), true);
				clone.gameObject = copy;
				if (c is Behaviour cb)
					((Behaviour)clone).enabledState = cb.enabledState;
				copy.components.Add (clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children)
				if (!child.gameObject.destroyed)
				{
					GameObject childCopy = CopyHierarchy (child.gameObject, map);
					childCopy.transform.parentTransform = copy.transform;
					copy.transform.children.Add (childCopy.transform);
				}
			return copy;
		}

		/// <summary>Copies what the engine would serialize: every field of the stand-ins' own types,
		/// the public and [SerializeField] fields of the game's.</summary>
		internal static void CopyFields (object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType (); t != null && t != typeof (MonoBehaviour) && t != typeof (Behaviour) && t != typeof (Component); t = t.BaseType)
			{
				bool standIn = t.Assembly == typeof (Object).Assembly;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Public delegate fields, and public fields holding instances of classes
					// without [Serializable], still reach the clone here: delegates are rebound to
					// the copies and other objects are shared by reference. Unity does not
					// serialize such fields, so after Instantiate they keep the new component's
					// initial values.
					if (!standIn && ((!f.IsPublic && f.GetCustomAttribute<SerializeField> () == null) || f.IsNotSerialized || f.IsInitOnly))
						continue;
					f.SetValue (to, CopyValue (f.GetValue (from), map));
				}
			}
		}

		static object CopyValue (object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType ().IsPrimitive || value.GetType ().IsEnum)
				return value;
			if (value is Object)
				return map.TryGetValue (value, out object mapped) ? mapped : value;
			if (value is Delegate d)
			{
				Delegate result = null;
				foreach (Delegate part in d.GetInvocationList ())
					result = Delegate.Combine (result, part.Target != null && map.TryGetValue (part.Target, out object target)
						? Delegate.CreateDelegate (d.GetType (), target, part.Method) : part);
				return result;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance (array.GetType ().GetElementType (), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue (CopyValue (array.GetValue (i), map), i);
				return copy;
			}
			Type type = value.GetType ();
			if (value is IList list && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance (type);
				foreach (object item in list)
					copy.Add (CopyValue (item, map));
				return copy;
			}
			if (type.IsValueType || type.IsDefined (typeof (SerializableAttribute), false))
			{
				if (map.TryGetValue (value, out object done))
					return done;
				object copy = type.IsValueType ? value : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject (type);
				if (!type.IsValueType)
					map[value] = copy;
				foreach (FieldInfo f in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue (copy, CopyValue (f.GetValue (value), map));
				return copy;
			}
			return value;
		}
	}
}
