/*
 * Rebuilds a row of up to seven item images whenever G_Signal_Bath.eSelectBoxMode differs from the
 * mode last applied. SOAP and TOOTH show six items and TPASTE shows all seven, each mode with its
 * own sprites loaded from Resources and its own sizes. Every mode sets the items'
 * ClickSelectBoxItemW flags again. After any change, both buttons' fItemSize is set from item 0's
 * sprite, and eBeforeMode records the mode, so a rebuild happens once per change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectBoxCtr : MonoBehaviour {

	public Button BT_Left;
	public Button BT_Right;
	/// <summary>
	/// Assigned in the inspector; the loops index 0 to 6, so it needs at least seven entries or
	/// they throw.
	/// </summary>
	public Image[] Item = new Image[MAX_ITEM];
	/// <summary>
	/// The last mode applied; it starts at NONE, so the first non-NONE mode triggers a rebuild.
	/// </summary>
	protected G_Signal_Bath.SELECTBOX_MODE eBeforeMode;
	protected const int MAX_ITEM = 7;

	// Use this for initialization
	void Start () {
		eBeforeMode = G_Signal_Bath.SELECTBOX_MODE.NONE;
	}
	
	// Update is called once per frame
	void Update () {
	
		// A mode with no case below still updates fItemSize and eBeforeMode while leaving the
		// items as they were.
		if( eBeforeMode != G_Signal_Bath.Instance.eSelectBoxMode){

			switch( G_Signal_Bath.Instance.eSelectBoxMode ) {
			case G_Signal_Bath.SELECTBOX_MODE.SOAP:
				// Only SOAP sets spacing, so the later modes keep spacing 0 once SOAP has run.
				GetComponent<HorizontalLayoutGroup>().spacing = 0;
				transform.localPosition = new Vector3(121,0,0);
				for( int i=0; i<MAX_ITEM; i++ ) {
					if( i < 6 ) {
						Item[i].gameObject.active = true;
						Item[i].GetComponent<ClickSelectBoxItemW>().bDragSelect = true;
						Item[i].GetComponent<ClickSelectBoxItemW>().bSomo = false;
						Item[i].GetComponent<ClickSelectBoxItemW>().bReset = true;
					} else {
						Item[i].gameObject.active = false;
					}
				}
				Item[0].sprite = Resources.Load<Sprite>("2_bath/" + "soap_normal");
				Item[1].sprite = Resources.Load<Sprite>("2_bath/" + "soap_blue");
				Item[2].sprite = Resources.Load<Sprite>("2_bath/" + "soap_pink");
				Item[3].sprite = Resources.Load<Sprite>("2_bath/" + "soap_purple");
				Item[4].sprite = Resources.Load<Sprite>("2_bath/" + "soap_red");
				Item[5].sprite = Resources.Load<Sprite>("2_bath/" + "soap_green");
				for( int i=0; i<6; i++) {
					Item[i].GetComponent<RectTransform>().sizeDelta = new Vector2(121, 70);
					Item[i].GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
					// Only SOAP resets rotation; the other modes keep each item's current
					// rotation.
					Item[i].transform.rotation = Quaternion.Euler( new Vector3(0,0,0) );
				}
				break;
			case G_Signal_Bath.SELECTBOX_MODE.TOOTH:
				transform.localPosition = new Vector3(121,0,0);
				for( int i=0; i<MAX_ITEM; i++ ) {
					if( i < 6 ) {
						Item[i].gameObject.active = true;
						Item[i].GetComponent<ClickSelectBoxItemW>().bDragSelect = true;
						Item[i].GetComponent<ClickSelectBoxItemW>().bSomo = false;
						Item[i].GetComponent<ClickSelectBoxItemW>().bReset = true;
					} else {
						Item[i].gameObject.active = false;
					}
				}
				Item[0].sprite = Resources.Load<Sprite>("2_bath/" + "tbrush_blue");
				Item[1].sprite = Resources.Load<Sprite>("2_bath/" + "tbrush_yellow");
				Item[2].sprite = Resources.Load<Sprite>("2_bath/" + "tbrush_red");
				Item[3].sprite = Resources.Load<Sprite>("2_bath/" + "tbrush_green");
				Item[4].sprite = Resources.Load<Sprite>("2_bath/" + "tbrush_pink");
				Item[5].sprite = Resources.Load<Sprite>("2_bath/" + "tbrush_purple");
				
				for( int i=0; i<6; i++) {
					Item[i].GetComponent<RectTransform>().sizeDelta = new Vector2(121, 80);
					Item[i].GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
				}
				break;
			case G_Signal_Bath.SELECTBOX_MODE.TPASTE:
				transform.localPosition = new Vector3(121,0,0);
				for( int i=0; i<MAX_ITEM; i++ ) {
					// i < 7 holds for every index here, so all seven items are shown.
					if( i < 7 ) {
						Item[i].gameObject.active = true;
						Item[i].GetComponent<ClickSelectBoxItemW>().bDragSelect = true;
						// Item 0 keeps whatever bSomo and eType it had. Items 1 to 6 get TPASTE
						// with nSubIdx 0 to 5; for example, Item[3] (tpaste_green_d) gets nSubIdx
						// 2.
						if( i >= 1 ) {
							Item[i].GetComponent<ClickSelectBoxItemW>().bSomo = true;
							Item[i].GetComponent<ClickSelectBoxItemW>().eType = G_ItemDef.TYPE.TPASTE;
							Item[i].GetComponent<ClickSelectBoxItemW>().nSubIdx = i-1;
						}
						Item[i].GetComponent<ClickSelectBoxItemW>().bReset = true;
					} else {
						Item[i].gameObject.active = false;
					}
				}
				Item[0].sprite = Resources.Load<Sprite>("2_bath/" + "tpaste_blue_d");
				Item[1].sprite = Resources.Load<Sprite>("2_bath/" + "tpaste_yellow_d");
				Item[2].sprite = Resources.Load<Sprite>("2_bath/" + "tpaste_red_d");
				Item[3].sprite = Resources.Load<Sprite>("2_bath/" + "tpaste_green_d");
				Item[4].sprite = Resources.Load<Sprite>("2_bath/" + "tpaste_pink_d");
				Item[5].sprite = Resources.Load<Sprite>("2_bath/" + "tpaste_purple_d");
				Item[6].sprite = Resources.Load<Sprite>("2_bath/" + "tpaste_rainbow_d");
				
				for( int i=0; i<7; i++) {
					Item[i].GetComponent<RectTransform>().sizeDelta = new Vector2(121, 80);
					Item[i].GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
				}
				break;
			}
			// Both buttons take the width, in texture pixels, of whichever sprite the chosen mode
			// loaded into item 0.
			BT_Left.GetComponent<ClickSelectBoxUI>().fItemSize = Item[0].sprite.rect.width;
			BT_Right.GetComponent<ClickSelectBoxUI>().fItemSize = Item[0].sprite.rect.width;
			eBeforeMode = G_Signal_Bath.Instance.eSelectBoxMode;
		}
	}
}
