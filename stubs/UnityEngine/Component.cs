// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour, with coroutines and their
// yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		/// <summary>
		/// Any tag string just compares here, while Unity reports an error when the tag is not
		/// defined.
		/// </summary>
		public bool CompareTag (string tag) { return owner.tag == tag; }

		public T GetComponent<T> () { return owner.GetComponent<T> (); }
		public T[] GetComponents<T> () { return owner.GetComponents<T> (); }
		public T GetComponentInChildren<T> () { return owner.GetComponentInChildren<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive) { return owner.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> () { return owner.GetComponentsInChildren<T> (); }
		public T GetComponentInParent<T> () { return owner.GetComponentInParent<T> (); }

		public void SendMessage (string methodName, object value) { owner.SendMessage (methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool enabledState = true;

		public virtual bool enabled
		{
			get { return enabledState; }
			set
			{
				if (enabledState == value)
					return;
				enabledState = value;
				if (this is MonoBehaviour b && b.awoken && !destroyed && gameObject.activeInHierarchy)
					Engine.Call (b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine> ();

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError ("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine (this, routine);
			coroutines.Add (c);
			c.Resume ();
			return c;
		}
		public void StopAllCoroutines ()
		{
			foreach (Coroutine c in coroutines)
				c.done = true;
			coroutines.Clear ();
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext () { return keepWaiting; }
		public virtual void Reset () { }
	}

	/// <summary>A running coroutine: the stand-in's loop resumes it once its wait is over.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal bool done;
		object waitFor;
		float resumeAt;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			stack.Push (routine);
		}

		static readonly object nextFrame = new object ();
		bool begun;
		int yieldedFrame;

		bool Waiting ()
		{
			switch (waitFor)
			{
				case WaitForSeconds _: return Time.time < resumeAt || Time.frameCount <= yieldedFrame;
				case Coroutine c: return !c.done;
				case CustomYieldInstruction y: return y.keepWaiting;
				default: return Time.frameCount <= yieldedFrame;
			}
		}

		internal void Resume ()
		{
			if (done || owner.destroyed || (begun && Waiting ()))
				return;
			begun = true;
			waitFor = null;
			while (!done && stack.Count > 0)
			{
				bool more;
				try { more = stack.Peek ().MoveNext (); }
				catch (Exception e)
				{
					Debug.LogException (e);
					more = false;
					stack.Clear ();
				}
				if (!more)
				{
					if (stack.Count > 0)
						stack.Pop ();
					continue;
				}
				object current = stack.Peek ().Current;
				if (current is IEnumerator nested && !(current is CustomYieldInstruction))
				{
					stack.Push (nested);
					continue;
				}
				waitFor = current ?? nextFrame;
				yieldedFrame = Time.frameCount;
				if (current is WaitForSeconds w)
					resumeAt = Time.time + w.seconds;
				return;
			}
			done = true;
			owner.coroutines.Remove (this);
		}
	}
}
