/*
 * Runs the x-ray sub-game as a step machine that Update advances once per frame. NONE creates the
 * injury marker; X_RAY_CHECK makes the x-ray view follow the mouse until a release lands on the
 * marker; CHART_VIEW opens chart 8, shows a hint and waits for the chart button, then plays the
 * check animation and closes the chart. BROKEN spawns a CtrBroken object and waits for it to be
 * destroyed; CHART_VIEW2 repeats the chart check with chart 9 and then opens the second
 * prescription. That prescription gets a bandage position taken from the marker's spot, and the
 * marker is switched into its bandage phase. Steps talk to other objects only through
 * G_Signal_Hospital, G_Signal_Data and the chart's action state.
 */
using UnityEngine;
using System;

public class Process_X_Ray : MonoBehaviour
{
    public GameObject goXrayGroup;
    public GameObject goXrayBG;
    public GameObject goTrigger;

    public CtrChart scCtrChart;
    public Animator Ani_Check;

    public GameObject goSecondPresc;
    public Process_Guide_Hospital CtrGuid;

    /// <summary>
    /// Tested against null after it has been destroyed; Unity's == treats a destroyed object as
    /// null.
    /// </summary>
    protected GameObject goBroken;
    protected GameObject goHurt;


    protected enum STEP
    {
        NONE = 0,
        X_RAY_CHECK,
        CHART_VIEW,
        BROKEN,
        CHART_VIEW2,
        SECOND_PRESC
    };
    /// <summary>
    /// Starts at NONE (0), and OnEnable does not reset it, so re-enabling the object resumes the
    /// current step.
    /// </summary>
    protected STEP eStep;
    protected int nSubStep;
    protected DateTime dtCtrTime;
	// Use this for initialization
	void Start () 
    {
	
	}

    void OnEnable()
    {
        // Input.mousePosition has z = 0, so the z value is overwritten with 90 to match the other
        // x-ray layers.
        Vector3 vMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        vMousePos.z = 90f;
        goXrayGroup.transform.position = vMousePos;
        goXrayBG.transform.position = new Vector3(0f, 0f, 90f);
        nSubStep = 0;
        Ani_Check.gameObject.active = false;
        G_Signal_Hospital.Instance.nBoneSucessCount = 0;
        G_Signal_Hospital.Instance.bXrayCheck = false;
    }

    /// <summary>
    /// The marker is parented to the background. Its own Start picks its spot and adds its
    /// components before the marker's first Update, not during this call.
    /// </summary>
    protected void MakeHurt ()
    {
        goHurt = new GameObject("Hurt");
        goHurt.AddComponent<CtrXray_Hurt>();
        goHurt.transform.parent = goXrayBG.transform;
    }

    protected void Process_X_Ray_Check ()
    {
        switch (nSubStep)
        {
            case 0:
                // The view, background and trigger are re-placed every frame, so the view tracks
                // the mouse until a hit is accepted.
                Vector3 vMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                vMousePos.z = 90f;
                goXrayGroup.transform.position = vMousePos;
                goXrayBG.transform.position = new Vector3(0f, 0f, 90f);
                goTrigger.transform.position = vMousePos;
                // A hit needs a release (bXrayCheck raised by CtrXrayTrigger, or a left-button
                // release) while bHurtTrigger is set. A release elsewhere only clears bXrayCheck
                // and stays in this case.
                if (G_Signal_Hospital.Instance.bXrayCheck || Input.GetMouseButtonUp(0))
                {
                    if (G_Signal_Hospital.Instance.bHurtTrigger)
                    {
                        // The view snaps from the mouse position to the marker's exact position.
                        goXrayGroup.transform.position = G_Signal_Hospital.Instance.vPosHurt;
                        goXrayBG.transform.position = new Vector3(0f, 0f, 90f);
                        dtCtrTime = DateTime.Now;
                        nSubStep = 1;
                    }
                    G_Signal_Hospital.Instance.bXrayCheck = false;
                }
                break;
            case 1:
                // Holds the view over the injury for 1500 ms before hiding it and opening the
                // chart.
                if (G_Function.Instance.CheckTimeOver(dtCtrTime, 1500))
                {
                    goXrayGroup.active = false;
                    eStep = STEP.CHART_VIEW;
                    nSubStep = 0;
                }
                break;
        }
    }

    protected void Process_Chart_View ()
    {
        switch (nSubStep)
        {
            case 0:
                scCtrChart.OpenChart(8);
                nSubStep = 1;
                break;
            case 1:
                // GetActionState is polled until the chart's opening has finished before the hint
                // shows.
                if (!scCtrChart.GetActionState())
                {
                    CtrGuid.SetActiveAni(new Vector3(270, -150));
                    // Cleared before waiting, so a chart press made earlier does not count.
                    G_Signal_Hospital.Instance.eBT_Chart = G_Signal_Hospital.BT_CHART.NONE;
                    nSubStep = 2;
                }
                break;
            case 2:
                if (G_Signal_Hospital.Instance.eBT_Chart == G_Signal_Hospital.BT_CHART.CHART)
                {
                    CtrGuid.SetUnActive();
                    Ani_Check.gameObject.active = true;
                    Ani_Check.Play("AniCheck");
                    G_Signal_Hospital.Instance.eBT_Chart = G_Signal_Hospital.BT_CHART.NONE;
                    dtCtrTime = DateTime.Now;
                    nSubStep = 3;
                }
                break;
            case 3:
                // Gives the check animation 1200 ms before the chart closes.
                System.TimeSpan ts = DateTime.Now - dtCtrTime;
                if (ts.TotalMilliseconds >= 1200)
                {
                    dtCtrTime = DateTime.Now;
                    nSubStep = 4;
                }
                break;
            case 4:
                scCtrChart.CloseChart();
                nSubStep = 5;
                break;
            case 5:
                if (!scCtrChart.GetActionState())
                {
                    // Leaves only once the chart has finished closing.
                    Ani_Check.gameObject.active = false;
                    dtCtrTime = DateTime.Now;
                    eStep = STEP.BROKEN;
                    nSubStep = 0;
                }
                break;
        }
    }

