/*
 * Runs a stethoscope check as a stage machine in Update, with nSubStep ordering the chart and
 * indigestion stages. A belly and a pointer-following stethoscope are built first. Once the belly
 * reports a stethoscope trigger and then becomes inactive, chart 6 opens, a check animation plays,
 * and the chart closes. An indigestion scene follows, with five bacteria and a spray, and ends in
 * a firework effect once every bacterium is gone. Chart 7 then opens and closes the same way.
 * Finally the belly and the second prescription are shown, and the machine idles.
 */
using UnityEngine;

public class Process_STS : MonoBehaviour
{
    /// <summary>
    /// Stages run in declared order; SECOND_PRESC is the last and does nothing in Update.
    /// </summary>
    protected enum STEP
    {
        NONE,
        CHECK,
        ACtiON_REDPOINT,
        CHART_VIEW,
        INDIGESTION,
        CHART_VIEW2,
        SECOND_PRESC
    }

    public CtrChart scCtrChart;
    public Animator Ani_Check;
    public GameObject goSecondPresc;
    public Process_Guide_Hospital CtrGuid;

	protected STEP eStep;
	/// <summary>
	/// Position inside the chart and indigestion stages; each handover to a new stage resets it to
	/// 0.
	/// </summary>
	protected int nSubStep;
	
	protected GameObject goSTS;
	protected GameObject goBelly;

	protected System.DateTime dtCtrTime;

	protected GameObject goIndi_BG;
	/// <summary>
	/// Five bacteria and their fixed local positions; entry i of one array pairs with entry i of
	/// the other.
	/// </summary>
	protected GameObject[] goBacteria;
	protected Vector3[] vPosBacteria;
	protected GameObject goSpay;

	protected GameObject goFireEffect;

	//==================================================================
	// : Start
	//==================================================================
	void Start()
	{
		goBacteria = new GameObject[5];
		vPosBacteria = new Vector3[5];

		vPosBacteria[0] = new Vector3(-130.0f, -140.0f, 0.0f);
		vPosBacteria[1] = new Vector3( 120.0f, -140.0f, 0.0f);
		vPosBacteria[2] = new Vector3(   0.0f,    0.0f, 0.0f);
		vPosBacteria[3] = new Vector3(-100.0f,  140.0f, 0.0f);
		vPosBacteria[4] = new Vector3( 110.0f,  140.0f, 0.0f);
	}
	
	void OnEnable()
	{
		// Re-enabling the object restarts at NONE, which replaces the belly and builds a new
		// stethoscope on the next Update.
		eStep = STEP.NONE;
		nSubStep = 0;

		// The check animation and the second prescription stay hidden until their stages show
		// them.
		Ani_Check.gameObject.active = false;
		goSecondPresc.active = false;
	}

	protected void MakeBacteria()
	{
		for(int i = 0; i < 5; i++)
		{
			goBacteria[i] = new GameObject("Bacteria");
			goBacteria[i].AddComponent<CtrBacteria>();
			goBacteria[i].GetComponent<CtrBacteria>().SetPosition(vPosBacteria[i]);
			goBacteria[i].transform.parent = transform;
		}
	}

	protected void MakeSpay()
	{
		goSpay = new GameObject("Spay");
		goSpay.AddComponent<CtrIndi_Spay>();
		goSpay.transform.parent = transform;
	}
	

	//==================================================================
	// : 처방전 보는 부분 처리. 
	//==================================================================
	protected void Process_ChartView()
	{
		switch(nSubStep)
		{
		case 0 :
			{
				// Waits for chart 6 to finish opening before pointing the guide at it.
				if(!scCtrChart.GetActionState())
				{
                    CtrGuid.SetActiveAni(new Vector3(270.0f, -150.0f));
					nSubStep = 1;
				}
			}
			break;
		case 1 :
			{
				// eBT_Chart is reset to NONE after use, so the same press is not seen twice.
				if(G_Signal_Hospital.Instance.eBT_Chart == G_Signal_Hospital.BT_CHART.CHART)
				{
                    CtrGuid.SetUnActive();

					Ani_Check.gameObject.active = true;
					Ani_Check.Play("AniCheck");
					
					dtCtrTime = System.DateTime.Now;
					nSubStep = 2;
					
					G_Signal_Hospital.Instance.eBT_Chart = G_Signal_Hospital.BT_CHART.NONE;
				}
			}
			break;
			
		case 2 :
			{
				// The check animation gets 1200 ms on screen before the chart closes.
				if((System.DateTime.Now - dtCtrTime).TotalMilliseconds >= 1200)
				{
					dtCtrTime = System.DateTime.Now;
					nSubStep = 3;
				}
			}
			break;
			
		case 3 :
			{
				// CloseChart is called once, in the single frame of sub-step 3; sub-step 4 then
				// waits for the motion to end.
				scCtrChart.CloseChart();
				nSubStep = 4;
			}
			break;
		
		case 4 :
			{
				if(!scCtrChart.GetActionState())
				{
					// The stethoscope was only hidden earlier; it is destroyed here, after the
					// chart has closed.
					DestroyObject(goSTS);
					Ani_Check.gameObject.active = false;
					
					eStep = STEP.INDIGESTION;
					dtCtrTime = System.DateTime.Now;
					nSubStep = 0;
				}
			}
			break;
		}
	}
	
