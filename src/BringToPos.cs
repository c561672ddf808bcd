using UnityEngine;

public class BringToPos : MonoBehaviour {

    public float fBringToSpeed = 5f;
    public float fBringToPosSpeed = 2f;

    public Transform transMoveToPos;
    public GameObject goNotifyOnEnd;

    // Start position can be transform or it's the original position of object
    public Transform transBringBackStartPos;

    public bool bNo2DCollidersInAction = false;

    /// <summary>
    /// True while a move runs; new move requests are ignored until arrival.
    /// </summary>
    private bool bBringBack;
    private Vector3 v3StartPos;
    private Vector3 v3TargetPos;
    private float fSpeed;

	// Use this for initialization
    void Start() {

        bBringBack = false;
        // Start position is captured once here, so later movement of transBringBackStartPos is not
        // followed.
        if (transBringBackStartPos) {
            v3StartPos = transBringBackStartPos.position;
        }

        else {
            v3StartPos = gameObject.transform.position;
        }

        fSpeed = fBringToSpeed;
    }

	// Update is called once per frame
    void Update() {

        if (bBringBack) {
            // Within 0.001 units the object snaps exactly to the target, then colliders come back
            // and the end message goes out.
            if (Vector3.Distance(transform.position, v3TargetPos) < 0.001f) {
                // If position reached
                transform.position = v3TargetPos;
                bBringBack = false;

                // Enable all collider 2d
                Enable2DCollidersInAction(true);

                // If to send message to other game obj on end
                if (goNotifyOnEnd) {
                    // The receiver gets this object's tag, not the object itself.
                    goNotifyOnEnd.SendMessage("BringToPosEnd", gameObject.tag);
                }
            }

            else {
                // Speed is in units per second; MoveTowards never passes the target.
                transform.position = Vector3.MoveTowards(transform.position, v3TargetPos, fSpeed * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// A speed of zero or below, including the default -1, falls back to fBringToSpeed.
    /// </summary>
    public void BringToStartPos(float fNewSpeed = -1f) {

        // If not bringing already to pos
        if (!bBringBack) {
            v3TargetPos = v3StartPos;

            if (fNewSpeed > 0.0f) {
                fSpeed = fNewSpeed;
            }

            else {
                fSpeed = fBringToSpeed;
            }

            bBringBack = true;
            Enable2DCollidersInAction(false);
        }
    }

    /// <summary>
    /// A speed of zero or below falls back to fBringToPosSpeed.
    /// </summary>
    public void BringToPosition(Vector3 v3MoveToPos, float fNewSpeed = -1f) {

        // If not already bringing to pos
        if (!bBringBack) {
            // Set speed

            if (fNewSpeed > 0.0f) {
                fSpeed = fNewSpeed;
            }
            else {
                fSpeed = fBringToPosSpeed;
            }

            v3TargetPos = v3MoveToPos;

            bBringBack = true;
            Enable2DCollidersInAction(false);
        }
    }

    public void BringToTransPosition() {

        // If not already bringing to pos
        if (!bBringBack) {

            // Use posbring speed
            fSpeed = fBringToPosSpeed;

            // If there is transform object
            if (transMoveToPos) {
                v3TargetPos = transMoveToPos.position;

                bBringBack = true;
                Enable2DCollidersInAction(false);
            }
        }
    }

    /// <summary>
    /// Only PolygonCollider2D components are toggled, including this object's own. They are off
    /// while moving and on after arrival.
    /// </summary>
    private void Enable2DCollidersInAction(bool bEnable) {

        // if there are no 2d colliders in certain actions
        if (bNo2DCollidersInAction) {
            // get all childs 2d collider
            Collider2D[] colChilds2D = gameObject.GetComponentsInChildren<PolygonCollider2D>();

            foreach (PolygonCollider2D findPolyCol in colChilds2D) {
                findPolyCol.enabled = bEnable;
            }
        }
    }

    /// <summary>
    /// No move is started, but a move already running is redirected to this position.
    /// </summary>
    public void SetStartPosition(Vector3 v3Pos) {
        // Set start pos
        v3StartPos = v3Pos;
        v3TargetPos = v3StartPos;
    }

    /// <summary>
    /// Jumps at once without touching bBringBack, colliders or the end message.
    /// </summary>
    public void BringToStartPosNow() {
        transform.position = v3StartPos;
    }
}