    protected void Process_Broken ()
    {
        switch (nSubStep)
        {
            case 0:
                // The new object is parented under this one with an 800x450 RectTransform;
                // CtrBroken decides when it ends.
                goBroken = new GameObject("BrokenBG");
                goBroken.AddComponent<CtrBroken>();
                goBroken.AddComponent<RectTransform>();
                goBroken.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 450);
                goBroken.transform.parent = transform;
                nSubStep = 1;
                break;
            case 1:
                // Moves on only after the CtrBroken object has been destroyed.
                if (goBroken == null)
                {
                    G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.SLEEPY;
                    eStep = STEP.CHART_VIEW2;
                    nSubStep = 0;
                }
                break;
        }
    }

    protected void Process_Chart_View2 ()
    {
        switch (nSubStep)
        {
            case 0:
                scCtrChart.OpenChart(9);
                nSubStep = 1;
                break;
            case 1:
                if (!scCtrChart.GetActionState())
                {
                    dtCtrTime = DateTime.Now;
                    nSubStep = 2;
                }
                break;
            case 2:
                // A 100 ms pause after the chart opens; here the check plays without waiting for a
                // button.
                if (G_Function.Instance.CheckTimeOver(dtCtrTime, 100))
                {
                    Ani_Check.gameObject.active = true;
                    Ani_Check.Play("AniCheck");
                    dtCtrTime = DateTime.Now;
                    nSubStep = 3;
                }
                break;
            case 3:
                System.TimeSpan ts = DateTime.Now - dtCtrTime;
                if (ts.TotalMilliseconds >= 1200)
                {
                    dtCtrTime = DateTime.Now;
                    nSubStep = 4;
                }
                break;
            case 4:
                scCtrChart.CloseChart();
                nSubStep = 5;
                break;
            case 5:
                if (!scCtrChart.GetActionState())
                {
                    Ani_Check.gameObject.active = false;
                    dtCtrTime = DateTime.Now;
                    eStep = STEP.SECOND_PRESC;
                    goSecondPresc.active = true;
                    goSecondPresc.GetComponentInChildren<Process_Prescription>().SetGameType(3);

                    // Maps the marker's spot to a bandage slot, e.g. R_BODY (5) gives slot 1. Left
                    // and right heads and bodies share slots, while the two legs get 2 and 3.
                    int nHurtPos = goHurt.GetComponent<CtrXray_Hurt>().GetHurtPos();
                    if (nHurtPos == 1 || nHurtPos == 4)
                    {
                        goSecondPresc.GetComponentInChildren<Process_Prescription>().SetBandagePos(0);
                    }
                    else if (nHurtPos == 2 || nHurtPos == 5)
                    {
                        goSecondPresc.GetComponentInChildren<Process_Prescription>().SetBandagePos(1);
                    }
                    else if (nHurtPos == 3)
                    {
                        goSecondPresc.GetComponentInChildren<Process_Prescription>().SetBandagePos(2);
                    }
                    else if (nHurtPos == 6)
                    {
                        goSecondPresc.GetComponentInChildren<Process_Prescription>().SetBandagePos(3);
                    }

                    nSubStep = 0;
                    // bSecondPresc is set before the move and the activation, so if OnEnable runs
                    // it takes the transparent branch and resets the bandage counters. Moving the
                    // marker under this object takes it out of the x-ray background.
                    goHurt.GetComponent<CtrXray_Hurt>().bSecondPresc = true;
                    goHurt.transform.parent = this.transform;
                    goHurt.active = true;
                }
                break;
        }
    }

    protected void Process_Second_Presc()
    {
       
    }

	// Update is called once per frame
	void Update () 
    {
	    // Each step runs only its own method and changes eStep itself when its work is done;
	    // SECOND_PRESC has no further transition.
	    switch (eStep)
        {
            case STEP.NONE:
                MakeHurt();
                eStep = STEP.X_RAY_CHECK;
                break;
            case STEP.X_RAY_CHECK:
                Process_X_Ray_Check();
                break;
            case STEP.CHART_VIEW:
                Process_Chart_View();
                break;
            case STEP.BROKEN:
                Process_Broken();
                break;
            case STEP.CHART_VIEW2:
                Process_Chart_View2();
                break;
            case STEP.SECOND_PRESC:
                Process_Second_Presc();
                break;
        }
	}
}
