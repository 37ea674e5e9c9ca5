using UnityEngine;

/// <summary>
/// Writes the pointer position and state into G_Signal_Common. State codes: 1 down, 2 drag, 3 up.
/// </summary>
public class ObjectMouse : MonoBehaviour {

	// 초기화
	void Start () {
		
	}
	
	// 프레임 때마다
	void Update () {
		// 마우스 좌표 저장
		G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
		// Update runs every frame and resets z to 0, overwriting the z of 10 set by the mouse
		// handlers.
		G_Signal_Common.Instance.vTmPos.z = 0.0f;
	}
	
	// 마우스 왼쪽클릭 시 한번 불림.
	public void OnMouseDown()
	{
		// Down 시 좌표 입력
		G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
		// z of 10 while pressed, 0 after release, in this script.
		G_Signal_Common.Instance.vTmPos.z = 10.0f;
		
		G_Signal_Common.Instance.nMosueState = 1; // Down		
	}
	
	// 마우스 왼쪽클릭 중에만 불림.
	public void OnMouseDrag()
	{
		// Drag 시 좌표 입력
		G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
		G_Signal_Common.Instance.vTmPos.z = 10.0f;
		
		G_Signal_Common.Instance.nMosueState = 2; // Drag
	}
	
	// 마우스 왼쪽클릭 업 시 한번 불림.
	public void OnMouseUp()
	{
		// Up 시 좌표 입력
		G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
		G_Signal_Common.Instance.vTmPos.z = 0.0f;
		
		G_Signal_Common.Instance.nMosueState = 3; // Up
	}
}
