/*
 * Plays a tissue rack animation on click, and 500 ms later hides it and sets the shared bOnTissue
 * flag. Each frame it also writes the cursor's world position, with z zeroed, into the shared
 * vTmPos.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// tissue rack process
/// </summary>
public class CtrTissueRack : MonoBehaviour
{
	public Image            ImgRack;
	public Animator         AniRack;

	//control 
	protected DateTime      dtCtrTime;

	// Use this for initialization
	void Start()
	{
		Reset();
	}

	void OnEnable()
	{
		Reset();
	}

	protected void Reset()
	{
		dtCtrTime = DateTime.Now;

		ImgRack.gameObject.active = true;
		AniRack.gameObject.active = false;

	}

	// Update is called once per frame
	void Update()
	{
		if (AniRack.gameObject.active)
		{
			// A click at t=0 sets the flag on the first frame at or after t=500 ms.
			if ((DateTime.Now - dtCtrTime).TotalMilliseconds >= 500.0)
			{
				AniRack.gameObject.active = false;
				G_Signal_Diaper.Instance.bOnTissue = true;
			}
		}


		G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		G_Signal_Common.Instance.vTmPos.z = 0.0f;
	}

	public void OnMouseDown()
	{
		// A click while the animation runs is ignored, so the timer does not restart.
		if (AniRack.gameObject.active == false)
		{
			dtCtrTime = DateTime.Now;
			AniRack.gameObject.active = true;
			G_Signal_Diaper.Instance.bOnTissue = false;

			G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			G_Signal_Common.Instance.vTmPos.z = 0.0f;
		}
	}
}