	protected void Process_Indigestion()
	{
		switch(nSubStep)
		{
		case 0 :
			{
				// The 800 by 450 background starts at alpha 0 and is faded in by sub-step 1 over
				// 500 ms.
				goIndi_BG = new GameObject("BG_INDI");
				goIndi_BG.AddComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("8_hospital/indigestion_bg");
				goIndi_BG.AddComponent<RectTransform>();
				goIndi_BG.GetComponent<RectTransform>().sizeDelta = new Vector2(800.0f, 450.0f);
				goIndi_BG.GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				goIndi_BG.transform.parent = gameObject.transform;
				
				MakeBacteria();
				MakeSpay();
				
				dtCtrTime = System.DateTime.Now;
				nSubStep = 1;
			}
			break;
			
		case 1 :
			{
				float fAlpha = G_Function.Instance.ScaleObj(dtCtrTime, 0.0f, 1.0f, 500);
				goIndi_BG.GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
				
				// The sub-step advances only when ScaleObj yields exactly 1.
				if(fAlpha == 1.0f)
					nSubStep = 2;
			}
			break;
			
		case 2 :
			{
				bool bEndAni = true;
				
				// Destroyed Unity objects compare equal to null, so the check passes once all five
				// bacteria are destroyed.
				for(int i = 0; i < 5; i++)
				{
					if(goBacteria[i] != null)
						bEndAni = false;
				}
				
				if(bEndAni)
				{
					goFireEffect = new GameObject("FireEffect");
					goFireEffect.AddComponent<CtrFireworkEffect>();
					goFireEffect.transform.parent = transform;
					
					dtCtrTime = System.DateTime.Now;
					nSubStep = 3;
				}
			}
			break;
			
		case 3 :
			{
				// Waits until the firework effect object has been destroyed.
				if(goFireEffect == null)
				{
					dtCtrTime = System.DateTime.Now;
					nSubStep = 4;
				}
			}
			break;
			
		case 4 :
			{
				float fAlpha = G_Function.Instance.ScaleObj(dtCtrTime, 1.0f, 0.0f, 500);
				goIndi_BG.GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
				
				if(fAlpha == 0.0f)
				{
					// After the 500 ms fade-out the baby becomes SLEEPY, and the background and
					// spray are removed.
					G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.SLEEPY;
					
					DestroyObject(goIndi_BG);
					DestroyObject(goSpay);
					
					eStep = STEP.CHART_VIEW2;
					nSubStep = 0;
				}
			}
			break;
		}
	}
	
	protected void Process_ChartView2()
	{
		switch(nSubStep)
		{
		case 0 :
			{
				dtCtrTime = System.DateTime.Now;
				// Opens chart 7, unlike chart 6 after the stethoscope check.
				scCtrChart.OpenChart(7);
				nSubStep = 1;
			}
			break;
			
		case 1 :
			{
				if(!scCtrChart.GetActionState())
				{
					Ani_Check.gameObject.active = true;
					Ani_Check.Play("AniCheck");
					
					dtCtrTime = System.DateTime.Now;
					nSubStep = 2;
				}
			}
			break;
			
		case 2 :
			{
				if((System.DateTime.Now - dtCtrTime).TotalMilliseconds >= 1200)
				{
					dtCtrTime = System.DateTime.Now;
					nSubStep = 3;
				}
			}
			break;
			
		case 3 :
			{
				scCtrChart.CloseChart();
				nSubStep = 4;
			}
			break;
			
		case 4 :
			{
				if(!scCtrChart.GetActionState())
				{
					Ani_Check.gameObject.active = false;
					
					dtCtrTime = System.DateTime.Now;
					nSubStep = 5;
				}
			}
			break;
			
		case 5 :
			{
				// The belly hidden during the red-point stage is shown again, and the second
				// prescription is set to game type 1 before the machine moves to its idle stage.
				goBelly.active = true;
				goSecondPresc.active = true;
				goSecondPresc.GetComponentInChildren<Process_Prescription>().SetGameType(1);
				
				eStep = STEP.SECOND_PRESC;
				nSubStep = 0;
			}
			break;
		}
	}
	
