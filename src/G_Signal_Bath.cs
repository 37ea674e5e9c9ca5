/*
 * Keeps bath-scene state that scripts share through one object, which Instance creates on first
 * access and returns from then on. ClickBathPlay and ClickSubItem write their click results into
 * its fields.
 */
using UnityEngine;

// 목욕 체크 스트립트
public class G_Signal_Bath
{
	public enum BATH_PLAY
	{
		BP_NONE,          			
		BP_READY,
		BP_SOAP,
		BP_TOOTH,
		BP_SALT,
		BP_SHOWER,
		BP_TOWEL
	}

	public enum STEP_SOAP
	{
		NONE,
		SELECT_SOAP,
		SOAPING,
		MAX
	}

	public enum SELECTBOX_MODE
	{
		NONE,
		SOAP,
		TOOTH,
		TPASTE
	}

	private static G_Signal_Bath me = null;			
	public BATH_PLAY ePlayMsg;						// 화면 클릭
	public int nSubItem;							// 목욕용품
	public SELECTBOX_MODE eSelectBoxMode;			// 목욕용품 선택창 모드
	public bool bScentState;						// 치약향 냄새 여부 값
	public int nSelectTpaste;						// 치약향 값

	private G_Signal_Bath()
	{
		ePlayMsg = BATH_PLAY.BP_NONE;
		nSubItem = -1;
		bScentState = false;
		nSelectTpaste = -1;
		eSelectBoxMode = SELECTBOX_MODE.NONE;
	}

	public static G_Signal_Bath Instance
	{
		get
		{
			if(me == null)
			{
				// The object is created lazily, so the constructor's defaults hold until some
				// script writes a field.
				me = new G_Signal_Bath();
			}
			return me;
		}
	}
}
