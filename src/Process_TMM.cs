/*
 * Drives the temperature-check scene as a two-level state machine: eStep picks the phase in
 * Update, and nSubStep orders the frames within it. The player first raises a thermometer bar by
 * checking, then confirms two charts, picks a pad from a sliding box and places it, and the scene
 * finally enables the second prescription. Phases communicate through G_Signal_Hospital flags
 * (bChecking, eBT_Chart, nSelectBox) and through scCtrChart's action state, and dtCtrTime is
 * shared by all timed waits, so each step resets it before waiting.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Process_TMM : MonoBehaviour {
	
	public GameObject goTMM;
	public GameObject goRedBar;	
	public CtrChart scCtrChart;
	public Animator Ani_Check;

	public GameObject goSelectBox;

	public GameObject goBabyHaed;

	public GameObject goSecondPresc;

	public Process_Guide_Hospital CtrGuid;

	protected AudioSource Audio_TMM_Up = new AudioSource();


	protected enum  STEP
	{
		NONE = 0,
		CHECK,
		CHART,
		PAD,
		SECOND_PRESC		
	}

	protected STEP eStep;

	protected float fRedBarScale;

	protected int nSubStep;
	protected DateTime dtCtrTime;

	protected bool bActiveBadFace;

	protected GameObject goFever;


	protected GameObject goSelPad;

	void Start () {
		
	}

	void OnEnable () {
		// Reset on each enable; eStep is left as it is, and Update sets up the bar itself on the
		// NONE step.
		fRedBarScale = 0.1f;
		nSubStep = 0;

		goTMM.active = false;

		bActiveBadFace = false;

		Ani_Check.gameObject.active = false;

		goSelectBox.active = false;
		goSelectBox.transform.position = new Vector3 (550f, 0f);

		goSecondPresc.active = false;

		// Looping clip played only while the bar is rising.
		Audio_TMM_Up = gameObject.AddComponent<AudioSource> ();
		Audio_TMM_Up.playOnAwake = false;
		Audio_TMM_Up.loop = true;
		Audio_TMM_Up.clip = Resources.Load<AudioClip> ("0_sound/8_hospital/TMM_Up");
	}

	protected void MakeBadFace(){
		// The first call only starts the timer. Later calls spawn a bad-face sprite under goTMM at
		// this object's position every 900 ms.
		if (!bActiveBadFace) {
			dtCtrTime = System.DateTime.Now;
			bActiveBadFace = true;
		} else {
			if (G_Function.Instance.CheckTimeOver (dtCtrTime, 900)) {
				dtCtrTime = System.DateTime.Now;
				GameObject goBad = new GameObject ("BadFace");
				goBad.AddComponent<Image> ();
				goBad.AddComponent<CtrBadFace> ();

				goBad.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("8_hospital/hospital_bad");
				goBad.GetComponent<RectTransform> ().sizeDelta = new Vector2 (152f, 152f);

				goBad.transform.parent = goTMM.transform;
				goBad.transform.position = transform.position;
			}
		}
	}

	protected void Process_Check(){
		switch (nSubStep) {
		case 0:
			{
				goTMM.transform.position = G_Signal_Common.Instance.vTmPos;
				// bChecking is consumed each frame, so the bar grows 0.004 only on frames where it
				// was set again. From 0.1 to 1.0 takes about 225 such frames, and bad faces begin
				// once the bar reaches 0.2, about 25 frames in. Any frame without the flag stops
				// the sound.
				if (G_Signal_Hospital.Instance.bChecking) {					
					if (!Audio_TMM_Up.isPlaying) {
						Audio_TMM_Up.Play ();
					}
					fRedBarScale += 0.004f;
					if (fRedBarScale >= 1f) {
						if (Audio_TMM_Up.isPlaying) {
							Audio_TMM_Up.Stop ();
						}
						fRedBarScale = 1f;
						dtCtrTime = System.DateTime.Now;
						nSubStep = 1;
					} else if (fRedBarScale >= 0.2f) {
						MakeBadFace ();
					}
					goRedBar.transform.localScale = new Vector3 (1f, fRedBarScale);
					G_Signal_Hospital.Instance.bChecking = false;
				} else {
					if (Audio_TMM_Up.isPlaying) {
						Audio_TMM_Up.Stop ();
					}
				}
			}
			break;
		case 1:
			{
				// Holds the full bar for 1000 ms before hiding the thermometer.
				if (G_Function.Instance.CheckTimeOver (dtCtrTime, 1000)) {
					goTMM.active = false;
					dtCtrTime = System.DateTime.Now;
					eStep = STEP.CHART;
					nSubStep = 0;
				}
			}
			break;
		}
	}

	protected void Proess_Chart(){
		switch (nSubStep) {
		case 0:
			{
				// Created once per CHART phase, because sub-step 0 advances immediately.
				goFever = new GameObject ("fever");
				goFever.AddComponent<Image> ();
				goFever.AddComponent<RectTransform> ();
				goFever.AddComponent<BoxCollider2D> ();
				goFever.AddComponent<CtrFever> ();
				goFever.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("8_hospital/fever");
				goFever.GetComponent<RectTransform> ().sizeDelta = new Vector2 (154f, 72f);
				goFever.GetComponent<BoxCollider2D> ().size = new Vector2 (80f, 30f);
				goFever.tag = "Fever";
				goFever.transform.parent = goBabyHaed.transform;
				goFever.transform.position = new Vector3 (0f, 130f, 0f);
				scCtrChart.OpenChart(CtrChart.CHART_TYPE.TMM);
				nSubStep = 1;
			}
			break;
		case 1:
			{
				// GetActionState false means the chart's open animation has ended. eBT_Chart is
				// cleared so a press made before the guide appeared is not counted.
				if (!scCtrChart.GetActionState ()) {				
					CtrGuid.SetActiveAni (new Vector3 (270f, -150f));
					G_Signal_Hospital.Instance.eBT_Chart = G_Signal_Hospital.BT_CHART.NONE;
					nSubStep = 2;
				}
			}
			break;
		case 2:
			{
				if (G_Signal_Hospital.Instance.eBT_Chart == G_Signal_Hospital.BT_CHART.CHART) {					
					CtrGuid.SetUnActive ();
					Ani_Check.gameObject.active = true;
					Ani_Check.Play ("AniCheck");
					G_Signal_Hospital.Instance.eBT_Chart = G_Signal_Hospital.BT_CHART.NONE;
					dtCtrTime = System.DateTime.Now;
					nSubStep = 3;
				}
			}
			break;
		case 3:
			{
				// Gives the check animation 1200 ms to play before the chart closes.
				if ((System.DateTime.Now - dtCtrTime).TotalMilliseconds >= 1200) {
					dtCtrTime = System.DateTime.Now;
					nSubStep = 4;
				}
			}
			break;
		case 4:
			{
				scCtrChart.CloseChart ();
				nSubStep = 5;
			}
			break;
		case 5:
			{
				if (!scCtrChart.GetActionState ()) {
					Ani_Check.gameObject.active = false;
					dtCtrTime = System.DateTime.Now;
					nSubStep = 6;
				}
			}
			break;
		case 6:
			{
				scCtrChart.OpenChart (CtrChart.CHART_TYPE.PAD_SELECT);
				nSubStep = 7;
			}
			break;
		case 7:
			{
				if (!scCtrChart.GetActionState ()) {
					CtrGuid.SetActiveAni (new Vector3 (270f, -150f));
					G_Signal_Hospital.Instance.eBT_Chart = G_Signal_Hospital.BT_CHART.NONE;
					nSubStep = 8;
				}
			}
			break;
		case 8:
			{
				if (G_Signal_Hospital.Instance.eBT_Chart == G_Signal_Hospital.BT_CHART.CHART) {
					CtrGuid.SetUnActive ();
					G_Signal_Hospital.Instance.eBT_Chart = G_Signal_Hospital.BT_CHART.NONE;
					dtCtrTime = System.DateTime.Now;
					nSubStep = 9;
				}
			}
			break;
		case 9:
			{
				// Switches to PAD without waiting for the close to finish.
				scCtrChart.CloseChart ();
				eStep = STEP.PAD;
				nSubStep = 0;	
			}
			break;
		}
	}

	void Process_Pad(){
		switch ( nSubStep ) {
		case 0:
			{
				goSelectBox.active = true;
				goSelectBox.transform.position = new Vector3 (550f, 0f);

				// Index 0 is skipped, and the remaining images get pad_000{i}a sprites; for
				// example i=2 loads 8_hospital/pad_0002a.
				Image[] imgSubSelect = goSelectBox.GetComponentsInChildren<Image> ();
				string strImageName = "8_hospital/pad_000";
				for (int i = 1; i < imgSubSelect.Length; i++) {					
					imgSubSelect [i].sprite = Resources.Load<Sprite> (strImageName + i.ToString () + "a");
					imgSubSelect [i].GetComponent<RectTransform> ().sizeDelta = new Vector2 (144f, 53f);
				}

				dtCtrTime = System.DateTime.Now;
				nSubStep = 1;
			}
			break;

		case 1:
			{
                Vector3 vTarget = new Vector3 (280f, 0f);
				
				// Slides the box from x 550 to 280 over 500 ms. The step advances only when
				// MoveObj returns exactly the target.
				Vector3 vAction = G_Function.Instance.MoveObj (dtCtrTime, new Vector3 (550f, 0f), vTarget, 500);
				goSelectBox.transform.position = vAction;
				if( vAction == vTarget ){
					nSubStep = 2;
				}
			}
			break;	
		case 2:
			{
				// nSelectBox is -1 until a pad is chosen. Selection 0 loads sprite pad_0001, and
				// the value is reset to -1 afterwards so the choice is used once.
				if (G_Signal_Hospital.Instance.nSelectBox != -1) {					
					goSelectBox.transform.position = new Vector3 (550f, 0f);
					goSelectBox.active = false;
					goSelPad = new GameObject ("Pad");
					goSelPad.AddComponent<Image> ();
					goSelPad.AddComponent<RectTransform> ();
					goSelPad.AddComponent<CtrFacePad> ();
					goSelPad.GetComponent<CtrFacePad> ().nPadIndex = G_Signal_Hospital.Instance.nSelectBox;
					goSelPad.GetComponent<CtrFacePad> ().goBinParent = transform.parent.gameObject;
					goSelPad.GetComponent<CtrFacePad> ().CtrGuid = CtrGuid;
					goSelPad.AddComponent<BoxCollider2D> ();
					goSelPad.AddComponent<Rigidbody2D> ();
					string strImageName = "8_hospital/pad_000" + (G_Signal_Hospital.Instance.nSelectBox + 1).ToString ();
					goSelPad.GetComponent<Image> ().sprite = Resources.Load<Sprite> ( strImageName );
					goSelPad.GetComponent<RectTransform> ().sizeDelta = new Vector2 (260f, 200f);
					goSelPad.GetComponent<BoxCollider2D> ().size = new Vector2 (200f, 100f);
					goSelPad.GetComponent<BoxCollider2D> ().offset = new Vector2 (0f, 20f);
					goSelPad.GetComponent<BoxCollider2D> ().isTrigger = true;
					goSelPad.GetComponent<Rigidbody2D> ().angularDrag = 0;
					goSelPad.GetComponent<Rigidbody2D> ().gravityScale = 0;
					goSelPad.GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezeAll;
					goSelPad.transform.parent = transform;
					nSubStep = 3;
					G_Signal_Hospital.Instance.nSelectBox = -1;
				}
			}
			break;
		case 3:
			{
				// Waits until the placed pad object has been destroyed before showing the
				// confirmation chart.
				if (goSelPad == null) {
					scCtrChart.OpenChart (CtrChart.CHART_TYPE.PAD_SELECT);
					nSubStep = 4;
				}
			}
			break;
		case 4:
			{
				if (!scCtrChart.GetActionState ()) {
					Ani_Check.gameObject.active = true;
					Ani_Check.Play ("AniCheck");
					dtCtrTime = System.DateTime.Now;
					nSubStep = 5;
				}
			}
			break;
		case 5:
			{
				if ((System.DateTime.Now - dtCtrTime).TotalMilliseconds >= 1200) {
					dtCtrTime = System.DateTime.Now;
					nSubStep = 6;
				}
			}
			break;
		case 6:
			{
				scCtrChart.CloseChart ();
				nSubStep = 7;
			}
			break;
		case 7:
			{
				if (!scCtrChart.GetActionState ()) {
					Ani_Check.gameObject.active = false;
					dtCtrTime = System.DateTime.Now;
					nSubStep = 0;
					// From here SECOND_PRESC does nothing in Update; the activated prescription
					// object with game type 0 takes over.
					eStep = STEP.SECOND_PRESC;
					goSecondPresc.active = true;
					goSecondPresc.GetComponentInChildren<Process_Prescription> ().SetGameType (0);
				}
			}
			break;
		}
	}

	void Update () {
		switch (eStep) {
		case STEP.NONE:
			{
				fRedBarScale = 0.1f;
				goRedBar.transform.localScale = new Vector3 (1f, fRedBarScale);
				goTMM.active = true;
				eStep = STEP.CHECK;
			}
			break;
		case STEP.CHECK:
			{
				Process_Check ();
			}
			break;
		case STEP.CHART:
			{
				Proess_Chart ();
			}
			break;
		case STEP.PAD:
			{
				Process_Pad ();
			}
			
			break;
		case STEP.SECOND_PRESC:
			{
			
			}
			break;
		}
	}
}
