using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drag item that keeps the list of items being dragged; a non-interactable item does not start a drag.
/// </summary>
public class UIDragDropItemCustom : UIDragDropItem
{
	public static List<UIDragDropItemCustom> draggedItems = new List<UIDragDropItemCustom>();

	public bool interactable = true;

	protected override void OnDragStart()
	{
		if (!interactable)
			return;
		base.OnDragStart();
	}

	protected override void OnDragDropStart()
	{
		draggedItems.Add(this);
		base.OnDragDropStart();
	}

	protected override void OnDragDropRelease(GameObject surface)
	{
		draggedItems.Remove(this);
		base.OnDragDropRelease(surface);
	}
}
