/*
 * Runs the put-on-diaper round as an nStep machine in Update. The diaper slides from (260, -200)
 * to (260, -80) over 500 ms. A press then enlarges it to 1.5 times and makes it follow the pointer
 * until it enters the box x -90 to 90, y -90 to -20. That reports DIAPER and plays AniUp for 1 s,
 * then shows the fastened diaper with the side animations for 1 s, and finally hides
 * goGroupPutOnDiaper. Reset runs on Start and on every enable, so the round can replay.
 */
using UnityEngine;
using UnityEngine.UI;
public class CtrPutOnDiaper : MonoBehaviour {

	public GameObject goGroupPutOnDiaper;
	public Image ImgDiaper;
	public Image ImgRealDiaper;
	public Animator AniUp;
	public Animator AniLeft;
	public Animator AniRight;
	protected int nStep;
	protected System.DateTime dtCtrTime;

	// Use this for initialization

	public CtrPutOnDiaper () {
		
	}

	void Start () {
		Reset();
	}

	void OnEnable() {
		Reset();
	}
	
	protected void Reset() {
		nStep = 0;
		dtCtrTime = System.DateTime.Now;
		AniUp.gameObject.active = false;
		AniLeft.gameObject.active = false;
		AniRight.gameObject.active = false;
		// A new round starts with the diaper to carry shown, its scaler back on (which resets the
		// scale), and the fastened diaper hidden.
		ImgDiaper.gameObject.active = true;
		ImgDiaper.GetComponent<ImgScaleConverter>().enabled = true;
		ImgRealDiaper.gameObject.active = false;
	}

	// Update is called once per frame
	void Update () {
		switch( nStep ) {
		case 0:
			Vector3 p0 = new Vector3(260,-200,0);
			Vector3 p1 = new Vector3(260,-80,0);
			Vector3 p = G_Function.Instance.MoveObj( dtCtrTime, p0, p1, 500);
			ImgDiaper.transform.position = p;
			// Exact equality, so step 1 starts only when MoveObj returns p1 itself.
			if( p == p1 ) {
				nStep = 1;
			}
			break;
		case 1:
			if( G_Signal_Common.Instance.nMosueState == 1 ) {
				ImgDiaper.GetComponent<ImgScaleConverter>().enabled = false;
				ImgDiaper.GetComponent<RectTransform>().localScale = new Vector3(1.5f,1.5f);
				nStep = 2;
			}
			break;
		case 2:
			ImgDiaper.transform.position = G_Signal_Common.Instance.vTmPos;

			// The check runs every frame while dragging, so no release is needed. Example: (30,
			// -50) is inside both ranges, while (30, -10) is above the box and the drag goes on.
			if( ImgDiaper.transform.position.x >= -90 && ImgDiaper.transform.position.x <= 90 ) {
				if( ImgDiaper.transform.position.y >= -90 && ImgDiaper.transform.position.y <= -20 ) {
					ImgDiaper.gameObject.active = false;
					AniUp.gameObject.active = true;
					dtCtrTime = System.DateTime.Now;
					G_Signal_Common.Instance.eBabyStateAdd = G_Signal_Data.PLAY_TYPE.DIAPER;
					nStep = 3;
				}
			}
			break;
		case 3:
			if( (System.DateTime.Now - dtCtrTime).TotalMilliseconds >= 1000 ) {
				AniUp.gameObject.active = false;
				ImgRealDiaper.gameObject.active = true;
				AniLeft.gameObject.active = true;
				AniRight.gameObject.active = true;
				dtCtrTime = System.DateTime.Now;
				nStep = 4;
			}
			break;
		case 4:
			if( (System.DateTime.Now - dtCtrTime).TotalMilliseconds >= 1000 ) {
				AniLeft.gameObject.active = false;
				AniRight.gameObject.active = false;
				goGroupPutOnDiaper.active = false;
				dtCtrTime = System.DateTime.Now;
				// Step 5 has no case, so the machine idles after hiding the group.
				nStep = 5;
			}
			break;

		}
	}
}
