/*
 * Runs the dressing screen, where arrow buttons cycle the hat and accessory shown on the baby,
 * locked items can be bought through a preview box, and a coin popup and payment panel can be
 * opened. Clicks arrive through G_Signal_Cloth.Instance.eUI, which Update reads and resets once
 * per frame. eBuyStep decides which clicks count: NONE takes browsing buttons, VIEWBOX takes buy
 * yes/no, and COIN_ADD_POPUP and PAYMENT wait for their panel to be closed. While a panel is up,
 * ActivePopup turns off the other controls' colliders, and UnActivePopup restores them.
 */
using UnityEngine;

using UnityEngine.UI;

public class ProcessCloth : MonoBehaviour 
{
	public Image ImgViewHat;
	public Image ImgViewAcc;
	public Image ImgViewHat_Lock;
	public Image ImgViewAcc_Lock;
	public AudioSource Audio_BGM;

	// 현재 index
	// 0은 안입힘
	public int nIdx_Hat;
	/// <summary>
	/// Both indices are 1-based item numbers, so the ownership and price tables are read at the
	/// index minus one.
	/// </summary>
	public int nIdx_Acc;

	protected enum BUY_STEP
	{
		NONE,
		VIEWBOX,
		COIN_ADD_POPUP,
		PAYMENT,
	}
	protected BUY_STEP eBuyStep;

	public GameObject goPopup;
	public GameObject goPayment;

	public GameObject goUI_Hat;
	public GameObject goUI_Acc;

	public GameObject goPopupViewBox;
	public GameObject goBackBT;

	/// <summary>
	/// Set when a buy attempt lacks coins and opens payment, so that closing the payment panel
	/// reopens the preview box instead of returning to browsing.
	/// </summary>
	protected bool bReturnViewBox;
	/// <summary>
	/// Zero-based slot of the item in the preview box, or -1 when none is selected. nItem_Price and
	/// eSel_Item_Type describe the same selection.
	/// </summary>
	protected int nItem_Idx = -1;
	protected int nItem_Price;
	protected G_ItemDef.TYPE eSel_Item_Type;

	public Text txCoin;
	/// <summary>
	/// Start replaces both of these with AudioSource components added to this GameObject, and those
	/// are the ones that play.
	/// </summary>
	protected AudioSource Audio_BuyItem = new AudioSource();
	protected AudioSource Audio_BT = new AudioSource();
	
	// Use this for initialization
	void Start () 
	{
		Audio_BuyItem = this.gameObject.AddComponent<AudioSource>();
		Audio_BuyItem.playOnAwake = false;
		Audio_BuyItem.loop = false;
		Audio_BuyItem.clip = Resources.Load("0_sound/5_cloth/BuyItem") as AudioClip;

		Audio_BT = this.gameObject.AddComponent<AudioSource>();
		Audio_BT.playOnAwake = false;
		Audio_BT.loop = false;
		Audio_BT.clip = Resources.Load("0_sound/Button/BUTTON1") as AudioClip;
	}

	/// <summary>
	/// Each time the screen is shown, it reloads the worn items from BabyAvatar slots 0 and 1,
	/// hides the popup, payment and preview panels, clears the selection and re-enables every
	/// control, so no purchase state carries over.
	/// </summary>
	void OnEnable()
	{
		eBuyStep = BUY_STEP.NONE;
		nIdx_Hat = G_Signal_Data.Instance.BabyAvatar[0];
		nIdx_Acc = G_Signal_Data.Instance.BabyAvatar[1];
		SetHatView();
		SetAccView();

		goPopup.active = false;
		goPayment.active = false;

		goPopupViewBox.active = false;
		goBackBT.active = true;

		bReturnViewBox = false;
		nItem_Idx = -1;
		nItem_Price = 0;

		UnActivePopup();
	}

