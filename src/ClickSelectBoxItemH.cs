/*
 * Drives one selectable item in a list whose selection is checked along the vertical axis. A press
 * inside ActiveRect arms the item, and a release with little vertical movement, or a sideways drag
 * out of it when bDragSelect is set, writes nIndex to G_Signal_Common.Instance.nSelectIndex.
 * Pointer phases are published through nMosueState as 1 on press, 2 on drag and 3 on release, with
 * the release point in vTmPos. When bSomo is set the item also tracks a stored count in
 * G_Signal_Data: it spends one per selection and saves it, and Update swaps the sprite and count
 * text whenever that count changes. A count of zero turns the item off, and pressing it then
 * raises bShopPopup instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickSelectBoxItemH : MonoBehaviour {

	//-----------------------------------------------------------------
	public bool bSomo;
	public bool bDragSelect;
	public int nIndex;
	
	/// <summary>
	/// World-space area the pointer must press inside; its position is treated as the centre of the
	/// area, as OnMouseDown shows.
	/// </summary>
	public RectTransform ActiveRect;

	public G_ItemDef.TYPE eType;
	public int nSubIdx;
	

	protected Text txCount;
	/// <summary>
	/// Count last shown; -1 forces a refresh on the first Update for any non-negative count.
	/// </summary>
	protected int nBeforeCount;

	protected bool bInit;
	//-----------------------------------------------------------------
	protected bool bDown;
	protected Vector2 PosDown;
	
	protected bool bEnable = true;
	//-----------------------------------------------------------------
	void Start () {
		InitSomo();
	}
	void OnEnable () {
		// Makes Update run InitSomo again on each enable, before any count check.
		bInit = false;
	}
	void OnDisable()
	{
		// Clears the popup request raised by pressing this item while it was disabled.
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
			if( GetComponentInChildren <Text> () != null )
			{
				GetComponentInChildren <Text> ().text = string.Empty;
			}
		}
	}
	//-----------------------------------------------------------------
	protected void DisableObject()
	{
		string strSpriteName;
		// The last character of the sprite name is swapped to pick the disabled art, and the
		// result is loaded from Resources under a folder per type, so a FOOD sprite named item1
		// becomes 1_food/item0. Types not listed reload by the bare name.
		strSpriteName = GetComponent<Image>().sprite.name;
		switch	(	eType	)
		{
		case	G_ItemDef.TYPE.FOOD		:
			int nSLen;
			nSLen			= strSpriteName.Length;
			strSpriteName	= "1_food/" + strSpriteName.Remove( nSLen-1 );
			strSpriteName	= strSpriteName + "0";
			break;
		case	G_ItemDef.TYPE.CEREAL	:
			int nSLen2;
			nSLen2			= strSpriteName.Length;
			strSpriteName	= "1_food/" + strSpriteName.Remove( nSLen2-1 );
			strSpriteName	= strSpriteName + "b";
			break;
		case	G_ItemDef.TYPE.BLANKET	:
			int nSLen3;
			nSLen3			= strSpriteName.Length;
			strSpriteName	= "4_bed/" + strSpriteName.Remove( nSLen3-1 );
			strSpriteName	= strSpriteName + "b";
			break;
		}
		GetComponent<Image>().sprite = Resources.Load <Sprite> ( strSpriteName );

		bEnable			= false;
		txCount.text	= "0";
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
		case	G_ItemDef.TYPE.CEREAL	:
			int nSLen2;
			nSLen2			= strSpriteName.Length;
			strSpriteName	= "1_food/" + strSpriteName.Remove( nSLen2-1 );
			strSpriteName	= strSpriteName + "a";
			break;
		case	G_ItemDef.TYPE.BLANKET	:
			int nSLen3;
			nSLen3			= strSpriteName.Length;
			strSpriteName	= "4_bed/" + strSpriteName.Remove( nSLen3-1 );
			strSpriteName	= strSpriteName + "a";
			break;
		}
		GetComponent<Image>().sprite = Resources.Load <Sprite> ( strSpriteName );

		bEnable = true;
		// Shows the live stored count, which Update has just found to be non-zero.
		txCount.text	= G_Signal_Data.Instance.tItem[(int)eType].nCount[nSubIdx].ToString();
	}
	//-----------------------------------------------------------------
	public void OnMouseDown()
	{
		// A disabled item only asks for the shop popup and never arms a press.
		if( bEnable == false )
		{
			G_Signal_Common.Instance.bShopPopup = true;
			return;
		}

		Vector2 vPickMousePos;
		vPickMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Rect		srcRt;
		// Shifts from the centre to the top-left corner so the checks below run in world units
		// with y growing upward; centre (0,0) and size (2,4) accept x from -1 to 1 and y from 2
		// down to -2.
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
		G_Signal_Common.Instance.nMosueState = 2;
	}
	//-----------------------------------------------------------------
	public void OnMouseUp()
	{
		if( bEnable == false )
		{
			return;
		}
		if( bDown == true )
		{
			// Counts as a tap only if the pointer moved less than 3 screen pixels vertically, so
			// vertical drags over the list do not select.
			if( Mathf.Abs ( PosDown.y - Input.mousePosition.y ) < 3f )
			{
				G_Signal_Common.Instance.nSelectIndex = nIndex;
				if( bSomo == true )
				{
					// Spends one item, clamped at zero, and saves at once; Update then sees the
					// new count and refreshes the art.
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
		// Sent on every release of an enabled item, whether it was a tap or not.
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

				bool bTop, bBot;
				bTop	= srcRt.y >= vPickMousePos.y ? true : false;
				bBot	= (srcRt.y - srcRt.height)<= vPickMousePos.y ? true : false;

				float	srcLen;
				srcLen	= GetComponent<RectTransform>().rect.height / 2.0f;
				// The pointer's y must still be inside ActiveRect and inside this item's own
				// height, so leaving through the left or right edge selects the item while leaving
				// through the top or bottom does not.
				if( bTop && bBot && (GetComponent<RectTransform>().position.y - srcLen) < vPickMousePos.y && (GetComponent<RectTransform>().position.y + srcLen) > vPickMousePos.y )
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
		if( bInit == false )
		{
			InitSomo();
			bInit = true;
		}

		if( bSomo == true )
		{
			// Art and text change only when the stored count differs from the one last shown; zero
			// disables the item, and anything else enables it.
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
