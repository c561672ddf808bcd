using UnityEngine;

/// <summary>
/// Button of a shop item; while locked, the item's drag component is off.
/// </summary>
public class UIButtonCustom : UIButton
{
	private bool bLocked;

	public bool isLocked
	{
		get { return bLocked; }
		set
		{
			bLocked = value;
			UIDragDropItem dragItem = GetComponent<UIDragDropItem>();
			if (dragItem != null)
			{
				dragItem.enabled = !bLocked;
			}
		}
	}
}