	/// <summary>
	/// Shows the current hat, or hides its image when nIdx_Hat is 0. An unowned hat (count 0 at
	/// nIdx_Hat - 1) loads the sprite with an "a" suffix and shows the lock image. For example,
	/// unowned hat 3 loads 5_cloth/hat_0003a.
	/// </summary>
	protected void SetHatView()
	{
		if(nIdx_Hat != 0)
		{
			ImgViewHat.gameObject.active = true;
			string szPath = "5_cloth/hat_";
			if(nIdx_Hat >= 10)
			{
				szPath = szPath + "00" + nIdx_Hat.ToString();
			}
			else
			{
				szPath = szPath + "000" + nIdx_Hat.ToString();
			}

			if(G_Signal_Data.Instance.tItem[(int)G_ItemDef.TYPE.HAT].nCount[nIdx_Hat - 1] == 0)
			{
				szPath = szPath + "a";
				ImgViewHat_Lock.gameObject.active = true;
			}
			else
			{
				ImgViewHat_Lock.gameObject.active = false;
			}

			ImgViewHat.sprite = Resources.Load(szPath, typeof(Sprite)) as Sprite;
		}
		else
		{
			ImgViewHat.gameObject.active = false;
		}
	}

	/// <summary>
	/// Works like SetHatView, but uses the accessory image, lock image and ownership table.
	/// </summary>
	protected void SetAccView()
	{
		if(nIdx_Acc != 0)
		{
			ImgViewAcc.gameObject.active = true;
			string szPath = "5_cloth/acc_";
			if(nIdx_Acc >= 10)
			{
				szPath = szPath + "00" + nIdx_Acc.ToString();
			}
			else
			{
				szPath = szPath + "000" + nIdx_Acc.ToString();
			}

			if(G_Signal_Data.Instance.tItem[(int)G_ItemDef.TYPE.ACC].nCount[nIdx_Acc - 1] == 0)
			{
				szPath = szPath + "a";
				ImgViewAcc_Lock.gameObject.active = true;
			}
			else
			{
				ImgViewAcc_Lock.gameObject.active = false;
			}

			ImgViewAcc.sprite = Resources.Load(szPath, typeof(Sprite)) as Sprite;
		}
		else
		{
			ImgViewAcc.gameObject.active = false;
		}
	}

	/// <summary>
	/// Steps the hat or accessory index down by one and wraps below 0 to nMax; with nMax 10, 0
	/// becomes 10 and 1 becomes 0. The shown index moves even onto a locked item. BabyAvatar only
	/// changes when the new index is 0 or an owned item, so browsing past locked items keeps the
	/// worn outfit.
	/// </summary>
	protected void DoBTLeft(G_Signal_Data.BABY_AVATAR eType, G_ItemDef.TYPE eItemType, G_ItemDef.TYPE_BY_MAX nMax)
	{
		Audio_BT.Play();

		int nID = 0;
		switch (eType)
		{
		case G_Signal_Data.BABY_AVATAR.HAT:
			nID = nIdx_Hat;
			break;
		case G_Signal_Data.BABY_AVATAR.ACC:
			nID = nIdx_Acc;
			break;
		}

		--nID;
		if(nID < 0)
		{
			nID = (int)nMax;
		}

		if(nID == 0)
		{
			G_Signal_Data.Instance.BabyAvatar[(int)eType] = 0;
			G_Signal_Common.Instance.bChangeBabyAvatar = true;
		}
		else
		{
			if(G_Signal_Data.Instance.tItem[(int)eItemType].nCount[nID - 1] != 0)
			{
				G_Signal_Data.Instance.BabyAvatar[(int)eType] = nID;
				G_Signal_Common.Instance.bChangeBabyAvatar = true;
			}
		}

		switch (eType)
		{
		case G_Signal_Data.BABY_AVATAR.HAT:
			nIdx_Hat = nID;
			SetHatView();
			break;
		case G_Signal_Data.BABY_AVATAR.ACC:
			nIdx_Acc = nID;
			SetAccView();
			break;
		}

		G_SaveCtr.Instance.Save_Avatar();
	}

