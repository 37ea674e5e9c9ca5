/*
 * Lets the player drag the bed blanket: when nBabySpecialCtr is 0, dragging stores the cursor's
 * world Y in the shared bed state, capped at 140, and the click flag records whether the blanket
 * is held.
 */
using UnityEngine;


public class ClickBlanket : MonoBehaviour
{
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	void OnMouseDrag() 
	{
		if (G_Signal_Common.Instance.nBabySpecialCtr == 0)
		{
			G_Signal_Bed.Instance.fBlanketPosY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;

			if (G_Signal_Bed.Instance.fBlanketPosY > 140.0f) { G_Signal_Bed.Instance.fBlanketPosY = 140.0f; }
		}

		G_Signal_Bed.Instance.bBlanketClick = true;
	}

	/// <summary>
	/// Raises the mouse up event.
	/// </summary>
	void OnMouseUp()
	{
		// On release the Y is stored only in the SLEEP_READY step, but the click flag is cleared
		// in every step.
		if (G_Signal_Bed.Instance.eStep == G_Signal_Bed.STEP_BED.SLEEP_READY && G_Signal_Common.Instance.nBabySpecialCtr == 0)
		{
			G_Signal_Bed.Instance.fBlanketPosY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;

			if (G_Signal_Bed.Instance.fBlanketPosY > 140.0f) { G_Signal_Bed.Instance.fBlanketPosY = 140.0f; }
		}

		G_Signal_Bed.Instance.bBlanketClick = false;
	}
}
