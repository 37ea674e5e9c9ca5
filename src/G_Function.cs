/*
 * Shared helpers reached through a lazy singleton: mapping the stored state values to an overall
 * baby state, flagging item types, and time-based tests and linear tweens measured from a start
 * DateTime.
 */
using UnityEngine;

public class G_Function 
{
	// INSTANCE
	private static G_Function me = null;

	private G_Function()
	{
	}

	public void CheckBabyState()
	{
		if( G_Signal_Common.Instance.bBabyState_Hospital == false )
		{
			// Sums entries 0 to 3, skipping index 4. Under 15 is HAPPY, 15 to 30 NORMAL, 31 to 37
			// VERY_BAD, and 38 and up ANGRY, so 10+10+10+5 = 35 gives VERY_BAD; the hospital flag
			// forces ANGRY.
			int		nTot = 0;
			for( int i = 0 ; i < 5 ; i++)
			{
				if( i == 4 )
				{
					continue;
				}
				nTot	+=	G_Signal_Data.Instance.TypeByState[i];
			}
			if( nTot < 15 )
			{
				G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.HAPPY;
			}
			else if( nTot < 31 )
			{
				G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.NORMAL;
			}
			else if( nTot < 38 )
			{
				G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.VERY_BAD;
			}
			else
			{
				G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.ANGRY;
			}
		}
		else
		{
			G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.ANGRY;
		}
	}
	//------------------------------------------------------------------------------
	public bool CheckFixItem( G_ItemDef.TYPE eType )
	{
		// Only ACC and HAT count as fixed items.
		if( eType == G_ItemDef.TYPE.ACC || eType == G_ItemDef.TYPE.HAT )
		{
			return true;
		}
		return false;
		
	}
	//------------------------------------------------------------------------------
	public bool CheckTimeOver( System.DateTime StartTime, int nMilliSecond )
	{
		if( (System.DateTime.Now - StartTime ).TotalMilliseconds >= nMilliSecond )
		{
			return true;
		}
		return false;
	}
	//------------------------------------------------------------------------------
	public Vector3 MoveObj( System.DateTime dt, Vector3 vecStart, Vector3 vecEnd, long nPlayTime )
	{
		System.TimeSpan sp = System.DateTime.Now - dt;
		float tmp	= (float)sp.TotalMilliseconds;	
		Vector3 vecOut;
		vecOut		= new Vector3();
		// Linear on x and y with z kept from the start; going from (0,0) to (10,4) over 1000 ms,
		// 250 ms in gives (2.5,1). Once elapsed time reaches nPlayTime the exact end is returned,
		// which also covers an nPlayTime of 0.
		vecOut.x	= vecStart.x + ( vecEnd.x - vecStart.x ) * (tmp/nPlayTime);
		vecOut.y	= vecStart.y + ( vecEnd.y - vecStart.y ) * (tmp/nPlayTime);
		vecOut.z	= vecStart.z;

		if( sp.TotalMilliseconds >= nPlayTime )
		{
			return vecEnd;
		}
		return vecOut;
	}
	//------------------------------------------------------------------------------
	public float ScaleObj( System.DateTime dt, float fStart, float fEnd, long nPlayTime )
	{
		System.TimeSpan sp = System.DateTime.Now - dt;
		float tmp	= (float)sp.TotalMilliseconds;	
		float fOut;
		// Same linear rule for a scalar: 1 to 2 over 500 ms gives 1.25 at 125 ms, and fEnd once
		// the time is up.
		fOut		= fStart + ( fEnd - fStart ) * (tmp/nPlayTime);

		if( sp.TotalMilliseconds >= nPlayTime )
		{
			return fEnd;
		}
		return fOut;
	}
	//------------------------------------------------------------------------------
	public static G_Function Instance
	{
		get 
		{
			if ( me == null )
			{
				me = new G_Function();
			}
			return me;
		}
	}
}
