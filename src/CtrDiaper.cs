/*
 * Drives the diaper-removal round as a step machine run from Update. Step 0 shows the two side
 * tabs, step 1 waits for both tabs to be swiped open, step 2 plays the fold-down and waits for a
 * downward drag, and step 3 lets the player drag the diaper off and onto the bin. Each step reads
 * the shared pointer state and position from G_Signal_Common and writes its guide step there. The
 * final drop depends on CtrBin having set bOnBin. Reset runs on Start and on every enable, so
 * reactivating the object replays the round from step 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrDiaper : MonoBehaviour {

	public GameObject goGroupDiaper;
	public Animator AniDown;
	public Animator AniLeft;
	public Animator AniRight;
	public Image PointDown;
	public Image PointUp;
	public Image PointLeft;
	public Image PointRight;
	public Image ImgBack;
	public Image ImgBabyDiaper;
	public Image ImgDiaperDump;
	public Image ImgDiaperDump_Sub;

	/// <summary>
	/// Outer step 0 to 3, dispatched by Update; any other value does nothing.
	/// </summary>
	protected int nStep;
	/// <summary>
	/// Phase inside steps 2 and 3; it is set back to 0 whenever the outer step changes.
	/// </summary>
	protected int nSubStep;
	/// <summary>
	/// Pointer position taken while the pointer state is 1; the swipe thresholds are measured from
	/// it.
	/// </summary>
	protected Vector3 vecClickPos;
	protected bool bLeft;
	/// <summary>
	/// Start of the current timed wait, read with DateTime.Now, so waits run on wall-clock time and
	/// ignore Time.timeScale.
	/// </summary>
	protected System.DateTime dtCtrTime;
	// Use this for initialization

	public CtrDiaper () {
		
	}

	void Start () {
		Reset();
	}

	void OnEnable() {
		Reset();
	}

	protected void Reset() {
		nStep = 0;
		nSubStep = 0;
		bLeft = false;
		AniDown.gameObject.active = false;
		AniLeft.gameObject.active = false;
		AniRight.gameObject.active = false;
		PointDown.gameObject.active = false;
		PointUp.gameObject.active = false;
		PointLeft.gameObject.active = false;
		PointRight.gameObject.active = false;
		ImgBack.gameObject.active = false;
		ImgDiaperDump.gameObject.active = false;
		// The diaper point goes back under ImgBack's (0, 30) from wherever the last round dragged it.
		PointDown.transform.position = new Vector3(0, 0);

		// Clears any press or pick left from the previous scene so it is not read as a fresh click.
		G_Signal_Common.Instance.nMosueState = 0;
		G_Signal_Common.Instance.nSelectIndex = -1;
		G_Signal_Common.Instance.nGuideStep = 0;
	}

	/// <summary>
	/// A state-1 reading stores the press and picks a side by its x, with x = 0 counting as left.
	/// In state 2, a move more than 5 units outward from the press on that side opens that tab. For
	/// example, a press at x = 40 picks the right tab, which opens once the pointer passes x = 45.
	/// </summary>
	protected void ActionDiaperLeftRight() {
		if( G_Signal_Common.Instance.nMosueState == 1 ) {
			vecClickPos = G_Signal_Common.Instance.vTmPos;
			if( vecClickPos.x > 0 ) {
				bLeft = false;
			} else {
				bLeft = true;
			}
		}
		if( G_Signal_Common.Instance.nMosueState == 2 ) {
			if( bLeft ) {
				if( PointLeft.gameObject.active && G_Signal_Common.Instance.vTmPos.x < vecClickPos.x - 5 ) {
					AniLeft.gameObject.active = true;
					PointLeft.gameObject.active = false;
				}
			} else {
				if( PointRight.gameObject.active && G_Signal_Common.Instance.vTmPos.x > vecClickPos.x + 5 ) {
					AniRight.gameObject.active = true;
					PointRight.gameObject.active = false;
				}
			}
			G_Signal_Common.Instance.nGuideStep = 2;
		}
		
		// This is checked every frame, not only after a drag, so step 2 and its 300 ms timer start
		// on the same frame the second tab opens.
		if( PointLeft.gameObject.active == false && PointRight.gameObject.active == false ) {
			G_Signal_Common.Instance.nMosueState = 0;
			dtCtrTime = System.DateTime.Now;
			nSubStep = 0;
			nStep = 2;
		}
	}

	/// <summary>
	/// Phase 0 waits 300 ms, then swaps the side animations for the fold-down point. Phase 1 waits
	/// for a drag more than 5 units below the press, then plays AniDown. Phase 2 waits another 300
	/// ms, shows the folded diaper with ImgBack, reports DIAPER and moves on to step 3.
	/// </summary>
	protected void ActionDiaperDown() {
		switch( nSubStep ) {
		case 0:
			if( (System.DateTime.Now - dtCtrTime).TotalMilliseconds >= 300 ) {
				AniLeft.gameObject.active = false;
				AniRight.gameObject.active = false;
				ImgBabyDiaper.gameObject.active = false;
				G_Signal_Common.Instance.nMosueState = 0;
				PointDown.gameObject.active = true;
				PointDown.sprite = Resources.Load<Sprite>("3_diaper/" + "diaperD_0001");
				nSubStep = 1;
			}
			break;
		case 1:
			if( G_Signal_Common.Instance.nMosueState == 1 ) {
				vecClickPos = G_Signal_Common.Instance.vTmPos;
			}
			if( G_Signal_Common.Instance.nMosueState == 2 ) {
				if( G_Signal_Common.Instance.vTmPos.y < vecClickPos.y - 5) {
					AniDown.gameObject.active = true;
					PointDown.gameObject.active = false;
					dtCtrTime = System.DateTime.Now;
					nSubStep = 2;
				}
			}
			break;
		case 2:					//播动画
			if( (System.DateTime.Now - dtCtrTime).TotalMilliseconds >= 300 ) {
				G_Signal_Common.Instance.nMosueState = 0;
				AniDown.gameObject.active = false;
				PointDown.gameObject.active = true;
				PointDown.sprite = Resources.Load<Sprite>("3_diaper/" + "diaperD_0006");
				ImgBack.gameObject.active = true;
				ImgBack.transform.position = new Vector3(0, 30);
				nSubStep = 0;
				G_Signal_Common.Instance.eBabyStateAdd = G_Signal_Data.PLAY_TYPE.DIAPER;
				G_Signal_Common.Instance.nGuideStep = 3;
				nStep = 3;
			}
			break;
		}
	}

	/// <summary>
	/// Phase 0 moves PointDown only vertically, keeps it from rising above the press, and keeps
	/// ImgBack 30 units above it. Phase 1 lets ImgDiaperDump follow the pointer until a state-3
	/// reading arrives while bOnBin is set. Phase 2 slides the inner image into the bin.
	/// </summary>
	protected void ActionDiaperDump() {
		switch( nSubStep ) {
		case 0:
			if( G_Signal_Common.Instance.nMosueState == 1 ) {
				vecClickPos = G_Signal_Common.Instance.vTmPos;
				G_Signal_Common.Instance.nGuideStep = 4;
			}
			if( G_Signal_Common.Instance.nMosueState == 2 ) {
				Vector3 P = G_Signal_Common.Instance.vTmPos;
				// Example: a press at (80, 10) and a drag to (120, -45) give P = (0, -45).
				// PointDown moves there and ImgBack moves to (0, -15). Since -45 is at or below 10
				// - 50 = -40, the diaper swaps to ImgDiaperDump on this frame.
				P.x = 0;
				if( P.y > vecClickPos.y ){
					P.y = vecClickPos.y;
				}
				PointDown.transform.position = P;
				if( P.y <= vecClickPos.y - 50 ){
					ImgBack.gameObject.active = false;
					PointDown.gameObject.active = false;
					ImgDiaperDump.gameObject.active = true;
					ImgDiaperDump.transform.position = P;
					ImgDiaperDump_Sub.transform.localPosition = new Vector3(0, 0, 0);
					// Phase 1 places ImgDiaperDump at vTmPos, so storing the clamped P here keeps
					// both at the same point on the swap frame.
					G_Signal_Common.Instance.vTmPos = P;
					G_Signal_Common.Instance.nGuideStep = 5;
					nSubStep = 1;
				}
				P.y += 30;
				ImgBack.transform.position = P;
			}
			break;
		case 1:
			ImgDiaperDump.transform.position = G_Signal_Common.Instance.vTmPos;
			// A state-3 reading away from the bin leaves nSubStep at 1, so the diaper keeps
			// following the pointer until it is dropped on the bin.
			if( G_Signal_Common.Instance.nMosueState == 3 ) {
				if( G_Signal_Diaper.Instance.bOnBin ) {
					G_Signal_Common.Instance.nGuideStep = 6;
					ImgDiaperDump.transform.position = new Vector3(315,190);
					nSubStep = 2;
				}
			}
			break;
		case 2:						//进垃圾桶动画
			// The slide is paced by frames, not time, so it takes about 25 frames at 2 units each
			// when local and world units match.
			ImgDiaperDump_Sub.transform.Translate( new Vector3(0, -2, 0) );
			if( ImgDiaperDump_Sub.transform.localPosition.y <= -50 ) {
				ImgDiaperDump.gameObject.active = false;
				ImgDiaperDump_Sub.transform.localPosition = new Vector3 (0, 0, 0);
				// bDropGarbage makes CtrBin restore bin_a and clear bOnBin on its next Update.
				G_Signal_Diaper.Instance.bDropGarbage = true;
				goGroupDiaper.active = false;
			}
			break;
		}
	}

	// Update is called once per frame
	void Update () {
		// Step 0 lasts one frame: it shows both tabs, sets guide step 1 and hands over to the
		// swipe handler.
		switch( nStep ) {
		case 0:
			PointLeft.gameObject.active = true;
			PointRight.gameObject.active = true;
			
			
			G_Signal_Common.Instance.nGuideStep = 1;
			nStep = 1;
			break;
		case 1:
			ActionDiaperLeftRight();
			break;
		case 2:
			ActionDiaperDown();
			break;
		case 3:
			ActionDiaperDump();
			break;
		default:
			break;
		}
	}
}