	/// <summary>
	/// Mirrors DoBTLeft but steps up, wrapping past nMax to 0 (no item), so the cycle runs 0, 1,
	/// ..., nMax, 0.
	/// </summary>
	protected void DoBTRight(G_Signal_Data.BABY_AVATAR eType, G_ItemDef.TYPE eItemType, G_ItemDef.TYPE_BY_MAX nMax)
	{
		Audio_BT.Play();

		int nID = 0;
		switch (eType)
		{
		case G_Signal_Data.BABY_AVATAR.HAT:
			nID = nIdx_Hat;
			break;
		case G_Signal_Data.BABY_AVATAR.ACC:
			nID = nIdx_Acc;
			break;
		}

		++nID;
		if(nID > (int)nMax)
		{
			nID = 0;
		}

		if(nID == 0)
		{
			G_Signal_Data.Instance.BabyAvatar[(int)eType] = 0;
			G_Signal_Common.Instance.bChangeBabyAvatar = true;
		}
		else
		{
			if(G_Signal_Data.Instance.tItem[(int)eItemType].nCount[nID - 1] != 0)
			{
				G_Signal_Data.Instance.BabyAvatar[(int)eType] = nID;
				G_Signal_Common.Instance.bChangeBabyAvatar = true;
			}
		}

		switch (eType)
		{
		case G_Signal_Data.BABY_AVATAR.HAT:
			nIdx_Hat = nID;
			SetHatView();
			break;
		case G_Signal_Data.BABY_AVATAR.ACC:
			nIdx_Acc = nID;
			SetAccView();
			break;
		}

		G_SaveCtr.Instance.Save_Avatar();
	}

	/// <summary>
	/// The coin popup opens only when coins are below 9999 and infinity mode is off; otherwise the
	/// coin button does nothing.
	/// </summary>
	protected void OpenPopup()
	{
		if(G_Signal_Data.Instance.nCoin < 9999 && G_Signal_Data.Instance.bInfinityMode == false)
		{
			goPopup.active = true;
			ActivePopup();
			eBuyStep = BUY_STEP.COIN_ADD_POPUP;
		}
	}

	/// <summary>
	/// Disables every BoxCollider2D under both button groups and on both preview images, so clicks
	/// can't reach them while a panel is open.
	/// </summary>
	protected void ActivePopup()
	{
		BoxCollider2D[] coArr = goUI_Hat.GetComponentsInChildren<BoxCollider2D>();
		foreach(BoxCollider2D one in coArr)
		{
			one.GetComponent<BoxCollider2D>().enabled = false;
		}
		
		BoxCollider2D[] coArrB = goUI_Acc.GetComponentsInChildren<BoxCollider2D>();
		foreach(BoxCollider2D one in coArrB)
		{
			one.GetComponent<BoxCollider2D>().enabled = false;
		}

		ImgViewHat.GetComponent<BoxCollider2D>().enabled = false;
		ImgViewAcc.GetComponent<BoxCollider2D>().enabled = false;
	}

	protected void UnActivePopup()
	{
		BoxCollider2D[] coArr = goUI_Hat.GetComponentsInChildren<BoxCollider2D>();
		foreach(BoxCollider2D one in coArr)
		{
			one.GetComponent<BoxCollider2D>().enabled = true;
		}
		
		BoxCollider2D[] coArrB = goUI_Acc.GetComponentsInChildren<BoxCollider2D>();
		foreach(BoxCollider2D one in coArrB)
		{
			one.GetComponent<BoxCollider2D>().enabled = true;
		}

		ImgViewHat.GetComponent<BoxCollider2D>().enabled = true;
		ImgViewAcc.GetComponent<BoxCollider2D>().enabled = true;
	}

