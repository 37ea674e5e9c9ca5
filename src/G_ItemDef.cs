/*
 * Holds the item catalogue for random drops. Consumable entries live in tItemSomo and hats and
 * accessories in tItemFix, each with a weight, a resource path and an image size. The private
 * constructor fills both tables through AddItem, which also adds each weight to nTotalSomoRate or
 * nTotalFixRate. MakeItem picks a table and GetItemRngIdx walks it by cumulative weight.
 * Del_ItemRate takes an entry out of the draw; it is used when a fixed item drops, when BuyItem
 * runs, and when Load finds an item owned in G_Signal_Data.
 */
using UnityEngine;

public class G_ItemDef {
	/// <summary>
	/// Created on first access; the constructor builds the whole catalogue, so the first caller
	/// pays for SetData.
	/// </summary>
	public static G_ItemDef Instance
	{
		get
		{
			if(me == null)
			{
				me = new G_ItemDef();
			}

			return me;
		}
	}
	private static G_ItemDef me = null;


	public enum TYPE
	{
		FOOD		= 0,
		CEREAL		= 1,
		HAT			= 2,
		BLANKET		= 3,
		TPASTE		= 4,
		ACC			= 5,
		MAX			= 6,
	};
	/// <summary>
	/// Variant counts per type. They size each G_Signal_Data tItem[type].nCount array and the price
	/// arrays, so a subindex must stay below its type's count (hats 0 to 7, accessories 0 to 8).
	/// </summary>
	public enum TYPE_BY_MAX
	{
		FOOD	=	4,
		CEREAL	=	4,
		HAT		=	8,
		BLANKET	=	6,
		TPASTE	=	6,
		ACC		=	9,
	};

	/// <summary>
	/// One drop-table entry: bEnable false keeps it out of GetItemRngIdx, nRate is its weight and
	/// nSubindex its position within its type.
	/// </summary>
	public struct ItemData
	{
		public bool bEnable;
		public G_ItemDef.TYPE eType;
		public int nSubindex;
		public int nRate;
		public string strPath;
		public Vector2 vecImgSize;
	};

	/// <summary>
	/// Slots 18 and 19 of tItemSomo are never filled, so they keep bEnable false and weight 0 and
	/// never win; all 17 fixed slots are filled.
	/// </summary>
	public const int nTotalSomo = 20;
	public const int nTotalFix = 17;
	/// <summary>
	/// The fixed table's weights add to 85 (17 entries of 5) and the consumable table's to 35;
	/// AddItem and Del_ItemRate keep each sum matched to the enabled entries, choosing the sum by
	/// CheckFixItem.
	/// </summary>
	public int nTotalSomoRate;
	public int nTotalFixRate;

	public G_ItemDef.ItemData[] tItemSomo = new G_ItemDef.ItemData[nTotalSomo];
	public G_ItemDef.ItemData[] tItemFix = new G_ItemDef.ItemData[nTotalFix];

	public int[] nHatPrice = new int[(int)G_ItemDef.TYPE_BY_MAX.HAT];
	public int[] nAccPrice = new int[(int)G_ItemDef.TYPE_BY_MAX.ACC];

	// Init
	private G_ItemDef()
	{
		nTotalSomoRate = 0;
		nTotalFixRate = 0;

		// 아이템 초기화.
		SetData();
	}

