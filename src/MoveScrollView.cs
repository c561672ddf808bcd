/*
 * Steps an NGUI scroll view by a fixed distance on each click and springs it to the new position,
 * kept between a lower and an upper bound. Start reads the grid, the panel width and the starting
 * offset, and CalcValues turns them into the two bounds and the step size. OnClick recomputes
 * these values, adds the step to the current position, clamps the result and starts a SpringPanel
 * toward it. When the spring finishes, onFinished messages basketManager. Start must run before
 * OnClick, because grid and the starting offsets are only set there.
 */
using UnityEngine;

public class MoveScrollView : MonoBehaviour {
    public float fStepFactor = 0.3f;
    public bool bHorizontal = true;
    public GameObject goScrollView;
    public int iVisibleItems = 2;
    public GameObject basketManager;
    public float fScrollDist;
    public float fStrength = 8f;
    public float gridX;
    float fMaxValue;
    float fMinValue;
    float fStep;
    float fPanelWidth;
    UIGrid grid;

    void Start()
    {
        grid = goScrollView.GetComponentInChildren<UIGrid>();
        this.fPanelWidth = goScrollView.GetComponent<UIPanel>().width;

        // Horizontal mode fixes the upper bound from the start position, and vertical mode fixes
        // the lower bound. CalcValues derives the other bound in each case.
        if (bHorizontal)
        {
            fMaxValue = goScrollView.transform.localPosition.x + gridX;
        }
        else
        {
            this.fMinValue = goScrollView.transform.localPosition.y;
        }

        this.CalcValues(fScrollDist, this.fStepFactor);
    }

    void OnClick()
    {
        // The values are recomputed on each click, so the horizontal lower bound follows the
        // current number of grid children.
        this.CalcValues(fScrollDist, this.fStepFactor);

        // A zero or negative fScrollDist makes the click do nothing.
        if (fScrollDist > 0)
        {
            float fSumValue = 0;
            if (bHorizontal)
            {
                fSumValue = goScrollView.transform.localPosition.x;
            }
            else
            {
                fSumValue = goScrollView.transform.localPosition.y;
            }

            fSumValue += fStep;

            //check min/max values and set value accordingly
            if (fSumValue > fMaxValue)
            {
                fSumValue = fMaxValue;
            }
            else if (fSumValue < fMinValue)
            {
                fSumValue = fMinValue;
            }

            Vector3 newValue = Vector3.zero;
            if (bHorizontal)
            {
                newValue = new Vector3(fSumValue, goScrollView.transform.localPosition.y, goScrollView.transform.localPosition.z);
            }
            else
            {
                newValue = new Vector3(goScrollView.transform.localPosition.x, fSumValue, goScrollView.transform.localPosition.z);
            }

            SpringPanel.Begin(goScrollView, newValue, fStrength);

            // The handler is attached after Begin, because Begin makes sure the SpringPanel
            // component exists on the scroll view.
            goScrollView.GetComponent<SpringPanel>().onFinished += onFinished;
        }
    }

    public void onFinished()
    {
        if (basketManager != null)
        {
            basketManager.SendMessage("MoveScrollViewClick", SendMessageOptions.DontRequireReceiver);
        }
    }

    void CalcValues(float fScrollDistance, float fStepF)
    {
        fScrollDist = fScrollDistance;
        fStepFactor = fStepF;

        if (bHorizontal)
        {
            int iColoumnCount = grid.GetChildList().Count;
            // Example: a start x of 0, gridX 0, five children 100 wide and a panel 200 wide give a
            // max of 0 and a min of 0 - 500 + 200 + 0 = -300.
            fMinValue = fMaxValue - iColoumnCount * grid.cellWidth + fPanelWidth + gridX;
        }
        else
        {
            fMaxValue = fMinValue + fScrollDistance;
        }

        // With fScrollDist 500 and a factor of 0.3, each click moves 150 units. Because the step
        // is positive, it always moves toward fMaxValue.
        fStep = fScrollDistance * fStepF;
    }
}
