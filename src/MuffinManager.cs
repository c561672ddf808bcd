/*
 * Decides whether a dropped decoration lands on the muffin by testing it against a 2D polygon
 * collider. It also offers point and box tests against that shape for other callers.
 */
using UnityEngine;

public class MuffinManager : MonoBehaviour {

    public DecoratingManager decoratingManager;
    public PolygonCollider2D polyColl2d;
    
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    private void OnPress(bool isDown)
    {
        if (isDown) {
        }
    }

    /// <summary>
    /// Tests the item's position against the exact polygon. On a hit, the manager places a
    /// decoration there under the item's name and the dragged object is destroyed; on a miss, the
    /// item goes back to its start position.
    /// </summary>
    public void OnDropItem(GameObject goOriginalItem)
    {
        Vector3 itemPos = goOriginalItem.transform.position;
        Debug.Log("MuffinManager.OnDropItem ");
        if (polyColl2d.OverlapPoint(itemPos))
        {
            decoratingManager.PlaceObjectOnMuffin(itemPos, goOriginalItem.name);
            Destroy(goOriginalItem);
            Debug.Log("MuffinManager: trafiłeś !");
        }
        else
        {
            goOriginalItem.GetComponent<BringToPos>().BringToStartPos(-1.0f);
            Debug.Log("MuffinManager: nie trafiłeś !");
        }
    }

    public bool IsPointInCollider(Vector3 v3Pos)
    {
        bool bRes = polyColl2d.OverlapPoint(v3Pos);
        return bRes;
    }
    /// <summary>
    /// Looser than IsPointInCollider: this tests the polygon's axis-aligned bounding box, so points
    /// in the box but outside the shape still count.
    /// </summary>
    public bool IsPointInBounds(Vector3 v3Pos)
    {
        bool bInBounds = polyColl2d.bounds.Contains(v3Pos);
        return bInBounds;
    }

    /// <summary>
    /// Uses the BoxCollider on the polygon's object or one of its parents, and checks whether its
    /// bounding box overlaps the given box.
    /// </summary>
    public bool IsPointInBounds2(BoxCollider box)
    {
        BoxCollider boxMuffin = polyColl2d.GetComponentInParent<BoxCollider>();
        bool isIntersecting = boxMuffin.bounds.Intersects(box.bounds);
        return isIntersecting;
    }

    public void DragAndDropAction(bool bDrop)
    {
    }

    public void StartDragAction(string sTag)
    {
    }
}
