using UnityEngine;

// 각종 화면 버튼 클릭
public class ClickBathPlay : MonoBehaviour {

	public G_Signal_Bath.BATH_PLAY eClick;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	// 클릭 시 화면 메시지 설정
	void OnMouseDown() {
		// Only the shared message is set here; whatever reads ePlayMsg decides what happens next.
		G_Signal_Bath.Instance.ePlayMsg = eClick;
	}
}
