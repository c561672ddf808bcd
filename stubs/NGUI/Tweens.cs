// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenRotation, TweenScale, TweenAlpha,
// TweenColor) and EventDelegate, the inspector-wired callbacks they and UIButton call.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	MonoBehaviour mTarget;
	string mMethodName;
	public bool oneShot;
	// The arguments set in the inspector, passed to the method.
	public Parameter[] parameters = new Parameter[0];

	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;

		public Parameter (UnityEngine.Object obj) { this.obj = obj; }
		/// <summary>
		/// The argument is always obj itself; NGUI's Parameter can also name a field or property of
		/// obj whose value is passed instead.
		/// </summary>
		public object value { get { return obj; } }
	}

	public EventDelegate (MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public bool Execute ()
	{
		if (!ReferenceEquals (mTarget, null) && mTarget == null)
			return false;
		for (Type t = mTarget?.GetType (); t != null; t = t.BaseType)
		{
			MethodInfo m = Array.Find (t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
				x => x.Name == mMethodName && x.GetParameters ().Length == parameters.Length);
			if (m != null)
			{
				m.Invoke (mTarget, Array.ConvertAll (parameters, p => p.value));
				return true;
			}
		}
		return false;
	}

	public static void Execute (List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate d in list.ToArray ())
		{
			if (d == null)
				continue;
			if (d.oneShot)
				list.Remove (d);
			try { d.Execute (); }
			catch (Exception e) { Debug.LogException (e is TargetInvocationException ? e.InnerException : e); }
		}
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate> ();
	float mFactor, mDirection = 1f, mWait;
	bool mStarted;

	protected virtual void Start () { Update (); }
	protected virtual void OnDisable () { mStarted = false; }

	// The first call starts the delay; then the factor moves by deltaTime / duration each frame.
	protected virtual void Update ()
	{
		// Scaled game time, so Time.timeScale slows or stops the tween; NGUI's tweeners ignore the
		// time scale unless ignoreTimeScale is turned off.
		float dt = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mWait = delay;
			dt = 0f;
		}
		if (mWait > 0f)
		{
			mWait -= dt;
			return;
		}
		mFactor += duration > 0f ? mDirection * dt / duration : mDirection;
		if (style == Style.Loop && (mFactor > 1f || mFactor < 0f))
			mFactor -= Mathf.Floor (mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDirection = -mDirection;
		}
		if (style == Style.Once && (duration <= 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01 (mFactor);
			Sample (mFactor, true);
			enabled = false;
			UITweener before = current;
			current = this;
			EventDelegate.Execute (onFinished);
			current = before;
		}
		else
			Sample (mFactor, false);
	}

	public void Sample (float factor, bool isFinished) { OnUpdate (Mathf.Clamp01 (factor), isFinished); }
	protected abstract void OnUpdate (float factor, bool isFinished);

	public void Play (bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
		Update ();
	}
	public void PlayForward () { Play (true); }
	public void PlayReverse () { Play (false); }

	public void ResetToBeginning ()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample (mFactor, false);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate (float f, bool isFinished) { value = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }
	protected override void OnUpdate (float f, bool isFinished) { value = Quaternion.Euler (from * (1f - f) + to * f); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate (float f, bool isFinished) { value = from * (1f - f) + to * f; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	UIRect target { get { UIRect r = GetComponent<UIRect> (); return r != null ? r : GetComponentInChildren<UIRect> (); } }
	public float value
	{
		get { UIRect r = target; return r != null ? r.alpha : 1f; }
		set { UIRect r = target; if (r != null) r.alpha = value; }
	}
	protected override void OnUpdate (float f, bool isFinished) { value = Mathf.Lerp (from, to, f); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	public Color value
	{
		get { UIWidget w = GetComponent<UIWidget> (); return w != null ? w.color : Color.white; }
		set { UIWidget w = GetComponent<UIWidget> (); if (w != null) w.color = value; }
	}
	protected override void OnUpdate (float f, bool isFinished) { value = Color.Lerp (from, to, f); }
}
