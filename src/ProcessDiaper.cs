/*
 * Runs the three diaper groups in order by watching their active flags. Each group is shown in
 * turn, and the stage in G_Signal_Diaper.eStep advances once that group is found inactive. After
 * the last group, the END stage times the baby's mood with nSubStep: VERY_HAPPY after 1 s, NORMAL
 * 3 s later, and 2 s after that it loads level 1 and shows an ad.
 */
using UnityEngine;

public class ProcessDiaper : MonoBehaviour {
	
	public GameObject goGroupDiaper;
	public GameObject goGroupWettissue;
	public GameObject goGroupPutOnDiaper;
	
	protected System.DateTime dtCtrtime;
	protected int nSubStep;
	
	// Use this for initialization
	void Start () {
		Init();
	}

	/// <summary>
	/// Hiding all groups and setting eStep to NONE makes the next Update show goGroupDiaper first.
	/// This runs on Start and on every enable.
	/// </summary>
	private void Init(){
		goGroupDiaper.active = false;
		goGroupWettissue.active = false;
		goGroupPutOnDiaper.active = false;
		nSubStep = 0;
		G_Signal_Diaper.Instance.eStep = G_Signal_Diaper.STEP.NONE;
	}


	void OnEnable () {
		Init();
	}
	
	void Update () {
		//流程控制
		switch( G_Signal_Diaper.Instance.eStep ) {
		case G_Signal_Diaper.STEP.NONE:
			goGroupDiaper.active = true;
			G_Signal_Diaper.Instance.eStep = G_Signal_Diaper.STEP.DIAPER_CTR;
			break;
		case G_Signal_Diaper.STEP.DIAPER_CTR:
			if( goGroupDiaper.active == false ) {
				goGroupWettissue.active = true;
				G_Signal_Diaper.Instance.eStep = G_Signal_Diaper.STEP.WETTISSUE_CTR;
			}
			break;
		case G_Signal_Diaper.STEP.WETTISSUE_CTR:
			if( goGroupWettissue.active == false ) {
				goGroupPutOnDiaper.active = true;
				G_Signal_Diaper.Instance.eStep = G_Signal_Diaper.STEP.PUT_ON_DIAPER;
			}
			break;
		case G_Signal_Diaper.STEP.PUT_ON_DIAPER:
			if( goGroupPutOnDiaper.active == false ) {
				// The END timers count from this moment.
				dtCtrtime = System.DateTime.Now;
				nSubStep = 0;
				G_Signal_Diaper.Instance.eStep = G_Signal_Diaper.STEP.END;
			}
			break;
		case G_Signal_Diaper.STEP.END:
			//播放开心动画
			switch( nSubStep ) {
			case 0: //开心
				if( (System.DateTime.Now - dtCtrtime).TotalMilliseconds >= 1000 ) {
					dtCtrtime = System.DateTime.Now;
					G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.VERY_HAPPY;
					nSubStep = 1;
				}
				break;
			case 1: //普通
				if( (System.DateTime.Now - dtCtrtime).TotalMilliseconds >= 3000 ) {
					dtCtrtime = System.DateTime.Now;
					G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.NORMAL;
					nSubStep = 2;
				}
				break;
			case 2:
				if( (System.DateTime.Now - dtCtrtime).TotalMilliseconds >= 2000 ) {
					Application.LoadLevel(1);
					G_CtrAdmom.Instance.ShowAD();
				}
				break;
			}
			break;
		}
	}
}
