/*
 * Drag-and-drop item that tells a manager object about drag start and release through SendMessage,
 * and decides what happens to itself on release. At drag start it can fix a button's disabled
 * colour and stop a scale tween. On release over an object with CupcakeDragDropSurface, it either
 * moves itself under that surface and hands itself to the manager's OnDropItem, or hands over its
 * prefab and destroys itself. On any other surface it can return to its start position.
 */
using UnityEngine;

public class CupcakeDragDropItem : UIDragDropItem
{
	public GameObject				prefab;
	public GameObject				goDragDropManager;
	public bool						bDisableTweener;
	public bool						bChangeParent = true;
	public bool						bBringBack;
	public bool						bSendTagOnStartDrag;

	protected override void OnDragDropStart()
	{
		// With bDisableTweener, the button's disabled colour becomes white and a running
		// TweenScale is set to unit scale and stopped, so the item keeps a steady look while
		// dragged.
		if (bDisableTweener)
		{
			if (gameObject.GetComponent<UIButton>() != null)
			{
				UIButton componentButton = gameObject.GetComponent<UIButton>();
				if (componentButton)
				{
					componentButton.disabledColor = Color.white;
				}
			}
			else if (gameObject.GetComponent<UIButtonCustom>() != null)
			{
				UIButtonCustom componentButton = gameObject.GetComponent<UIButtonCustom>();
				if (componentButton)
				{
					componentButton.disabledColor = Color.white;
				}
			}


			TweenScale tweenScale = gameObject.GetComponentInChildren<TweenScale>();
			if (tweenScale && tweenScale.enabled)
			{
				tweenScale.value = new Vector3(1.0f, 1.0f, 1.0f);
				tweenScale.enabled = false;
			}
		}

		if (goDragDropManager)
		{
			// DontRequireReceiver lets the manager leave out StartDragAction. The tag is sent
			// whatever bSendTagOnStartDrag holds.
			goDragDropManager.SendMessage("StartDragAction", gameObject.tag, SendMessageOptions.DontRequireReceiver);
		}
		base.OnDragDropStart();
	}

	protected override void OnDragDropRelease(GameObject surface)
	{
		bool bInTarget = false;
		// Release is reported as DragAndDropAction(true) before the surface is checked.
		goDragDropManager.SendMessage("DragAndDropAction", true, SendMessageOptions.DontRequireReceiver);

		if (surface != null)
		{
			Debug.Log ("(surface != null )  OnDragDropRelease gdzie spadło " + surface.name);
			CupcakeDragDropSurface cDDSurface = surface.GetComponent<CupcakeDragDropSurface>();
			if(cDDSurface != null)
			{
				if (prefab == null)
				{
					if (bChangeParent)
					{
						gameObject.transform.parent = surface.transform;
						NGUITools.MarkParentAsChanged(gameObject);
					}
					
					goDragDropManager.SendMessage ("OnDropItem", gameObject);
				}
				else
				{
					goDragDropManager.SendMessage ("OnDropItem", prefab);
					NGUITools.Destroy(gameObject);
				}

				// This return skips base.OnDragDropRelease, so a drop on a CupcakeDragDropSurface
				// never runs the base release handling.
				return;
			}
			else if(bBringBack && !bInTarget)
			{
				// A surface without CupcakeDragDropSurface sends the item back through BringToPos
				// when bBringBack is set.
				BringToPos bringToPos = gameObject.GetComponent<BringToPos>();
				if (bringToPos)
				{
					bringToPos.BringToStartPos(-1f);
				}
			}
		}
		else
		{
		}
		base.OnDragDropRelease(surface);
	}
}
