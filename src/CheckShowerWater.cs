using UnityEngine;

// 거품에 부딛쳤을 때, 자신을 없에는 스크립트
public class CheckShowerWater : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// 충돌했을 때, 콜리젼이 일어난 객체에 대한 정보가
	/// other 파라메터로 들어옴
	/// other 파라메터 중에는 transform이 있음.  이를 통해 코딩을 수행
	/// </summary>
	/// <param name="other">Other.</param>
	//충돌 했을 떄
	//when hit
	void OnTriggerEnter2D (Collider2D other) {
		// A drop is used up only on visible foam, because only foam that has been shown carries
		// this tag.
		if(other.tag == "SoapFoam") {
			Destroy(gameObject);
		}
	}
}
