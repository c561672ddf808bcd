/*
 * Drag item that, at drag start, can whiten its button's disabled colour. It then sends the
 * manager either StartDragAction with its tag or DragAndDropAction(false). Release goes straight
 * to the base class.
 */
using UnityEngine;

public class CupcakeDragItem : UIDragDropItem
{
	public			GameObject			goDragDropManager;
	public			bool				bDisableTweener;
	public			bool				bBringBack;
	public			bool				bSendTagOnStartDrag;

	protected override void OnDragDropStart()
	{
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
		}

		if (goDragDropManager)
		{
			if (bSendTagOnStartDrag)
			{
				// These sends omit DontRequireReceiver, so Unity logs an error if the manager has
				// no such method.
				goDragDropManager.SendMessage("StartDragAction", gameObject.tag);
			}
			else
			{
				goDragDropManager.SendMessage("DragAndDropAction", false);
			}
		}
		base.OnDragDropStart();
	}

	protected override void OnDragDropRelease(GameObject surface)
	{
		base.OnDragDropRelease(surface);
	}
}
