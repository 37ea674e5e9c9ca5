/*
 * Ages the five per-type state values stored in G_Signal_Data. On each enable it re-evaluates the
 * overall state, and five seconds later it raises each value with a chance of 8 in 10, once per
 * enable. Every frame it also consumes a one-shot request in
 * G_Signal_Common.Instance.eBabyStateAdd that lowers one value by 5, using MAX_PLAY as the
 * no-request marker.
 */
using UnityEngine;

public class CtrBabyState : MonoBehaviour 
{
	//---------------------------------------------------------------------------
	protected bool		bApplyBabyState;
	protected System.DateTime dtBabyState;
	//---------------------------------------------------------------------------
	void Start () {
		
	}
	//---------------------------------------------------------------------------
	void OnEnable()
	{
		bApplyBabyState	= false;
		dtBabyState		= System.DateTime.Now;

		G_Function.Instance.CheckBabyState();
	}
	//---------------------------------------------------------------------------
	protected void Process_ApplyBabyState()
	{
		if( bApplyBabyState == false )
		{
			if( (System.DateTime.Now - dtBabyState ).TotalMilliseconds >= 5000 )
			{
				// Random.Range(0,10) returns 0 to 9, so results 0 to 7 give the 80% chance; each
				// value is capped at 11, and the state is saved after each entry.
				for( int i= 0 ; i < 5 ; i++ )
				{
					int nApply;
					nApply	= Random.Range(0,10);
					if(nApply < 8 )
					{
						G_Signal_Data.Instance.TypeByState[i]	++;
					}
					if(	G_Signal_Data.Instance.TypeByState[i]	>	11	)
					{
						G_Signal_Data.Instance.TypeByState[i]	=	11;
					}
					G_SaveCtr.Instance.Save_BabyState();
				}
				bApplyBabyState = true;
			}
		}
	}
	//---------------------------------------------------------------------------
	void Process_AddState()
	{
		if( G_Signal_Common.Instance.eBabyStateAdd != G_Signal_Data.PLAY_TYPE.MAX_PLAY )
		{
			int nIdx;
			nIdx	= (int)G_Signal_Common.Instance.eBabyStateAdd;
			// Lowered by 5 and floored at 0, so 3 becomes 0.
			G_Signal_Data.Instance.TypeByState[nIdx]	-=	5;

			if(	G_Signal_Data.Instance.TypeByState[nIdx]	<	0	)
			{
				G_Signal_Data.Instance.TypeByState[nIdx]	=	0;
			}
			G_SaveCtr.Instance.Save_BabyState();
			G_Signal_Common.Instance.eBabyStateAdd = G_Signal_Data.PLAY_TYPE.MAX_PLAY;
		}
	}
	//---------------------------------------------------------------------------
	void Update () {
		Process_ApplyBabyState();
		Process_AddState();
	}
}
