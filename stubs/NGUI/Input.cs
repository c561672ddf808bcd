// Stand-in for NGUI's input side: UICamera (with host helpers that deliver NGUI's events),
// UIEventListener, UIButtonColor, UIButton, UIPlaySound, UIDragDropItem and UIDragDropRoot.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> list = new List<UICamera> ();
	static Camera mCurrentCamera;
	public static Vector2 lastEventPosition;
	public static GameObject hoveredObject;
	internal static GameObject dragged;

	static UICamera () { StandIn.OnReset += () => { list.Clear (); mCurrentCamera = null; lastEventPosition = Vector2.zero; hoveredObject = null; }; }

	public static Camera mainCamera { get { return list.Count > 0 ? list[0].GetComponent<Camera> () : null; } }
	public static Camera currentCamera { get { return mCurrentCamera != null ? mCurrentCamera : mainCamera; } set { mCurrentCamera = value; } }

	void OnEnable () { list.Add (this); }
	void OnDisable () { list.Remove (this); }

	// NGUI's input reaches only active objects with an enabled collider.
	public static bool Reaches (GameObject go)
	{
		return go != null && go.activeInHierarchy && System.Array.Exists (go.GetComponents<Collider> (), c => c.enabled);
	}

	// Host helpers. A tap: OnPress(true), OnPress(false), OnClick.
	public static void Click (GameObject go)
	{
		if (!Reaches (go))
			return;
		hoveredObject = go;
		Notify (go, "OnPress", true);
		Notify (go, "OnPress", false);
		Notify (go, "OnClick", null);
	}

	public static void Press (GameObject go, bool pressed)
	{
		if (!pressed || Reaches (go))
			Notify (go, "OnPress", pressed);
	}

	// Drags item from where it is to the surface's position and lets go there; onTheWay runs over
	// the surface before the release (the host's contacts during the drag).
	public static void DragAndDrop (GameObject item, GameObject surface, System.Action onTheWay = null)
	{
		if (!Reaches (item))
			return;
		Vector2 from = ToScreen (item.transform.position), to = surface != null ? ToScreen (surface.transform.position) : from;
		lastEventPosition = from;
		Notify (item, "OnPress", true);
		dragged = null;
		Notify (item, "OnDragStart", null);
		item = dragged ?? item;
		lastEventPosition = to;
		Notify (item, "OnDrag", to - from);
		hoveredObject = Reaches (surface) ? surface : null;
		onTheWay?.Invoke ();
		Notify (hoveredObject, "OnDrop", item);
		Notify (item, "OnPress", false);
		Notify (item, "OnDragEnd", null);
	}

	static void Notify (GameObject go, string name, object arg)
	{
		if (go != null && go.activeInHierarchy)
			go.SendMessage (name, arg, SendMessageOptions.DontRequireReceiver);
	}

	internal static Vector2 ToScreen (Vector3 world) { Camera c = currentCamera; return c != null ? c.WorldToScreenPoint (world) : world; }
	internal static Vector3 ToWorld (Vector2 screen) { Camera c = currentCamera; return c != null ? c.ScreenToWorldPoint (screen) : (Vector3)screen; }
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate (GameObject go);

	public VoidDelegate onClick;

	/// <summary>
	/// Only clicks are forwarded here; NGUI's UIEventListener also has onPress, onDrag, onDrop and
	/// other delegates.
	/// </summary>
	void OnClick () { if (onClick != null) onClick (gameObject); }

	public static UIEventListener Get (GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener> ();
		return l != null ? l : go.AddComponent<UIEventListener> ();
	}
}

public class UIButtonColor : MonoBehaviour
{
	/// <summary>
	/// Only Normal and Disabled exist here; NGUI's UIButtonColor also has Hover and Pressed states
	/// with their own colours.
	/// </summary>
	public enum State { Normal, Disabled }

