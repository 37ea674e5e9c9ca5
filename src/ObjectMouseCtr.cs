using UnityEngine;

/// <summary>
/// Same pointer recording as ObjectMouse, but without per-frame tracking.
/// </summary>
public class ObjectMouseCtr : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	// 마우스 왼쪽클릭 시 한번 불림.
	public void OnMouseDown()
	{
		// Down 시 좌표 입력
		G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
		G_Signal_Common.Instance.vTmPos.z = 10.0f;
		
		// Down 동작 진행
		G_Signal_Common.Instance.nMosueState = 1; // Down
	}
	
	// 마우스 왼쪽클릭 중에만 불림.
	public void OnMouseDrag()
	{
		// Drag 시 좌표 입력
		G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
		G_Signal_Common.Instance.vTmPos.z = 10.0f;
		
		// Drag 동작 진행
		G_Signal_Common.Instance.nMosueState = 2; // Drag
	}
	
	// 마우스 왼쪽클릭 업
	public void OnMouseUp()
	{
		// Up 시 좌표 입력
		G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
		// Unlike ObjectMouse, release keeps z at 10.
		G_Signal_Common.Instance.vTmPos.z = 10.0f;

		G_Signal_Common.Instance.nMosueState = 3; // Up
	}
}
