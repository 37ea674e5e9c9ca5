/*
 * Turns presses and drags on a bath item into shared input state. A press records nIndex as the
 * chosen item. Each press, drag and release stores the pointer's world position at depth -8 along
 * with a mouse state of 1, 2 or 3.
 */
using UnityEngine;

// 목욕용품 선택 및 드래그
public class ClickSubItem : MonoBehaviour {

	public int nIndex;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
		
	// 목욕용품 선택
	void OnMouseDown() {
		G_Signal_Bath.Instance.nSubItem = nIndex;

		G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		G_Signal_Common.Instance.vTmPos.z = -8f;

		G_Signal_Common.Instance.nMosueState = 1;
	}

	void OnMouseDrag()
	{
		G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		G_Signal_Common.Instance.vTmPos.z = -8f;

		G_Signal_Common.Instance.nMosueState = 2;
	}

	void OnMouseUp()
	{
		G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		G_Signal_Common.Instance.vTmPos.z = -8f;

		G_Signal_Common.Instance.nMosueState = 3;
	}
}
