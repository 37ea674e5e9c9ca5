/*
 * Lazily created singleton holding the last clicked dressing-screen button, which Click_UI sets
 * and ProcessCloth reads and resets to BT_NONE.
 */
using UnityEngine;

public class G_Signal_Cloth
{
	static G_Signal_Cloth me = null;
	public static G_Signal_Cloth Instance
	{
		get
		{
			if(me == null)
			{
				me = new G_Signal_Cloth();
			}

			return me;
		}
	}

	public enum CLICK_UI
	{
		BT_NONE = 0,
		BT_HAT_LEFT,
		BT_HAT_RIGHT,
		BT_ACC_LEFT,
		BT_ACC_RIGHT,
		BT_COIN,
		BT_HAT_VIEW,
		BT_ACC_VIEW,
		BT_BUY_YES,
		BT_BUY_NO,
	}
	public CLICK_UI eUI;
	
	private G_Signal_Cloth()
	{
		eUI = CLICK_UI.BT_NONE;
	}
}
