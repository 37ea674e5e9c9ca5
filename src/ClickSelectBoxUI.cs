/*
 * Scroll button for a selection box: on release it publishes its direction in
 * G_Signal_Common.Instance.eSelectBoxMsg and moves goViewBox one item step with
 * Transform.Translate in the box's local space.
 */
using UnityEngine;

public class ClickSelectBoxUI : MonoBehaviour {
	//-----------------------------------------------------------------
	public G_Signal_Common.SELECT_BOX_UI eUI;
	//-----------------------------------------------------------------
	public float fItemSize;
	//-----------------------------------------------------------------
	public GameObject goViewBox;
	//-----------------------------------------------------------------
	void Start () {
	
	}
	//-----------------------------------------------------------------
	void Update () {
	
	}
	//-----------------------------------------------------------------
	public void OnMouseUp()
	{
		G_Signal_Common.Instance.eSelectBoxMsg = eUI;
		switch( eUI )
		{
		// The box moves against the pressed direction: UP with fItemSize 1.5 shifts it by
		// (0,-1.5,0), DOWN, LEFT and RIGHT mirror this, and other values only send the message.
		case G_Signal_Common.SELECT_BOX_UI.UP		: goViewBox.transform.Translate(new Vector3(0f,-fItemSize,0f)); break;
		case G_Signal_Common.SELECT_BOX_UI.DOWN		: goViewBox.transform.Translate(new Vector3(0f, fItemSize,0f)); break;
		case G_Signal_Common.SELECT_BOX_UI.LEFT		: goViewBox.transform.Translate(new Vector3( fItemSize,0f,0f)); break;
		case G_Signal_Common.SELECT_BOX_UI.RIGHT	: goViewBox.transform.Translate(new Vector3(-fItemSize,0f,0f)); break;
		}
	}
}
