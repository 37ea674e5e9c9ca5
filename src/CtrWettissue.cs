/*
 * Runs the wiping round. The tissue box slides up, and each time the shared selection index
 * becomes 1, a wet tissue appears and follows the pointer. If bOnBin is raised first, the tissue
 * drops into the bin at (315, 190) and the round goes back to waiting for another pick. Once
 * ImgPee's alpha reaches 0, the tissue turns into garbage that must be dragged to the bin. After
 * that drop, the box slides back down and goGroupWettissue is hidden. Reset runs on Start and on
 * each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrWettissue : MonoBehaviour {
	public Image ImgBox;
	public Image ImgWettissue;
	public Image ImgGarbage;
	public Image ImgGarbage_Sub;
	public Image ImgPee;
	public GameObject goGroupWettissue;
	protected int nStep;
	protected System.DateTime dtCtrTime;
	/// <summary>
	/// Set once the pee is wiped away; it tells step 4 whether to finish at step 5 or go back to
	/// step 1 for another tissue.
	/// </summary>
	protected bool bEnd;
	// Use this for initialization

	public CtrWettissue () {
		
	}

	void Start () {
		Reset();
	}

	void OnEnable() {
		Reset();
	}
	
	protected void Reset() {
		ImgBox.transform.position = new Vector3(260, -320, 0);
		// A finished run hid the box, so it is shown again.
		ImgBox.gameObject.active = true;
		ImgWettissue.gameObject.active = false;
		ImgGarbage.gameObject.active = false;
		dtCtrTime = System.DateTime.Now;
		bEnd = false;
		nStep= 0;
	}

	// Update is called once per frame
	void Update () {
		switch(nStep) {
		case 0:
			Vector3 p0 = new Vector3(260, -320, 0);
			Vector3 p1 = new Vector3(260, -120, 0);
			ImgBox.transform.position = G_Function.Instance.MoveObj( dtCtrTime, p0, p1, 500);
			if( ImgBox.transform.position == p1 ) {
				nStep= 1;
			}
			break;
		case 1:
			if( G_Signal_Common.Instance.nSelectIndex == 1 ) {
				ImgWettissue.gameObject.active = true;
				ImgWettissue.transform.position = G_Signal_Common.Instance.vTmPos;
				// Setting the selection back to -1 consumes it, so each pick spawns one tissue.
				G_Signal_Common.Instance.nSelectIndex = -1;
				nStep = 2;
			}
			break;
		case 2:
			ImgWettissue.transform.position = G_Signal_Common.Instance.vTmPos;
			if( G_Signal_Diaper.Instance.bOnBin ) {
				ImgGarbage.gameObject.active = true;
				ImgGarbage.transform.position = new Vector3(315,190);
				ImgWettissue.gameObject.active = false;
				nStep = 4;
			}
			// Both checks run on the same frame; if alpha is also 0, this branch runs second and
			// nStep ends at 3, not 4.
			if( ImgPee.color.a == 0 ) {
				ImgGarbage.gameObject.active = true;
				ImgGarbage.transform.position = ImgWettissue.transform.position;
				ImgWettissue.gameObject.active = false;
				ImgBox.gameObject.active = false;
				G_Signal_Common.Instance.nGuideStep = 5;
				bEnd = true;
				nStep = 3;
			}
			break;
		case 3:
			ImgGarbage.transform.position = G_Signal_Common.Instance.vTmPos;
			if( G_Signal_Diaper.Instance.bOnBin ) {
				G_Signal_Common.Instance.nGuideStep = 6;
				ImgGarbage.gameObject.active = true;
				ImgGarbage.transform.position = new Vector3(315,190);
				ImgWettissue.gameObject.active = false;
				nStep = 4;
			}
			break;
		case 4:
			ImgGarbage_Sub.transform.Translate( new Vector3(0,-2,0) );
			if( ImgGarbage_Sub.transform.localPosition.y <= -50 ) {
				ImgGarbage.gameObject.active = false;
				ImgGarbage_Sub.transform.localPosition = new Vector3 (0, 0, 0);
				G_Signal_Diaper.Instance.bDropGarbage = true;

				if( bEnd ) {
					nStep = 5;
				} else {
					nStep = 1;
				}
			}
			break;
		case 5:
			Vector3 p2 = new Vector3(260, -120, 0);
			Vector3 p3 = new Vector3(260, -320, 0);
			ImgBox.transform.position = G_Function.Instance.MoveObj( dtCtrTime, p2, p3, 500);
			if( ImgBox.transform.position == p3 ) {
				nStep = 6;
			}
			break;
		case 6:
			// Step 6 ends the round; it stays there until the next enable runs Reset.
			goGroupWettissue.active = false;
			break;
		}
	}
}
