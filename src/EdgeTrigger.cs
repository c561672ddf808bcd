/*
 * Runs one knife stroke as a state machine moved forward by BringToPosEnd calls. Entering a
 * trigger that has a KnifeTopPos child disables dragging and moves the knife there. From there
 * BringToPosEnd sends it down to KnifeBottomPos at fCuttingSpeed, then back to its start while
 * FruitCutting moves to its next phase. Finally it turns dragging back on unless the fruit is
 * finished. StartDragAction and DragAndDropAction, reached by SendMessage, stop the knife's idle
 * scale tween during a drag and restart it on a drop while idle.
 */
using UnityEngine;

public class EdgeTrigger : MonoBehaviour
{
	public				CuttingManager				cuttingManager;
	public				CupcakeDragDropItem			cupcakeDragDropItem;
	public				BringToPos					bringToPos;
	public				TweenScale					tweenScaleKnife;
	private Vector3		v3BottomPos;
	private string		sOtherTag;
	public				float						fCuttingSpeed = 0.4f;
	private FruitCutting		fruitCutting;
	public   GameObject cuttingSound;

	private				enum CuttingState{
		Start,
		GoingTop,
		GoingBottom,
		BringingBack
		}

	private				CuttingState				cuttingState;

	// Use this for initialization
	void Start () 
	{
		cuttingState = CuttingState.Start;
		sOtherTag = string.Empty;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnTriggerEnter2D(Collider2D collOther)
	{

		Debug.Log ("bla bla  ");

		// Triggers during a stroke are ignored, so one contact gives one cut.
		if (cuttingState == CuttingState.Start)
		{	 
			cuttingSound.SetActive(true);
			cuttingSound.GetComponent<UIPlaySound>().Play();

			Debug.Log("OnTriggerEnter2D " + collOther.gameObject.name);
			sOtherTag = collOther.gameObject.tag;

			// FruitCutting is found among the hit collider's parents and kept for the later phase
			// calls.
			fruitCutting = collOther.gameObject.GetComponentInParent<FruitCutting>();

			Transform transTopPos = collOther.gameObject.transform.Find("KnifeTopPos");

			// Only a collider with KnifeTopPos starts a stroke; any other leaves the knife idle.
			if (transTopPos)
			{
				cuttingState = CuttingState.GoingTop;
				// A collider with KnifeTopPos must also have a KnifeBottomPos child.
				Transform transBottomPos = collOther.gameObject.transform.Find("KnifeBottomPos");
				v3BottomPos = transBottomPos.position;

					Debug.Log ("jest top pos");
					// Turning off bring-back and the drag component stops the player from moving
					// the knife mid-stroke.
					cupcakeDragDropItem.bBringBack = false;
					cupcakeDragDropItem.enabled = false;
					bringToPos.BringToPosition (transTopPos.position, -1);

			}
		}
		
	}

	public void BringToPosEnd (string sTag)
	{
		Debug.Log ("BringToPosEnd " + cuttingState.ToString());
		if (cuttingState == CuttingState.Start) 
		{
			
		}
		if (cuttingState == CuttingState.GoingTop) 
		{
			
			cuttingState = CuttingState.GoingBottom;
			Debug.Log ("CuttingState.GoingTop");
			bringToPos.BringToPosition (v3BottomPos, fCuttingSpeed);

		}
		else if (cuttingState == CuttingState.GoingBottom) {
			cuttingState = CuttingState.BringingBack;
			Debug.Log ("CuttingState.GoingBottom");
			bringToPos.BringToStartPos (-1);
			// The phase moves forward as the knife starts back, so the next sprite shows during
			// the return.
			fruitCutting.SetNextPhase ();

		}
		else if (cuttingState == CuttingState.BringingBack) {
			cuttingState = CuttingState.Start;
			Debug.Log ("------- CuttingState.BringingBack -------------");

			// Dragging returns only while phases remain; after the last phase the knife stays
			// disabled.
			if (!fruitCutting.IsEndPhase ()) {
				cupcakeDragDropItem.bBringBack = true;
				cupcakeDragDropItem.enabled = true;
				tweenScaleKnife.ResetToBeginning ();
				tweenScaleKnife.enabled = true;
			}

		}
	}

	public void StartDragAction  (string sTag)
	{
		tweenScaleKnife.enabled = false;
		tweenScaleKnife.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
				
	public void DragAndDropAction (bool bDrop)
	{
		// The idle tween restarts only on a drop while no stroke is running.
		if (cuttingState == CuttingState.Start && bDrop) 
		{
			tweenScaleKnife.ResetToBeginning ();
			tweenScaleKnife.enabled = true;
		}
	}

}
