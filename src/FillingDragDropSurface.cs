/*
 * Drop target for one cup slot: it passes a valid dropped shelf item's sprite name to
 * FillingManager.SetCup for this slot.
 */
using UnityEngine;

public class FillingDragDropSurface : MonoBehaviour {

    public FillingManager fillingManager;
    public int iCupSlot;
    
    private void OnDrop(GameObject go) {
        // Accepts only objects whose name contains "Item", that have a child UISprite, and whose
        // CupcakeDragDropItem is enabled; it ignores anything else.
        if ((this.gameObject!= null) && (go != null) && (go.GetComponentInChildren<UISprite>()!=null) && (go.name.Contains("Item")) && (go.GetComponent<CupcakeDragDropItem>().enabled ) ) {
            Debug.Log("setCup: " + go.GetComponentInChildren<UISprite>().spriteName+ " go.name: "+ go.name);
            fillingManager.SetCup(iCupSlot,go.GetComponentInChildren<UISprite>().spriteName);
        }
    }
}
