/*
 * Marks an object as a drop target; its OnDrop does nothing.
 */
using UnityEngine;

public class CupcakeDragDropSurface : MonoBehaviour
{
	public				GameObject			goDropReceiver;

	void OnDrop(GameObject go)
	{
	}
}
