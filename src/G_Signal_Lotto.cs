/*
 * Lazily created singleton of shared lottery and coin-purchase state. ProcessCloth sets nCoinin to
 * 1000 when a purchase lacks coins, and watches it to open the payment panel.
 */
using UnityEngine;

public class G_Signal_Lotto
{
	static G_Signal_Lotto me = null;
	public static G_Signal_Lotto Instance
	{
		get
		{
			if(me == null)
			{
				me = new G_Signal_Lotto();
			}

			return me;
		}
	}
	
	public enum STEP_LOTTO
	{
		READY = 0,
		BALL_SHAKE,
		BALL_ACTIVE,
		BALL_SELECT,
	}
	public STEP_LOTTO eStepLotto;
	public bool bLottoPlay;

	public bool bSkip;
	public bool bPopupOpen;
	public int nCoinin;

	public int nIdxGetItem;
	
	private G_Signal_Lotto()
	{
		eStepLotto = STEP_LOTTO.READY;
		bLottoPlay = false;

		bSkip = false;
		bPopupOpen = false;
		nCoinin = 0;

		nIdxGetItem = -1;
	}
}
