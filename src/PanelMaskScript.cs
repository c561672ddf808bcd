/*
 * Hides this panel on a left mouse release made while the pointer is outside it, using pointer
 * enter and exit events to track hover in hasFocus.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PanelMaskScript : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    public void Start()
    {
    }

    private bool hasFocus = false;

    /// <summary>
    /// For one Update after Show, the panel is kept active and the mouse-release check is skipped,
    /// then the flag clears.
    /// </summary>
    private bool scheduleShow = false;

    public void Update()
    {
        if (!scheduleShow)
        {
            if (!hasFocus)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    gameObject.SetActive(false);
                }
            }
        }
        else
        {
            //showMask and do not wait for mouse event
            gameObject.SetActive(true);
            scheduleShow = false;
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        scheduleShow = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        hasFocus = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        hasFocus = true;
    }
}
