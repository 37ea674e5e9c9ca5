/*
 * Drives a fever spot through four stages held in nStep. First it tracks head-state positions
 * until the pad raises bSetPad. It then fades out over 2500 ms and raises bEndFever for
 * CtrFacePad. Next it waits for bSetBandTime to enable its collider again. From then on it spawns
 * a red point every 800 ms until a Band-tagged collider touches it. Shared flags on
 * G_Signal_Hospital are its only link to the pad and the band.
 */
using UnityEngine;

public class CtrFever : MonoBehaviour
{
	protected int nBeforeHaed;
	protected int nStep;
	protected System.DateTime dtCtrTime;
	
	/// <summary>
	/// Set by a band contact; once true it stops further red points.
	/// </summary>
	protected bool bBanding;
	
	void Start()
	{

	}
	
	void OnEnable()
	{
		nStep = 0;
		nBeforeHaed = -1;
		// Clears any end signal left from an earlier round, so the pad waits for this round's
		// fade.
		G_Signal_Hospital.Instance.bEndFever = false;
		// The spot shows again at full alpha after an earlier round faded it out.
		GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		bBanding = false;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Band")
		{
			// A band contact records this spot's position and transform in the shared singletons.
			G_Signal_Common.Instance.vTmPos = transform.position;
			G_Signal_Hospital.Instance.tpBandTrigger = this.transform;
			bBanding = true;
		}
	}
	
	protected void Process_Pos()
	{
		// World positions, one per head state 0 to 4; any other state leaves the spot in place.
		if(nBeforeHaed != G_Signal_Common.Instance.nHeadState)
		{
			switch(G_Signal_Common.Instance.nHeadState)
			{
			case 0 :
				{
					GetComponent<RectTransform>().position = new Vector3(0.0f, 130.0f);
				}
				break;
				
			case 1 :
				{
					GetComponent<RectTransform>().position = new Vector3(-10.0f, 130.0f);
				}
				break;
				
			case 2 :
				{
					GetComponent<RectTransform>().position = new Vector3(0.0f, 135.0f);
				}
				break;
				
			case 3 :
				{
					GetComponent<RectTransform>().position = new Vector3(0.0f, 120.0f);
				}
				break;
				
			case 4 :
				{
					GetComponent<RectTransform>().position = new Vector3(10.0f, 130.0f);
				}
				break;
			}
				
			nBeforeHaed = G_Signal_Common.Instance.nHeadState;
		}
	}
	
	protected GameObject MakeRedPoint()
	{
		GameObject goRedPoint = new GameObject("RedPoint");
		goRedPoint.AddComponent<CtrRedPoint>();
		goRedPoint.GetComponent<CtrRedPoint>().SetData(0.6f, 0.2f, 1000);
		goRedPoint.transform.parent = transform;
		goRedPoint.transform.position = transform.position;
		
		return goRedPoint;
	}
	
	void Update()
	{
		switch(nStep)
		{
		case 0 :
			{
				Process_Pos();
				
				if(G_Signal_Hospital.Instance.bSetPad)
				{
					// Disabling the collider and consuming bSetPad keep the spot from reacting
					// again before step 2 ends.
					GetComponent<BoxCollider2D>().enabled = false;
					G_Signal_Hospital.Instance.bSetPad = false;
					
					dtCtrTime = System.DateTime.Now;
					nStep = 1;
				}
			}
			break;
			
		case 1 :
			{
				Process_Pos();
				
				// Alpha runs from 1 to 0 over 2500 ms, measured from the moment the pad attached.
				float fAlpha = G_Function.Instance.ScaleObj(dtCtrTime, 1.0f, 0.0f, 2500);
				GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
				
				if(fAlpha <= 0.0f)
				{
					G_Signal_Hospital.Instance.bEndFever = true;
					nStep = 2;
				}
			}
			break;
			
		case 2 :
			{
				if(G_Signal_Hospital.Instance.bSetBandTime)
				{
					GetComponent<BoxCollider2D>().enabled = true;
					nStep = 3;
					G_Signal_Hospital.Instance.bSetBandTime = false;
				}
			}
			break;
			
		case 3 :
			{
				if(!bBanding)
				{
					// On first entry dtCtrTime still holds the fade start, so the first check
					// measures from then; each spawn resets it for the next 800 ms.
					if(G_Function.Instance.CheckTimeOver(dtCtrTime, 800))
					{
						MakeRedPoint();
						dtCtrTime = System.DateTime.Now;
					}
				}
			}
			break;
		}
	}
}
