using UnityEngine;

public class CtrPill_Mouse : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

	#region 트리거 이벤트 처리

	void OnTriggerEnter2D(Collider2D other) {
		// Only objects tagged "Pill" count; the baby shows the eating state and the pill is
		// removed so it cannot trigger again.
		if (other.tag == "Pill") {
			G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.EAT_FOOD3;
			DestroyObject(other.gameObject);
		}
	}

	#endregion 트리거 이벤트 처리





	//------------------------------------------------
	// 실행
	//------------------------------------------------
	// Update is called once per frame
	void Update () {
	
	}
}
