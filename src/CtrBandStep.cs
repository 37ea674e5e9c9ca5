/*
 * Runs a band-placing task as a step machine in Update. It sets how many bands are needed, moves
 * the selection box from (550,0) to (280,0) and waits for a choice in
 * G_Signal_Hospital.nSelectBox. It then builds that many draggable bands on a tray and moves the
 * tray in. Drag state comes back through G_Signal_Common (nMosueState, nSelectIndex, vTmPos), and
 * drops come back through G_Signal_Hospital.tpBandTrigger; each of these is cleared here once
 * handled. When enough bands are placed, the baby state becomes VERY_HAPPY and this object
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrBandStep : MonoBehaviour {

	#region public

	/// <summary>
	/// Sets the band count in step 0: 2 gives three bands, while 0, 1 and 3 each give one. Any
	/// other value leaves nMaxBandCount as it was.
	/// </summary>
	public int nRootGameType;
	public GameObject goSelectBox;

	#endregion public

	#region protected

	protected int nStep;

	protected int nBandCount;
	protected int nMaxBandCount;

	/// <summary>
	/// Time stamped when each move starts, then passed to G_Function.MoveObj on every frame of that
	/// move.
	/// </summary>
	protected System.DateTime dtCtrTime;

	protected GameObject goSelBand;

	/// <summary>
	/// Indexed by band slot: goBands holds the draggable tray bands, and goResultBands holds the
	/// hidden copies shown where a band is dropped. Three slots cap nMaxBandCount at 3.
	/// </summary>
	protected GameObject[] goBands = new GameObject[3];
	protected GameObject[] goResultBands = new GameObject[3];
	protected GameObject goTray;

	protected Vector3[] vBandSPos = new Vector3[3];

	protected Vector3 vTmSPos; 
	protected Vector3 vTmEPos; 

	#endregion protected


	// Use this for initialization
	void Start () {
	
	}

	//------------------------------------------------
	// 시작
	//------------------------------------------------
	void OnEnable() {
		nStep = 0;
		nBandCount = 0;

		goTray = new GameObject("Tray");
		goTray.AddComponent<RectTransform>();
		goTray.AddComponent<Image>();
		goTray.GetComponent<RectTransform>().sizeDelta = new Vector2(266,85);
		goTray.GetComponent<Image>().sprite = Resources.Load<Sprite>("8_hospital/pill_tray");
		goTray.transform.position = new Vector3(580,-140);
		goTray.transform.parent = transform;

		vBandSPos[0] = new Vector3(0,0);
		vBandSPos[1] = new Vector3(-60,10);
		vBandSPos[2] = new Vector3(60,5);
	}

	// 밴드 이미지 만들기
	protected void MakeBands(int nSel) {
		string strName = "8_hospital/band";
		// Choice 0 keeps the plain sprite; choice 2, for example, loads "8_hospital/band_0002",
		// the sprite step 1 gave the box image at index 3.
		if (nSel != 0) {
			strName = strName + "_000"+(nSel);
		}

		for (int n=0;n<nMaxBandCount;n++) {
			goResultBands[n] = new GameObject("ResultBand");
			goResultBands[n].AddComponent<RectTransform>();
			goResultBands[n].AddComponent<Image>();
		
			goResultBands[n].GetComponent<Image>().sprite = Resources.Load<Sprite>(strName);
			goResultBands[n].GetComponent<RectTransform>().sizeDelta = new Vector2(129,131);
			goResultBands[n].GetComponent<RectTransform>().localScale = new Vector3(0.4f , 0.4f , 1);
			goResultBands[n].SetActive(false);

			goBands[n] = new GameObject("Band");
			goBands[n].AddComponent<RectTransform>();
			goBands[n].AddComponent<Image>();
			goBands[n].AddComponent<BoxCollider2D>();
			goBands[n].AddComponent<ObjectMouseCtr_Index>();
			goBands[n].AddComponent<Rigidbody2D>();
			
			goBands[n].tag = "Band";
			goBands[n].transform.parent = goTray.transform;
			goBands[n].transform.localPosition = vBandSPos[n];

			// Stores the slot number on the drag component; step 5 reads
			// G_Signal_Common.nSelectIndex to pick the band in the matching slot.
			goBands[n].GetComponent<ObjectMouseCtr_Index>().nIndex = n;
			goBands[n].GetComponent<RectTransform>().sizeDelta = new Vector2(129,131);
			goBands[n].GetComponent<RectTransform>().localScale = new Vector3(0.4f,0.4f,1);
			goBands[n].GetComponent<BoxCollider2D>().isTrigger = true;
			goBands[n].GetComponent<BoxCollider2D>().size = new Vector2(129,131);
			// A kinematic body with a trigger collider lets the band take part in trigger contacts
			// while only code sets its position.
			goBands[n].GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;

			goBands[n].GetComponent<Image>().sprite = Resources.Load<Sprite>(strName);
		}
	}

	//------------------------------------------------
	// 실행
	//------------------------------------------------
	void Update () {

		switch (nStep) {
		case 0:
			nBandCount = 0;
			nStep = 1;
			switch(nRootGameType) {
			case 0:
				nMaxBandCount = 1;
				break;
			case 1:
				nMaxBandCount = 1;
				break;
			case 2:
				nMaxBandCount = 3;
				break;
			case 3:
				nMaxBandCount = 1;
				break;
			}
			break;

		case 1:
			goSelectBox.transform.position = new Vector3(550,0);
			goSelectBox.SetActive(true);

			Image[] imgs = goSelectBox.GetComponentsInChildren<Image>();
			// Starts at 1, so the first Image found (the box's own, when it has one) keeps its
			// sprite; image n shows choice n-1.
			for (int n=1;n<imgs.Length;n++) {
				if (n==1) {
					imgs[n].sprite = Resources.Load<Sprite>("8_hospital/band");		
				}

				else {
					imgs[n].sprite = Resources.Load<Sprite>(
						"8_hospital/band_000"+(n-1));
				}
				imgs[n].gameObject.GetComponent<RectTransform>().sizeDelta = 
					new Vector2(129,131);
			}

			dtCtrTime = System.DateTime.Now;
			nStep = 2;
			break;

		case 2:
			Vector3 vTmPos = new Vector3(280,0); 
			Vector3 vTm1 = G_Function.Instance.MoveObj(dtCtrTime , 
				new Vector3(550,0) , vTmPos , 500);

			goSelectBox.transform.position = vTm1;

			// Exact equality means the step advances only once MoveObj returns the target itself.
			if (vTm1 == vTmPos) {
				nStep = 3;
			}
			break;

		case 3:
			if (G_Signal_Hospital.Instance.nSelectBox != -1) {
				MakeBands(G_Signal_Hospital.Instance.nSelectBox);
				G_Signal_Hospital.Instance.bSetBandTime = true;

				goSelectBox.transform.position = new Vector3(550,0);
				goSelectBox.SetActive(false);

				vTmSPos = new Vector3(580,-140);
				vTmEPos = new Vector3(250,-140);
				dtCtrTime = System.DateTime.Now;

				nStep = 4;
				G_Signal_Hospital.Instance.nSelectBox = -1;
			}
			break;

		case 4:
			goTray.transform.position = 
				G_Function.Instance.MoveObj(dtCtrTime,vTmSPos,vTmEPos,600);
			if (goTray.transform.position == vTmEPos) {
				dtCtrTime = System.DateTime.Now;
				// Resets the drag state and seeds vTmPos with slot 0's position before any
				// dragging is handled.
				G_Signal_Common.Instance.nMosueState = 0;
				G_Signal_Common.Instance.vTmPos = vBandSPos[0];
				nStep = 5;
			}
			break;


		case 5:
			if (G_Signal_Hospital.Instance.tpBandTrigger != null) {
				int nIndex = G_Signal_Common.Instance.nSelectIndex;
				// The band in slot nSelectIndex is swapped for its result copy, which is parented
				// to the trigger's transform and placed at its position.
				goResultBands[nIndex].SetActive(true);
				goResultBands[nIndex].transform.parent = G_Signal_Hospital.Instance.tpBandTrigger;
				goResultBands[nIndex].transform.position = G_Signal_Hospital.Instance.tpBandTrigger.position;
				DestroyObject(goBands[nIndex]);

				nBandCount++;
				if (nBandCount >= nMaxBandCount) {
					G_Signal_Data.Instance.eBabyState = 
						G_Signal_Data.BABY_STATE.VERY_HAPPY;
					DestroyObject(gameObject);
					dtCtrTime = System.DateTime.Now;
					nStep = 0;
				}
				G_Signal_Hospital.Instance.tpBandTrigger = null;
			}
			else if (G_Signal_Common.Instance.nMosueState == 2) {
				int nIndex = G_Signal_Common.Instance.nSelectIndex;
				Vector3 vTm2 = G_Signal_Common.Instance.vTmPos;
				vTm2.z = 0;
				goBands[nIndex].transform.position = vTm2; 

				G_Signal_Common.Instance.nMosueState = 0;
			}
			else if (G_Signal_Common.Instance.nMosueState == 3) {
				int nIndex = G_Signal_Common.Instance.nSelectIndex;
				goBands[nIndex].transform.localPosition = vBandSPos[nIndex]; 
				G_Signal_Common.Instance.nMosueState = 0;
			}
			break;

		}
	}
}
