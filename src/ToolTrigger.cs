/*
 * When a tool touches the object named DecoratingManager, sends OnTriggerTool with the tool's tag
 * to the configured object, marks the drag item to return, and disables this component.
 */
using UnityEngine;

public class ToolTrigger : MonoBehaviour {

    public GameObject goNotifyOnTrigger;
    
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    void OnTriggerEnter(Collider collOther)
    {
        // Nothing happens if no notify target is set.
        if ((collOther.gameObject.name == "DecoratingManager") && (goNotifyOnTrigger))
        {
            goNotifyOnTrigger.SendMessage("OnTriggerTool", this.tag);
            this.GetComponent<CupcakeDragDropItem>().bBringBack = true;
            this.enabled = false;
        }
    }
}