	/// <summary>
	/// Records the shown item's zero-based slot and price. It returns early if the item is already
	/// owned, and otherwise opens the preview box and moves to VIEWBOX.
	/// </summary>
	protected void ClickViewBT(G_ItemDef.TYPE eType)
	{
		eSel_Item_Type = eType;
		nItem_Idx = -1;

		switch(eSel_Item_Type)
		{
		case G_ItemDef.TYPE.HAT:
			nItem_Idx = nIdx_Hat - 1;
			nItem_Price = G_ItemDef.Instance.nHatPrice[nItem_Idx];
			break;
		case G_ItemDef.TYPE.ACC:
			nItem_Idx = nIdx_Acc - 1;
			nItem_Price = G_ItemDef.Instance.nAccPrice[nItem_Idx];
			break;
		}
		if(nItem_Idx == -1)
		{
			return;
		}

		if(G_Signal_Data.Instance.tItem[(int)eType].nCount[nItem_Idx] != 0)
		{
			return;
		}

		// These must be set before the box is activated, because PopupViewBoxCtr reads them in
		// OnEnable.
		goPopupViewBox.GetComponent<PopupViewBoxCtr>().eType = eSel_Item_Type;
		goPopupViewBox.GetComponent<PopupViewBoxCtr>().nIdx = nItem_Idx + 1;

		goPopupViewBox.active = true;
		ActivePopup();
		eBuyStep = BUY_STEP.VIEWBOX;
	}

