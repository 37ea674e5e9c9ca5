/*
 * Single shared store for game state: play type, baby state, avatar choices, owned-item counts,
 * color and coins. G_SaveCtr reads and writes these fields, and G_ItemDef marks bought hats and
 * accessories in tItem.
 */
using UnityEngine;

public class G_Signal_Data {
	// 플레이중 인지 체크하는 값
	public  enum PLAY_TYPE
	{
		JJU_JJOO,
		BATH,
		DIAPER,
		SLEEPING,
		DRESS,
		MAX_PLAY
	};
	
	// 현재 베이비 State enum 값
	public enum BABY_STATE
	{
		HAPPY,
		VERY_HAPPY,
		NORMAL,
		SLEEPY,
		SLEEPING,
		VERY_BAD,
		ANGRY,
		EAT_READY,
		EAT_FOOD1,
		EAT_FOOD3,
		TOOTH_RINSING,
		SHIT,
		SHAKE,
		MAX
	};
	
	public enum BABY_AVATAR
	{
		HAT	= 0,
		ACC,
		MAX,
	};
	
	/// <summary>
	/// Serializable so BinaryFormatter can write it; the binder in G_SaveCtr accepts this type by
	/// name.
	/// </summary>
	[System.Serializable]
	public struct ITEM_INFO
	{
		public  bool    bEnable;
		public  int[]   nCount;
	};
	
	public static G_Signal_Data Instance
	{
		get
		{
			if(me == null)
			{
				me = new G_Signal_Data();
			}
			
			return me;
		}
	}
	private static G_Signal_Data me = null;
	
	public G_Signal_Data.PLAY_TYPE          ePlayType;
	public G_Signal_Data.BABY_STATE         eBabyState;
	
	// 상태값 체크용
	public  int[]   TypeByState     = new int[5];
	
	// 아바타 체크용
	public  int[]           BabyAvatar = new int[(int)G_Signal_Data.BABY_AVATAR.MAX];
	
	/// <summary>
	/// A struct array indexed by G_ItemDef.TYPE: fields must be written through tItem[idx], because
	/// a local copy would not write back.
	/// </summary>
	public  ITEM_INFO[]	    tItem = new ITEM_INFO[(int)G_ItemDef.TYPE.MAX];
	
	public  bool            bBabyStateReset;
	
	public  int				nBabyColor;
	
	public  int             nCoin;
	public  bool            bInfinityMode;
	
	private G_Signal_Data()
	{
		ePlayType	= G_Signal_Data.PLAY_TYPE.MAX_PLAY;
		
		TypeByState[0]	= 0;
		TypeByState[1]	= 0;
		TypeByState[2]	= 0;
		TypeByState[3]	= 0;
		TypeByState[4]	= 0;
		
		
		
		eBabyState		= G_Signal_Data.BABY_STATE.HAPPY;
		
		BabyAvatar[0]	= 0;
		BabyAvatar[1]	= 0;
		
		bBabyStateReset	= false;
		
		nBabyColor		= -1;
		
		for(int idx = 0 ; idx < (int)G_ItemDef.TYPE.MAX ; ++idx)
		{
			tItem[idx].bEnable = false;
		}
		
		// Each nCount length comes from TYPE_BY_MAX, giving one ownership flag per variant
		// subindex.
		tItem[0].nCount	= new int[(int)G_ItemDef.TYPE_BY_MAX.FOOD];
		tItem[1].nCount	= new int[(int)G_ItemDef.TYPE_BY_MAX.CEREAL];
		tItem[2].nCount	= new int[(int)G_ItemDef.TYPE_BY_MAX.HAT];
		tItem[3].nCount	= new int[(int)G_ItemDef.TYPE_BY_MAX.BLANKET];
		tItem[4].nCount	= new int[(int)G_ItemDef.TYPE_BY_MAX.TPASTE];
		tItem[5].nCount	= new int[(int)G_ItemDef.TYPE_BY_MAX.ACC];



		// Starting coins; Load replaces this value when EtcData.df reads.
		nCoin           = 3;
		
		bInfinityMode   = false;
	}
}
