/*
 * Lazily created shared state for the diaper scene; the controllers exchange progress through its
 * public fields instead of holding references to each other. The first Instance call builds it
 * with every flag false and every enum NONE. It is not a MonoBehaviour, so it survives scene loads
 * and keeps the last values written.
 */
using UnityEngine;

public class G_Signal_Diaper {

	public enum UI_TYPE {
		NONE,
		DOOR_DIAPER,
		DOOR_TOILET
	}

	public enum STEP {
		NONE,
		DIAPER_CTR,
		WETTISSUE_CTR,
		PUT_ON_DIAPER,
		END
	}

	public enum STEP_TOILET {
		NONE,
		UP_TOILET,
		SHIT,
		CLEAR,
		BYE_SHIT
	}

	public enum UI_DIAPER {
		NONE,
		WETTISSUE_BOX
	}

	public UI_TYPE eUIType;
	public bool bOnBin;
	public bool bDropGarbage;
	public STEP eStep;
	public STEP_TOILET eStepT;
	public bool bOnTissue;
	public UI_DIAPER eUIDiaper;


	private static G_Signal_Diaper me = null;
	private G_Signal_Diaper() {
		eUIType = UI_TYPE.NONE;
		bOnBin = false;
		bDropGarbage = false;
		eStep = STEP.NONE;
		eStepT = STEP_TOILET.NONE;
		bOnTissue = false;
		eUIDiaper = UI_DIAPER.NONE;
	}
	public static G_Signal_Diaper Instance {
		get {
			if( me == null ) {
				me = new G_Signal_Diaper();
			}
			return me;
		}
	}

}
