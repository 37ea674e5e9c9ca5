using UnityEngine;
using UnityEngine.UI;

// 거품에 대한 체크 스크립트
public class CheckFoam : MonoBehaviour {

	/// <summary>
	/// Counts soap contacts since the last time foam was shown; it resets to zero once foam
	/// appears.
	/// </summary>
	private int nCount;			// 콜라이더 비교 횟수
	private int nDelCount;		// 지우는 비교 횟수

	private int MinViewCount;	// 비교하는 최소 횟스

	// Use this for initialization
	void Start () {
	}

	// 초기화
	void OnEnable() {
		nCount = 0;
		nDelCount = 0;
		// Random.Range with int arguments excludes the upper bound, so between 2 and 9 contacts
		// are needed to show or to wipe foam.
		MinViewCount = UnityEngine.Random.Range(2, 10);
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
		if(other.tag == "Soap") {
			nCount++;

			if(nCount >= MinViewCount) {
				// Alpha is left at the default of 1, which undoes the fully transparent colour set
				// when the foam was wiped.
				GetComponent<Image>().color = new UnityEngine.Color(1, 1, 1);
				// An index outside 0 to 5 keeps the previous sprite, but the foam still becomes
				// visible.
				switch(G_Signal_Common.Instance.nSelectIndex){

				case 0:
					GetComponent<Image>().sprite = Resources.Load<Sprite>("2_bath/foam_normal");
					break;
				case 1:
					GetComponent<Image>().sprite = Resources.Load<Sprite>("2_bath/foam_blue");
					break;
				case 2:
					GetComponent<Image> ().sprite = Resources.Load<Sprite> ("2_bath/foam_pink");
					break;
				case 3:
					GetComponent<Image>().sprite = Resources.Load<Sprite>("2_bath/foam_purple");
					break;
				case 4:
					GetComponent<Image>().sprite = Resources.Load<Sprite>("2_bath/foam_red");
					break;
				case 5:
					GetComponent<Image>().sprite = Resources.Load<Sprite>("2_bath/foam_green");
					break;
				
				}
				float fScale = UnityEngine.Random.Range(0.6f, 1.5f);
				GetComponent<RectTransform>().localScale = new Vector3(fScale, fScale, 1f);
				// The tag change is what lets shower water collide with this foam and what marks
				// it as wipeable.
				tag = "SoapFoam";

				nCount = 0;
			}
		}
		else if(other.tag == "ShowerWater" || other.tag == "Towel") {
			if(other.tag == "Towel") {
				// A towel counts double, so it wipes foam in about half as many contacts as shower
				// water.
				nDelCount += 2;
			}
			else {
				nDelCount++;
			}

			if(nDelCount >= MinViewCount) {
				// Clearing the tag stops shower drops from being destroyed on this foam once it
				// has been wiped.
				tag = "Untagged";
				GetComponent<Image>().color = new UnityEngine.Color(0, 0, 0, 0);
				nCount = 0;
				nDelCount = 0;
				// A new threshold is drawn so the next foam takes a different number of contacts.
				MinViewCount = UnityEngine.Random.Range(2, 10);
			}
		}
	}
}