	//==================================================================
	// : Update
	//==================================================================
	void Update()
	{
		switch(eStep)
		{
		case STEP.NONE :
			{
				// Runs for a single frame: everything is built once and the step moves to CHECK
				// straight away.
				// The belly of an earlier run goes before a new one is made.
				if(goBelly != null)
					DestroyObject(goBelly);
				// The belly is a 55 by 55 collider 100 units below the origin; CHECK polls it
				// every frame.
				goBelly = new GameObject("Belly");
				goBelly.AddComponent<CtrBelly>();
				goBelly.AddComponent<BoxCollider2D>();
				goBelly.GetComponent<BoxCollider2D>().size = new Vector2(55.0f, 55.0f);
				goBelly.transform.parent = gameObject.transform;
				goBelly.transform.position = new Vector3(0.0f, -100.0f);
				
				goSTS = new GameObject("STS");
				goSTS.AddComponent<UnityEngine.UI.Image>();
				goSTS.AddComponent<RectTransform>();
				goSTS.AddComponent<BoxCollider2D>();
				goSTS.AddComponent<ObjectMouse>();
				// A gravity-free Rigidbody2D with frozen motion lets the trigger collider report
				// contacts without physics moving the stethoscope.
				goSTS.AddComponent<Rigidbody2D>();
				goSTS.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("8_hospital/stethoscope_a");
				goSTS.GetComponent<RectTransform>().sizeDelta = new Vector2(70.0f, 135.0f);
				goSTS.GetComponent<BoxCollider2D>().size = new Vector2(50.0f, 50.0f);
				goSTS.GetComponent<BoxCollider2D>().offset = new Vector2(-6.0f, 40.0f);
				goSTS.GetComponent<BoxCollider2D>().isTrigger = true;
				goSTS.GetComponent<Rigidbody2D>().angularDrag = 0.0f;
				goSTS.GetComponent<Rigidbody2D>().gravityScale = 0.0f;
				goSTS.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezeTranslation;
				
				goSTS.transform.parent = gameObject.transform;
				
				// The stethoscope appears under the pointer; from CHECK on it follows the pointer
				// every frame.
				Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				v3.z = 0.0f;
				goSTS.transform.position = v3;
				goSTS.tag = "STS";
				
				eStep = STEP.CHECK;
			}
			break;
			
		case STEP.CHECK :
			{
				Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				v3.z = 0.0f;
				goSTS.transform.position = v3;
				
				// Once the belly's CheckSTSTrigger returns true, the stethoscope snaps 10 units
				// right of and 40 below the belly and stops following the pointer.
				if(goBelly.GetComponent<CtrBelly>().CheckSTSTrigger())
				{
					Vector3 vecMove = goBelly.transform.position;
					vecMove.x += 10.0f;
					vecMove.y -= 40.0f;
					goSTS.GetComponent<RectTransform>().position = vecMove;
					
					eStep = STEP.ACtiON_REDPOINT;
				}
			}
			break;
			
		case STEP.ACtiON_REDPOINT :
			{
				// This object does not deactivate the belly; the stage ends when the belly becomes
				// inactive.
				if(!goBelly.active)
				{
					goSTS.active = false;
					
					scCtrChart.OpenChart(6);
					nSubStep = 0;
					eStep = STEP.CHART_VIEW;
				}
			}
			break;
			
		case STEP.CHART_VIEW :
			{
				Process_ChartView();
			}
			break;
			
		case STEP.INDIGESTION :
			{
				Process_Indigestion();
			}
			break;
			
			
		case STEP.CHART_VIEW2 :
			{
				Process_ChartView2();
			}
			break;

		// No further work happens here once the second prescription is active.
		case STEP.SECOND_PRESC :
			{
			}
			break;
		}
	}
}
