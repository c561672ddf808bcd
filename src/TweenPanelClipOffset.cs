/*
 * Grows an NGUI panel upward frame by frame by raising its top anchor until the panel's top edge
 * passes a target transform, then reports the end. Begin starts the growth, Pause halts it, and
 * ResetPanelAndTweener restores the anchor offset saved in Start.
 */
using UnityEngine;

public class TweenPanelClipOffset : MonoBehaviour
{
    public float fSpeed = 1;
    public Transform transTopPos;
    public GameObject goNotifyOnEnd;
    public Transform transCamera;

    private bool bTween;
    private UIPanel panelCream;
    private Vector2 v2Offset;
    private float fStartHeight;
    private bool bStarted;
    private int iTopAnchorDist;
       
    // Use this for initialization
    void Start()
    {
        this.bTween = false;
        this.panelCream = this.GetComponent<UIPanel>();
        this.fStartHeight = this.panelCream.height;

        this.iTopAnchorDist = this.panelCream.topAnchor.absolute;
        bStarted = true;

    }
    
    void Update()
    {

        if (bTween)
        {
            Vector3[] v3Corners = panelCream.localCorners;

            // localCorners[1] is the panel's top-left corner. Once it is above transTopPos, the
            // tween stops and goNotifyOnEnd receives this object's tag.
            if (v3Corners[1].y > transTopPos.localPosition.y)
            {
                bTween = false;
                if ( goNotifyOnEnd )
                {
                    goNotifyOnEnd.SendMessage("TweenPanelClipOffsetEnd", this.tag);             
                }
            }
            else
            {
                v2Offset.y -= fSpeed * Time.deltaTime;
                Debug.Log("v2Offset " + v2Offset.ToString());

                // Each frame the anchor moves by fSpeed truncated to an integer, so progress is
                // per frame rather than scaled by deltaTime.
                this.panelCream.topAnchor.absolute += (int)fSpeed;
            }
        }
        else
        {
            this.panelCream.clipOffset = Vector2.zero;
        }

    }

    public void Begin()
    {        
        this.bTween = true;
        // Speed is reset here because Pause and ResetPanelAndTweener set it to 0.
        this.fSpeed = 1f;
    }

    public void Pause()
    {
        if (bTween)
        {
            Vector3[] v3Corners = panelCream.localCorners;
            Debug.Log("Top Left Corner " + v3Corners[1].ToString() + ", transTopPos.localPosition.y " + transTopPos.localPosition.y.ToString());
            this.fSpeed = 0f;
            this.bTween = false;
        }
    }

    public void ResetPanelAndTweener()
    {
        // bStarted guards against calls before Start has cached panelCream and the original anchor
        // offset.
        if (bStarted)
        {
            this.bTween = false;
            this.fSpeed = 0f;
            this.panelCream.topAnchor.absolute = iTopAnchorDist;
        }                     
    }

}