	// Update is called once per frame
	void Update () 
	{
		// Background music is loaded and started the first time Update finds the source without a
		// clip.
		if(Audio_BGM.clip == null)
		{
			Audio_BGM.clip = Resources.Load ("0_sound/BGM/bgm_cloth") as AudioClip;
			Audio_BGM.loop = true;
			Audio_BGM.Play ();
		}

		switch(eBuyStep)
		{
		case BUY_STEP.NONE:
			{
				bool bPlayHappy = false;
				switch(G_Signal_Cloth.Instance.eUI)
				{
				case G_Signal_Cloth.CLICK_UI.BT_HAT_LEFT:
					DoBTLeft(G_Signal_Data.BABY_AVATAR.HAT, G_ItemDef.TYPE.HAT, G_ItemDef.TYPE_BY_MAX.HAT);
					bPlayHappy = true;
					break;
				case G_Signal_Cloth.CLICK_UI.BT_HAT_RIGHT:
					DoBTRight(G_Signal_Data.BABY_AVATAR.HAT, G_ItemDef.TYPE.HAT, G_ItemDef.TYPE_BY_MAX.HAT);
					bPlayHappy = true;
					break;
				case G_Signal_Cloth.CLICK_UI.BT_ACC_LEFT:
					DoBTLeft(G_Signal_Data.BABY_AVATAR.ACC, G_ItemDef.TYPE.ACC, G_ItemDef.TYPE_BY_MAX.ACC);
					bPlayHappy = true;
					break;
				case G_Signal_Cloth.CLICK_UI.BT_ACC_RIGHT:
					DoBTRight(G_Signal_Data.BABY_AVATAR.ACC, G_ItemDef.TYPE.ACC, G_ItemDef.TYPE_BY_MAX.ACC);
					bPlayHappy = true;
					break;
				case G_Signal_Cloth.CLICK_UI.BT_COIN:
					OpenPopup();
					break;
				case G_Signal_Cloth.CLICK_UI.BT_HAT_VIEW:
					ClickViewBT(G_ItemDef.TYPE.HAT);
					break;
				case G_Signal_Cloth.CLICK_UI.BT_ACC_VIEW:
					ClickViewBT(G_ItemDef.TYPE.ACC);
					break;
				}
				// The click is cleared after handling, so each click acts once, and clicks that
				// mean nothing in this step, such as buy yes/no, are dropped.
				G_Signal_Cloth.Instance.eUI = G_Signal_Cloth.CLICK_UI.BT_NONE;

				// Only arrow presses report DRESS through eBabyStateAdd; coin and view clicks do
				// not.
				if(bPlayHappy)
				{
					G_Signal_Common.Instance.eBabyStateAdd = G_Signal_Data.PLAY_TYPE.DRESS;
					bPlayHappy = false;
				}
			}
			break;
		case BUY_STEP.VIEWBOX:
			switch(G_Signal_Cloth.Instance.eUI)
			{
			case G_Signal_Cloth.CLICK_UI.BT_BUY_YES:
				{
					// With too few coins, nCoinin is set to 1000 and the payment panel replaces
					// the preview box. bReturnViewBox brings the preview back once payment closes.
					if(nItem_Price > G_Signal_Data.Instance.nCoin)
					{
						G_Signal_Lotto.Instance.nCoinin = 1000;
						goPayment.active = true;
						bReturnViewBox = true;
						goPopupViewBox.active = false;
						goBackBT.active = false;
						eBuyStep = BUY_STEP.PAYMENT;
					}
					else
					{
						// At 9999 or more coins, or in infinity mode, the balance is left
						// unchanged. Otherwise 500 coins and a price of 300 leave 200.
						if(G_Signal_Data.Instance.nCoin < 9999 && G_Signal_Data.Instance.bInfinityMode == false)
						{
							G_Signal_Data.Instance.nCoin -= nItem_Price;
						}

						Audio_BuyItem.Play ();

						G_ItemDef.Instance.BuyItem(eSel_Item_Type, nItem_Idx);

						// SetHatView or SetAccView runs after BuyItem so the lock image and "a"
						// sprite clear. The bought item then becomes worn under its 1-based
						// number.
						G_Signal_Data.BABY_AVATAR eAvatar = G_Signal_Data.BABY_AVATAR.MAX;

						switch(eSel_Item_Type)
						{
						case G_ItemDef.TYPE.HAT:
							SetHatView();
							eAvatar = G_Signal_Data.BABY_AVATAR.HAT;
							break;
						case G_ItemDef.TYPE.ACC:
							SetAccView();
							eAvatar = G_Signal_Data.BABY_AVATAR.ACC;
							break;
						}
						G_Signal_Data.Instance.BabyAvatar[(int)eAvatar] = nItem_Idx + 1;
						G_Signal_Common.Instance.bChangeBabyAvatar = true;

						// Items, coins and avatar are all saved after each purchase.
						G_SaveCtr.Instance.Save_ItemData();
						G_SaveCtr.Instance.Save_CoinData();
						G_SaveCtr.Instance.Save_Avatar();

						goPopupViewBox.active = false;
						UnActivePopup();
						eBuyStep = BUY_STEP.NONE;
						break;
					}
				}
				break;
			case G_Signal_Cloth.CLICK_UI.BT_BUY_NO:
				goPopupViewBox.active = false;
				UnActivePopup();
				eBuyStep = BUY_STEP.NONE;
				break;
			}
			// While the preview box is open, any click other than yes or no is discarded.
			G_Signal_Cloth.Instance.eUI = G_Signal_Cloth.CLICK_UI.BT_NONE;
			break;
		case BUY_STEP.COIN_ADD_POPUP:
			{
				// This step waits for the popup to be closed elsewhere, then returns to browsing,
				// or to the preview box when bReturnViewBox is set.
				if(goPopup.active == false)
				{
					if(bReturnViewBox == false)
					{
						UnActivePopup();
						eBuyStep = BUY_STEP.NONE;
					}
					else
					{
						goPopupViewBox.active = true;
						eBuyStep = BUY_STEP.VIEWBOX;
					}
				}

				// A nonzero nCoinin swaps the popup for the payment panel and hides the back
				// button.
				if(G_Signal_Lotto.Instance.nCoinin != 0)
				{
					goPopup.active = false;
					goPayment.active = true;
					goBackBT.active = false;
					eBuyStep = BUY_STEP.PAYMENT;
				}
			}
			break;
		case BUY_STEP.PAYMENT:
			{
				// This step ends when the payment panel is deactivated. bReturnViewBox is cleared
				// only on the path back to the preview box.
				if(goPayment.active == false)
				{
					goBackBT.active = true;
					if(bReturnViewBox == false)
					{
						UnActivePopup();
						eBuyStep = BUY_STEP.NONE;
					}
					else
					{
						goPopupViewBox.active = true;
						eBuyStep = BUY_STEP.VIEWBOX;
						bReturnViewBox = false;
					}
				}
			}
			break;
		}

		// The coin text is refreshed every frame, so balance changes made while a panel is open
		// show at once.
		txCoin.text = G_Signal_Data.Instance.nCoin.ToString();
	}
}
