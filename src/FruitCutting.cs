/*
 * Steps a fruit through its cut sprites, one phase per cut, showing only the current one. Reaching
 * iHorizKnifePhase switches to the horizontal knife, and reaching the last phase shows Next.
 */
using UnityEngine;

public class FruitCutting : MonoBehaviour
{
	public				Transform[]					arrTransPhases;
	private				int							iPhase;
	private				int							iPhaseMax;
	public				int 						iHorizKnifePhase = -1;
	public				CuttingManager				cuttingManager;

	// Use this for initialization
	void Start () 
	{
		iPhase = 0;
		iPhaseMax = arrTransPhases.Length - 1;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void SetNextPhase()
	{
		// Calls past the last phase do nothing. For example, with 4 phases iPhase stops at 3.
		if (iPhase < iPhaseMax)
		{
			arrTransPhases[iPhase].gameObject.SetActive(false);
			iPhase++;
			arrTransPhases[iPhase].gameObject.SetActive(true);

			if (iPhase == iHorizKnifePhase)
			{
				Debug.Log("Horizontal knife");
				cuttingManager.SetKnifeState(true);
			}

			if (iPhase == iPhaseMax)
			{
				cuttingManager.SetEndPhase();

			}
		}
	}

	public bool IsEndPhase()
	{
		return (iPhase == iPhaseMax);
	}
}