	/// <summary>
	/// Must run after the ownership counts in G_Signal_Data are loaded. Any hat or accessory whose
	/// nCount entry is 1, as BuyItem writes, loses its weight so it can no longer drop. The inner
	/// search starts at slot idx, which still reaches every match because each fixed entry with
	/// subindex n sits at slot n or later.
	/// </summary>
	public void Load()
	{
		// 착용중인 아이템은 등장하지 못하게 함
		for(int idx = 0 ; idx < (int)G_ItemDef.TYPE_BY_MAX.HAT ; ++idx)
		{
			if(G_Signal_Data.Instance.tItem[(int)G_ItemDef.TYPE.HAT].nCount[idx] == 1)
			{
				for(int LOOP = idx ; LOOP < Instance.tItemFix.Length ; ++LOOP)
				{
					if(Instance.tItemFix[LOOP].eType == G_ItemDef.TYPE.HAT && Instance.tItemFix[LOOP].nSubindex == idx)
					{
						Del_ItemRate(ref Instance.tItemFix[LOOP]);
					}
				}
			}
		}
		for(int idx = 0 ; idx < (int)G_ItemDef.TYPE_BY_MAX.ACC ; ++idx)
		{
			if(G_Signal_Data.Instance.tItem[(int)G_ItemDef.TYPE.ACC].nCount[idx] == 1)
			{
				for(int LOOP = idx ; LOOP < Instance.tItemFix.Length ; ++LOOP)
				{
					if(Instance.tItemFix[LOOP].eType == G_ItemDef.TYPE.ACC && Instance.tItemFix[LOOP].nSubindex == idx)
					{
						Del_ItemRate(ref Instance.tItemFix[LOOP]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Marks the item owned with a 1 in its nCount slot and disables matching fixed entries.
	/// Consumable types have no entry in tItemFix, so buying one only sets its count. A subindex at
	/// or past its type's count throws.
	/// </summary>
	public void BuyItem(G_ItemDef.TYPE etype, int nSubIdx)
	{
		G_Signal_Data.Instance.tItem[(int)etype].nCount[nSubIdx] = 1;
		
		for(int LOOP = 0 ; LOOP < Instance.tItemFix.Length ; ++LOOP)
		{
			if(Instance.tItemFix[LOOP].eType == etype && Instance.tItemFix[LOOP].nSubindex == nSubIdx)
			{
				Del_ItemRate(ref Instance.tItemFix[LOOP]);
			}
		}
	}

	// 아이템 추가!
	private void AddItem(ref G_ItemDef.ItemData item, G_ItemDef.TYPE eType, int nSubidx, int nRate, string strPath, Vector2 vSize)
	{
		// The slot comes by ref because ItemData is a struct; writes to a copy would leave the
		// array entry unchanged. Calling this twice on one slot would add its weight twice.
		item.bEnable	= true;

		item.eType		= eType;
		item.nSubindex	= nSubidx;
		item.nRate		= nRate;
		item.strPath	= strPath;
		item.vecImgSize	= vSize;

		if(G_Function.Instance.CheckFixItem(item.eType) == true)
		{
			this.nTotalFixRate += nRate;
		}
		else
		{
			this.nTotalSomoRate += nRate;
		}

		return;
	}

	// 고정 확률 제거(Replace 대신)
	private void Del_ItemRate(ref G_ItemDef.ItemData item)
	{
		// The bEnable guard subtracts each weight only once, even when Load and BuyItem both hit
		// the same item.
		if(item.bEnable == true)
		{
			item.bEnable = false;

			if(G_Function.Instance.CheckFixItem(item.eType) == true)
			{
				this.nTotalFixRate -= item.nRate;
			}
			else
			{
				this.nTotalSomoRate -= item.nRate;
			}
		}

		return;
	}


	// 아이템 데이터 초기화!
	private void SetData_Food()
	{
		AddItem(ref this.tItemSomo[0],	G_ItemDef.TYPE.FOOD,	0,	2,		"1_food/apple_0001",						new Vector2(178f, 132f));
		AddItem(ref this.tItemSomo[1],	G_ItemDef.TYPE.FOOD,	1,	2,		"1_food/banana_0001",						new Vector2(178f, 132f));
		AddItem(ref this.tItemSomo[2],	G_ItemDef.TYPE.FOOD,	2,	2,		"1_food/blueberry_0001",					new Vector2(178f, 132f));
		AddItem(ref this.tItemSomo[3],	G_ItemDef.TYPE.FOOD,	3,	2,		"1_food/strawberry_0001",					new Vector2(178f, 132f));
	}

	private void SetData_Cereal()
	{
		AddItem(ref this.tItemSomo[4],	G_ItemDef.TYPE.CEREAL,	0,	2,		"1_food/cereal_0002a",						new Vector2(103f, 120f));
		AddItem(ref this.tItemSomo[5],	G_ItemDef.TYPE.CEREAL,	1,	2,		"1_food/cereal_0003a",						new Vector2(103f, 120f));
		AddItem(ref this.tItemSomo[6],	G_ItemDef.TYPE.CEREAL,	2,	2,		"1_food/cereal_0004a",						new Vector2(103f, 120f));
		AddItem(ref this.tItemSomo[7],	G_ItemDef.TYPE.CEREAL,	3,	2,		"1_food/cereal_0005a",						new Vector2(103f, 120f));
	}

	private void SetData_Hat()
	{
		// 260×200 scaled by 0.7 gives 182×140 for every hat.
		Vector2 vSize	= new Vector2(260f, 200f);
		vSize.x *= 0.7f;
		vSize.y *= 0.7f;
		AddItem(ref this.tItemFix[0],	G_ItemDef.TYPE.HAT,		0,	5,		"5_cloth/hat_0001",							vSize);
		AddItem(ref this.tItemFix[1],	G_ItemDef.TYPE.HAT,		1,	5,		"5_cloth/hat_0002",							vSize);
		AddItem(ref this.tItemFix[2],	G_ItemDef.TYPE.HAT,		2,	5,		"5_cloth/hat_0003",							vSize);
		AddItem(ref this.tItemFix[3],	G_ItemDef.TYPE.HAT,		3,	5,		"5_cloth/hat_0004",							vSize);
		AddItem(ref this.tItemFix[4],	G_ItemDef.TYPE.HAT,		4,	5,		"5_cloth/hat_0005",							vSize);
		AddItem(ref this.tItemFix[5],	G_ItemDef.TYPE.HAT,		5,	5,		"5_cloth/hat_0006",							vSize);
		// Hats 6 and 7 use fixed slots 15 and 16 because slots 6 to 14 hold the accessories.
		AddItem(ref this.tItemFix[15],	G_ItemDef.TYPE.HAT,		6,	5,		"5_cloth/hat_0007",							vSize);
		AddItem(ref this.tItemFix[16],	G_ItemDef.TYPE.HAT,		7,	5,		"5_cloth/hat_0008",							vSize);

		this.nHatPrice[0] = 10;
		this.nHatPrice[1] = 10;
		this.nHatPrice[2] = 10;
		this.nHatPrice[3] = 10;
		this.nHatPrice[4] = 10;
		this.nHatPrice[5] = 10;
		this.nHatPrice[6] = 10;
		this.nHatPrice[7] = 10;
	}

	private void SetData_Acc()
	{
		// 211×104 scaled by 0.85 gives about 179.35×88.4.
		Vector2 vSize	= new Vector2(211f, 104f);
		vSize.x *= 0.85f;
		vSize.y *= 0.85f;
		AddItem(ref this.tItemFix[6],	G_ItemDef.TYPE.ACC,		0,	5,		"5_cloth/acc_0001",							vSize);
		AddItem(ref this.tItemFix[7],	G_ItemDef.TYPE.ACC,		1,	5,		"5_cloth/acc_0002",							vSize);
		AddItem(ref this.tItemFix[8],	G_ItemDef.TYPE.ACC,		2,	5,		"5_cloth/acc_0003",							vSize);
		AddItem(ref this.tItemFix[9],	G_ItemDef.TYPE.ACC,		3,	5,		"5_cloth/acc_0004",							vSize);
		AddItem(ref this.tItemFix[10],	G_ItemDef.TYPE.ACC,		4,	5,		"5_cloth/acc_0005",							vSize);
		AddItem(ref this.tItemFix[11],	G_ItemDef.TYPE.ACC,		5,	5,		"5_cloth/acc_0006",							vSize);
		AddItem(ref this.tItemFix[12],	G_ItemDef.TYPE.ACC,		6,	5,		"5_cloth/acc_0007",							vSize);
		AddItem(ref this.tItemFix[13],	G_ItemDef.TYPE.ACC,		7,	5,		"5_cloth/acc_0008",							vSize);
		AddItem(ref this.tItemFix[14],	G_ItemDef.TYPE.ACC,		8,	5,		"5_cloth/acc_0009",							vSize);

		this.nAccPrice[0] = 5;
		this.nAccPrice[1] = 5;
		this.nAccPrice[2] = 5;
		this.nAccPrice[3] = 5;
		this.nAccPrice[4] = 5;
		this.nAccPrice[5] = 5;
		this.nAccPrice[6] = 5;
		this.nAccPrice[7] = 5;
		this.nAccPrice[8] = 5;
	}

	private void SetData_Blanket()
	{
		// 200×160 scaled by 0.8 gives 160×128.
		Vector2 vSize = new Vector2(200f, 160f);
		vSize.x *= 0.8f;
		vSize.y *= 0.8f;
		AddItem(ref this.tItemSomo[8],	G_ItemDef.TYPE.BLANKET,	0,	2,		"4_bed/blanket_0002a",						vSize);
		AddItem(ref this.tItemSomo[9],	G_ItemDef.TYPE.BLANKET,	1,	2,		"4_bed/blanket_0003a",						vSize);
		AddItem(ref this.tItemSomo[10],	G_ItemDef.TYPE.BLANKET,	2,	2,		"4_bed/blanket_0004a",						vSize);
		AddItem(ref this.tItemSomo[11],	G_ItemDef.TYPE.BLANKET,	3,	2,		"4_bed/blanket_0005a",						vSize);
	}

	private void SetData_Tpaste()
	{
		AddItem(ref this.tItemSomo[12],	G_ItemDef.TYPE.TPASTE,	0,	2,		"2_bath/tpaste_yellow_a",					new Vector2(68f, 150f));
		AddItem(ref this.tItemSomo[13],	G_ItemDef.TYPE.TPASTE,	1,	2,		"2_bath/tpaste_red_a",						new Vector2(68f, 150f));
		AddItem(ref this.tItemSomo[14],	G_ItemDef.TYPE.TPASTE,	2,	2,		"2_bath/tpaste_green_a",					new Vector2(68f, 150f));
		AddItem(ref this.tItemSomo[15],	G_ItemDef.TYPE.TPASTE,	3,	2,		"2_bath/tpaste_pink_a",						new Vector2(68f, 150f));
		AddItem(ref this.tItemSomo[16],	G_ItemDef.TYPE.TPASTE,	4,	2,		"2_bath/tpaste_purple_a",					new Vector2(68f, 150f));
		// The rainbow paste fills somo slot 17. Its weight of 1 makes it half as likely as the
		// other pastes. The somo total ends at 35: 8 food, 8 cereal, 8 blanket and 11 paste.
		AddItem(ref this.tItemSomo[17],	G_ItemDef.TYPE.TPASTE,	5,	1,		"2_bath/tpaste_rainbow_a",					new Vector2(68f, 150f));
	}

	private void SetData()
	{
		SetData_Food();
		SetData_Cereal();
		SetData_Hat();
		SetData_Blanket();
		SetData_Tpaste();
		SetData_Acc();
	}



	/// <summary>
	/// Weighted pick. Walks the enabled entries, summing their weights until the sum passes a
	/// random value in [0, nTotalRate). A picked fixed item is disabled so it drops only once.
	/// Returns -1 if no enabled entry is reached.
	/// </summary>
	protected int GetItemRngIdx(G_ItemDef.ItemData[] refitem, int nTotalCount, int nTotalRate)
	{
		int nResult = 0;
		// Example with every fixed entry enabled (total 85): nRange 12 gives running sums 5, 10,
		// 15 over slots 0 to 2, and 15 > 12 picks slot 2. Disabled entries add nothing, so the
		// remaining weights still cover 0 to total minus 1 while the total matches them.
		int nRange = Random.Range(0, nTotalRate);
		for(int LOOP = 0 ; LOOP < nTotalCount ; ++LOOP)
		{
			if(refitem[LOOP].bEnable == true)
			{
				nResult += refitem[LOOP].nRate;
				if(nResult > nRange)
				{
					if(G_Function.Instance.CheckFixItem(refitem[LOOP].eType) == true)
					{
						Del_ItemRate(ref refitem[LOOP]);
					}

					// 가변 확률이 나올경우 난수 발생 10회 실행!
					// 이렇게 하지 않을 경우 무조건 첫 아이템이 뽑혀버림
					int nTmRange = 0;
					// These draws only advance Unity's random state; nTmRange is never read.
					for(int IdxLOOP = 0 ; IdxLOOP < 10 ; ++IdxLOOP)
					{
						nTmRange = Random.Range(0, nTotalRate);
					}

					return LOOP;
				}
			}
		}

		return -1;
	}

	public G_ItemDef.ItemData MakeItem()
	{
		// 이 랜덤 수가 4보다 작을 경우에만,
		// 고정형 아이템 뽑음!
		// 4%의 확률로 고정형 아이템이 뽑히게 됨!

		int nRange = 0;
		int nTmRange = 0;

		nRange = Random.Range(0, 100);
		for(int LOOP = 0 ; LOOP < 10 ; ++LOOP) // 난수 10번 뽑아서 값 섞기.
		{
			nTmRange = Random.Range(0, 100);
		}

		// nRange is 0 to 99, so values 0 to 3 (4 in 100) try the fixed table; a fixed total of 0
		// or less sends every draw to the consumables.
		if(nRange < 4 && this.nTotalFixRate > 0)
		{
			// 고정형 아이템중에서 아이템을 만들자!
			int idx = GetItemRngIdx(this.tItemFix, nTotalFix, this.nTotalFixRate);
			if(idx == -1 )
			{
				// 이 시점에 -1이 나온다면
				// EnableFlag상 ItemFix들을 다 돌았고
				// 전부 false상태에 있다는 것.

				// 현재 아이템리스트는 고정형 아이템밖에 없는 상태.
				// 즉 가변형 아이템 리스트를 이용하여 돌려줌.
				idx = GetItemRngIdx(this.tItemSomo, nTotalSomo, this.nTotalSomoRate);
				return this.tItemSomo[idx];
			}

			return this.tItemFix[idx];
		}
		else
		{
			// 가변형 아이템중에서 아이템을 만들자!
			int idx = GetItemRngIdx(this.tItemSomo, nTotalSomo, this.nTotalSomoRate);
			// The returned struct is a copy, so changing it leaves the table untouched.
			return this.tItemSomo[idx];
		}
	}
}