	public GameObject tweenTarget;
	public Color disabledColor = Color.grey;
	protected Color mDefaultColor = Color.white;
	protected State mState = State.Normal;
	protected bool mInitDone;

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }
	protected T OnTarget<T> () { return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<T> (); }

	protected virtual void Awake () { if (!mInitDone) OnInit (); }
	protected virtual void OnInit ()
	{
		mInitDone = true;
		if (tweenTarget == null)
			tweenTarget = gameObject;
		UIWidget w = OnTarget<UIWidget> ();
		if (w != null)
			mDefaultColor = w.color;
	}
	protected virtual void OnEnable () { if (mInitDone) SetState (isEnabled ? State.Normal : State.Disabled, true); }
	protected virtual void OnDisable () { if (mInitDone) SetState (State.Normal, true); }

	// NGUI fades the target widget to the state's colour; here it takes it at once.
	public virtual void SetState (State state, bool instant)
	{
		mState = state;
		UIWidget w = OnTarget<UIWidget> ();
		if (w != null)
			w.color = state == State.Disabled ? disabledColor : mDefaultColor;
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate> ();
	string mNormalSprite;

	// Enabled means the component and its collider are on; switching it switches the collider.
	public override bool isEnabled
	{
		get { Collider c = GetComponent<Collider> (); return enabled && c != null && c.enabled; }
		set
		{
			if (isEnabled == value)
				return;
			Collider c = GetComponent<Collider> ();
			if (c == null)
			{
				enabled = value;
				return;
			}
			c.enabled = value;
			SetState (value ? State.Normal : State.Disabled, false);
		}
	}

	public string normalSprite
	{
		get { if (!mInitDone) OnInit (); return mNormalSprite; }
		set
		{
			if (!mInitDone) OnInit ();
			mNormalSprite = value;
			UISprite s = OnTarget<UISprite> ();
			if (mState == State.Normal && s != null && !string.IsNullOrEmpty (value))
				s.spriteName = value;
		}
	}

	protected override void OnInit ()
	{
		base.OnInit ();
		UISprite s = OnTarget<UISprite> ();
		if (s != null && string.IsNullOrEmpty (mNormalSprite))
			mNormalSprite = s.spriteName;
	}

	protected virtual void OnClick ()
	{
		if (current != null || !isEnabled)
			return;
		current = this;
		EventDelegate.Execute (onClick);
		current = null;
	}
}

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;

	/// <summary>
	/// Nothing calls Play on its own here; NGUI's UIPlaySound plays on its trigger, a click by
	/// default.
	/// </summary>
	public void Play () { NGUITools.PlaySound (audioClip, volume); }
}

public class UIDragDropRoot : MonoBehaviour
{
	public static Transform root;

	void OnEnable () { root = transform; }
	void OnDisable () { if (root == transform) root = null; }
}

public class UIDragDropItem : MonoBehaviour
{
	protected Transform mParent;
	protected bool mDragging;

	public bool cloneOnDrag;

	protected virtual void Start () { }
	protected virtual void Update () { }

	// With cloneOnDrag a copy is dragged and the item stays where it is.
	protected virtual void OnDragStart ()
	{
		// No restriction or press-and-hold check here; NGUI's OnDragStart also weighs the item's
		// restriction before a drag begins.
		if (!enabled)
			return;
		UIDragDropItem item = this;
		if (cloneOnDrag)
		{
			GameObject clone = NGUITools.AddChild (transform.parent.gameObject, gameObject);
			clone.transform.localPosition = transform.localPosition;
			item = clone.GetComponent<UIDragDropItem> ();
			UICamera.dragged = clone;
		}
		item.mDragging = true;
		item.OnDragDropStart ();
	}

	protected virtual void OnDrag (Vector2 delta)
	{
		if (enabled && mDragging)
			OnDragDropMove (delta);
	}

	// Switched off mid-drag, the item lets go where it is.
	protected virtual void OnDisable ()
	{
		if (!mDragging)
			return;
		mDragging = false;
		OnDragDropRelease (UICamera.hoveredObject);
	}

	protected virtual void OnDragEnd ()
	{
		if (!enabled || !mDragging)
			return;
		mDragging = false;
		OnDragDropRelease (UICamera.hoveredObject);
	}

	// Switches its input off (through its UIButton if it has one) and moves under the drag root.
	protected virtual void OnDragDropStart ()
	{
		SetInput (false);
		mParent = transform.parent;
		Transform root = UIDragDropRoot.root;
		GameObject found = root == null ? GameObject.Find ("Drag and Drop Root") : null;
		if (found != null)
			root = found.transform;
		if (root != null)
			transform.parent = root;
		Reposition (mParent);
	}

	protected virtual void OnDragDropMove (Vector2 delta)
	{
		Vector3 d = UICamera.ToWorld (UICamera.lastEventPosition) - UICamera.ToWorld (UICamera.lastEventPosition - delta);
		transform.position += new Vector3 (d.x, d.y, 0f);
	}

	// Returns to the parent it had, input on again.
	protected virtual void OnDragDropRelease (GameObject surface)
	{
		SetInput (true);
		if (cloneOnDrag)
		{
			NGUITools.Destroy (gameObject);
			return;
		}
		// Only the old parent is used here; NGUI's release first looks for a UIDragDropContainer
		// above the surface and moves the item into it when found.
		transform.parent = mParent;
		NGUITools.MarkParentAsChanged (gameObject);
		Reposition (mParent);
	}

	void SetInput (bool on)
	{
		UIButton button = GetComponent<UIButton> ();
		Collider c = GetComponent<Collider> ();
		if (button != null)
			button.isEnabled = on;
		else if (c != null)
			c.enabled = on;
	}

	static void Reposition (Transform t)
	{
		UIGrid grid = t != null ? t.GetComponentInParent<UIGrid> () : null;
		if (grid != null)
			grid.Reposition ();
	}
}
