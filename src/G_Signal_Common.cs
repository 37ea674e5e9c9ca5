using UnityEngine;

/// <summary>
/// Lazily created singleton holding shared UI and input state between scripts.
/// </summary>
public class G_Signal_Common {
	// 아이템 선택 시 회색에 적용되는 관련값(아이템 줄어듬 같은 일 처리에만 사용해야 할듯!)
	public enum SELECT_BOX_UI
	{
		NONE,
		LEFT,
		RIGHT,
		UP,
		DOWN
	};
	
	public static G_Signal_Common Instance
	{
		get
		{
			if(me == null)
			{
				me = new G_Signal_Common();
			}

			return me;
		}
	}
	private static G_Signal_Common me = null;

	public int nSelectIndex;

	public Vector3 vTmPos;
	public int nMosueState;
	public int nMosueState_Disable;

	public int nBabyCtr;
	public int nBabySpecialCtr;

	public bool bChangeBabyAvatar;

	public G_Signal_Data.PLAY_TYPE eBabyStateAdd;

	public int nHeadState;

	// 아이템 선택 시 회색에 적용되는 관련값(아이템 줄어듬 같은 일 처리에만 사용해야 할듯!)
	public G_Signal_Common.SELECT_BOX_UI eSelectBoxMsg;

	public bool bShopPopup;

	public bool bClickHospital;
	public bool bBabyState_Hospital;

	public int nGuideStep;

	private G_Signal_Common()
	{
		// -1 means no item is selected.
		nSelectIndex = -1;
		nMosueState = 0;
		nMosueState_Disable = 0;
		nBabyCtr = 0;
		nBabySpecialCtr = 0;
		nHeadState = 0;
		bChangeBabyAvatar = true;
		// MAX_PLAY means no pending state change.
		eBabyStateAdd = G_Signal_Data.PLAY_TYPE.MAX_PLAY;
		bShopPopup = false;

		bClickHospital = false;
		bBabyState_Hospital = false;
		nGuideStep = 0;
	}
}
