/*
 * Holds bedroom-scene state shared between scripts through a lazily created single instance,
 * including the flags the play items use to report completion and receive note requests.
 */
using UnityEngine;

public class G_Signal_Bed  {
	
	static private G_Signal_Bed me = null;
	
	public enum STEP_BED {
		NONE        		= 0,
		SELECT_BLANKET     	= 1,	
		BLANKET_UP     		= 2,
		SLEEP_INTRO     	= 3,
		SELECT_ITEM     	= 4,
		PLAY_ITEM     		= 5,
		SLEEP_READY     	= 6,			
		SLEEPING     		= 7,
		WAKE     			= 8,
		OUTTRO     			= 9,
		MAX     			= 10,
	}
	
	public STEP_BED eStep;
	
	public int nSubStep;
	
	public enum BED_PLAY_UI {
		NONE			= 0,
		BLANKET			= 1,
		BOOK			= 2,
		ORGER			= 3,
		DOLL			= 4,
		CURTAIN			= 5,
		LIGHT			= 6,
	}
	
	
	public BED_PLAY_UI eUI;
	
	public float fBlanketPosY;
	public bool bBlanketClick;
	public bool bPlayItemEnd;
	
	/// <summary>
	/// -1 means no request. CtrPlayOrgel reads any other value as a note slot and resets it to -1
	/// after starting a burst.
	/// </summary>
	public int nTmIndex;
	
	public bool bOnCurtain;
	public bool bOnSwitch;
	
	public enum BED_COUNT {
		BLANKET_COUNT	= 5,
	}
	
	private G_Signal_Bed() 
	{ 	
		eStep = STEP_BED.NONE;
		nSubStep = 0;
		
		fBlanketPosY = -300.0f;
		bBlanketClick = false;
		bPlayItemEnd = false;
		
		nTmIndex = -1;
		
		bOnCurtain = true;
		bOnSwitch = true;
	}

	public static G_Signal_Bed Instance
	{
		get 
		{
			if (me == null) me = new G_Signal_Bed();  
			return me;
		}
	}       

}
