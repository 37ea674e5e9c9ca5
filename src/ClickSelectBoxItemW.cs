/*
 * Horizontal counterpart of the item selector. A press inside ActiveRect arms the item, and a
 * release with under 3 pixels of horizontal movement, or a drag out through the top or bottom edge
 * when bDragSelect is set, writes nIndex to G_Signal_Common.Instance.nSelectIndex. Pointer phases
 * go to nMosueState as 1, 2 and 3 for press, drag and release, while an item with no stock reports
 * the same phases through nMosueState_Disable and raises bShopPopup. When bSomo is set, each
 * selection spends one of the stored count in G_Signal_Data and saves it, and Update swaps the
 * sprite and text whenever the count changes. Setting bReset makes the next Update rerun
 * initialisation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickSelectBoxItemW : MonoBehaviour {

	//-----------------------------------------------------------------
	public bool bSomo;
	public bool bDragSelect;
	public int nIndex;

	public RectTransform ActiveRect;

	public G_ItemDef.TYPE eType;
	public int nSubIdx;


	protected Text txCount;
	protected int nBeforeCount;

	/// <summary>
	/// Public request flag: Update runs InitSomo once and then clears it.
	/// </summary>
	public bool bReset;
	//-----------------------------------------------------------------
	protected bool bDown;
	protected Vector2 PosDown;
	
	/// <summary>
	/// Starts false, so a bSomo item stays off until Update sees a non-zero count; non-bSomo items
	/// are turned on by InitSomo.
	/// </summary>
	protected bool bEnable;
	//-----------------------------------------------------------------
	void Start () {
		InitSomo();
	}
	void OnDisable()
	{
		G_Signal_Common.Instance.bShopPopup = false;
	}
	
	protected void InitSomo () {
		if( bSomo )
		{
			nBeforeCount	= -1;
			txCount			= GetComponentInChildren <Text> ();
		}
		else
		{
			// Items that track no count are made usable here, with the collider on and bEnable
			// set; their text is blanked and kept in txCount.
			GetComponent<BoxCollider2D>().enabled = true;
			bEnable = true;
			if( GetComponentInChildren <Text> () != null )
			{
				GetComponentInChildren <Text> ().text = string.Empty;
				txCount = GetComponentInChildren <Text> ();
			}
		}
	}
	//-----------------------------------------------------------------
	protected void DisableObject()
	{
		string strSpriteName;
		// Swaps the sprite name's last character for the empty art; a TPASTE sprite named tubed
		// becomes 2_bath/tubee, and types not listed reload by the bare name.
		strSpriteName = GetComponent<Image>().sprite.name;
		switch	(	eType	)
		{
		case	G_ItemDef.TYPE.FOOD		:
			int nSLen;
			nSLen			= strSpriteName.Length;
			strSpriteName	= "1_food/" + strSpriteName.Remove( nSLen-1 );
			strSpriteName	= strSpriteName + "0";
			break;
		case	G_ItemDef.TYPE.TPASTE	:
			int nSLen3;
			nSLen3			= strSpriteName.Length;
			strSpriteName	= "2_bath/" + strSpriteName.Remove( nSLen3-1 );
			strSpriteName	= strSpriteName + "e";
			break;
		}
		GetComponent<Image>().sprite = Resources.Load <Sprite> ( strSpriteName );
		
		bEnable	= false;
		// txCount stays null when no child Text exists, so the text update is guarded.
		if( txCount != null )
		{
			txCount.text	= "0";
		}
	}
	//-----------------------------------------------------------------
	protected void EnableObject()
	{
		string strSpriteName;
		strSpriteName = GetComponent<Image>().sprite.name;
		switch	(	eType	)
		{
		case	G_ItemDef.TYPE.FOOD		:
			int nSLen;
			nSLen			= strSpriteName.Length;
			strSpriteName	= "1_food/" + strSpriteName.Remove( nSLen-1 );
			strSpriteName	= strSpriteName + "1";
			break;
		case	G_ItemDef.TYPE.TPASTE	:
			int nSLen3;
			nSLen3			= strSpriteName.Length;
			strSpriteName	= "2_bath/" + strSpriteName.Remove( nSLen3-1 );
			strSpriteName	= strSpriteName + "d";
			break;
		}
		GetComponent<Image>().sprite = Resources.Load <Sprite> ( strSpriteName );
		
		bEnable = true;
		if( txCount != null )
		{
			txCount.text	= G_Signal_Data.Instance.tItem[(int)eType].nCount[nSubIdx].ToString();
		}
	}
	//-----------------------------------------------------------------
	public void OnMouseDown()
	{
		// A press on an empty item is reported through nMosueState_Disable together with the popup
		// request, leaving nMosueState untouched.
		if( bEnable == false )
		{
			G_Signal_Common.Instance.nMosueState_Disable = 1;
			G_Signal_Common.Instance.bShopPopup = true;
			return;
		}
		
		Vector2 vPickMousePos;
		vPickMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Rect		srcRt;
		// Centre-to-top-left shift as in the vertical item; centre (0,0) and size (2,4) accept x
		// in -1..1 and y in -2..2.
		srcRt = new Rect(ActiveRect.position, ActiveRect.rect.size);
		srcRt.x -= (srcRt.width /2.0f);
		srcRt.y += (srcRt.height /2.0f);
		
		bool bLeft, bRight, bTop, bBot;
		bLeft	=	srcRt.x <= vPickMousePos.x ? true : false;
		bRight	=	(srcRt.x + srcRt.width)	>= vPickMousePos.x ? true : false;
		bTop	=	srcRt.y >= vPickMousePos.y ? true : false;
		bBot	=	(srcRt.y - srcRt.height)<= vPickMousePos.y ? true : false;
		
		if( bLeft && bRight && bTop && bBot )
		{
			bDown		= true;
			PosDown		= Input.mousePosition;
			G_Signal_Common.Instance.nMosueState = 1;
		}
	}
	//-----------------------------------------------------------------
	public void OnMouseDrag()
	{
		if( bEnable == false )
		{
			G_Signal_Common.Instance.nMosueState_Disable = 2;
			return;
		}
				
		G_Signal_Common.Instance.nMosueState = 2;
	}
	//-----------------------------------------------------------------
	public void OnMouseUp()
	{
		if( bEnable == false )
		{
			// An empty item still reports where it was released.
			G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			G_Signal_Common.Instance.vTmPos.z = 0.0f;
			G_Signal_Common.Instance.nMosueState_Disable = 3;
			return;
		}
		if( bDown == true )
		{
			// Counts as a tap only when horizontal movement is under 3 screen pixels, so swipes
			// along the row do not select.
			if( Mathf.Abs ( PosDown.x - Input.mousePosition.x ) < 3f )
			{
				G_Signal_Common.Instance.nSelectIndex = nIndex;
				if( bSomo == true )
				{
					// Spends one item, clamped at zero, and saves it; Update reacts to the new
					// count.
					G_Signal_Data.Instance.tItem[(int)eType].nCount[nSubIdx] --;
					if( G_Signal_Data.Instance.tItem[(int)eType].nCount[nSubIdx] < 0 )
					{
						G_Signal_Data.Instance.tItem[(int)eType].nCount[nSubIdx] = 0;
					}
					G_SaveCtr.Instance.Save_ItemData();
				}
			}
			bDown = false;
		}
		G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		G_Signal_Common.Instance.vTmPos.z = 0.0f;
		G_Signal_Common.Instance.nMosueState = 3;
	}
	//-----------------------------------------------------------------
	public void OnMouseExit()
	{
		if( bEnable == false ) { return; }

		if( bDown == true )
		{
			if( bDragSelect == true )
			{
				Vector3 vPickMousePos;
				vPickMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Rect		srcRt;
				srcRt = new Rect(ActiveRect.position, ActiveRect.rect.size);
				srcRt.x -= (srcRt.width /2.0f);
				srcRt.y += (srcRt.height /2.0f);

				bool bLeft, bRight;
				bLeft	= srcRt.x <= vPickMousePos.x ? true : false;
				bRight	= (srcRt.x + srcRt.width)	>= vPickMousePos.x ? true : false;

				float	srcLen;
				srcLen	= GetComponent<RectTransform>().rect.width / 2.0f;
				// The pointer's x must still lie within ActiveRect and within this item's own
				// width, so only exits through the top or bottom edge select.
				if( bLeft && bRight && (GetComponent<RectTransform>().position.x - srcLen) < vPickMousePos.x && (GetComponent<RectTransform>().position.x + srcLen) > vPickMousePos.x )
				{
					G_Signal_Common.Instance.vTmPos			= vPickMousePos;
					G_Signal_Common.Instance.vTmPos.z		= 0.0f;
					G_Signal_Common.Instance.nSelectIndex	= nIndex;
					if( bSomo == true )
					{
						G_Signal_Data.Instance.tItem[(int)eType].nCount[nSubIdx] --;
						if( G_Signal_Data.Instance.tItem[(int)eType].nCount[nSubIdx] < 0 )
						{
							G_Signal_Data.Instance.tItem[(int)eType].nCount[nSubIdx] = 0;
						}
						G_SaveCtr.Instance.Save_ItemData();
					}
				}
			}
			bDown = false;
		}
	}
	//-----------------------------------------------------------------
	void Update () {
		if( bReset == true )
		{
			InitSomo();
			bReset = false;
		}

		if( bSomo == true )
		{
			// Refreshes only on a change against the last shown count, which InitSomo sets to -1
			// to force the first refresh.
			if( G_Signal_Data.Instance.tItem[(int)eType].nCount[nSubIdx] != nBeforeCount )
			{
				if( G_Signal_Data.Instance.tItem[(int)eType].nCount[nSubIdx] == 0 )
				{
					DisableObject();
				}
				else
				{
					EnableObject();
				}
				nBeforeCount = G_Signal_Data.Instance.tItem[(int)eType].nCount[nSubIdx];
			}
		}
	}
}
