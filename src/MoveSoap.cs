using UnityEngine;

// 목욕용품 드레그 스크립트
public class MoveSoap : MonoBehaviour {
    
    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        // 표시될 포인터
        G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    /// 마우스가 오브젝트 이동 할때 처리
    void OnMouseDrag()
    {
        // 표시될 포인터
        G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
}
