/*
 * Runs a bandage-wrapping task as a step machine in Update. It fills the selection box, moves it
 * in, and picks a body part from nRootGameType. On a color choice it builds three bandage layers
 * and a drag handle. Each layer sits under a left-anchored mask whose width follows the handle's
 * x, clamped between the part's start and end points. When the handle reaches the end, the layer
 * moves onto the baby's part and the next one begins; after three layers and a wait, the baby
 * becomes VERY_HAPPY and this object destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrBandage : MonoBehaviour {

	#region public

	/// <summary>
	/// Read in SetActionPos: 0 and 2 pick the head, 1 picks the body, and 3 picks the part given by
	/// nBandagePos.
	/// </summary>
	public int nRootGameType;

	/// <summary>
	/// Used only when nRootGameType is 3. It indexes the four-entry position arrays, so it must be
	/// 0 to 3 (head, body, left leg, right leg).
	/// </summary>
	public int nBandagePos;
	public GameObject goBabyHead;
	public GameObject goBabyDiaper;
	public GameObject goBabyLeg_L;
	public GameObject goBabyLeg_R;

	public GameObject goSelectBox;

	#endregion public

	#region protected

	protected int nStep;

	/// <summary>
	/// Stays -1 until a color is chosen; then 0, 1 or 2 selects the B, G or P layer sprites and
	/// handle sprite number nSelColor+1.
	/// </summary>
	protected int nSelColor;
	protected int nActioPos;

	protected GameObject goEndGroup;
	protected GameObject[] goBandage = new GameObject[3];
	protected GameObject goSelBandage;

	protected GameObject goMask;

	/// <summary>
	/// Drag track for each part: the handle and mask start at vSPos, and a layer is finished at
	/// vEPos, which has the same y but a larger x.
	/// </summary>
	protected Vector3[] vSPos = new Vector3[4];
	protected Vector3[] vEPos = new Vector3[4];
	protected Vector3 vTargetBandagePos;

	protected int nBandageCount;

	protected System.DateTime dtCtrTime;

	#endregion protected


	// Use this for initialization
	void Start () {
	
	}

	//------------------------------------------------
	// 시작
	//------------------------------------------------
	void OnEnable() {
		nStep = 0;

		// 각 치료 시작 및 종료 위치 설정 
		vSPos[0] = new Vector3(-120,130);
		vSPos[1] = new Vector3(-100,-100);
		vSPos[2] = new Vector3(-130,-150);
		vSPos[3] = new Vector3(0,-150);
		for (int n=0;n<4;n++) {
			vEPos[n] = vSPos[n];
		}
		// For example, the head track runs from x -120 to x 150 at y 130.
		vEPos[0].x = vEPos[0].x + 270;
		vEPos[1].x = vEPos[1].x + 220;
		vEPos[2].x = vEPos[2].x + 160;
		vEPos[3].x = vEPos[3].x + 160;

		nBandageCount = 0;

		nSelColor = -1;
	}
	//------------------------------
	// Action position 설정
	//------------------------------
	protected void SetActionPos() {
		switch(nRootGameType) {
		case 0:
			nActioPos = 0;
			break;
		case 1:
			nActioPos = 1;
			break;
		case 2:
			nActioPos = 0;
			break;
		case 3:
			nActioPos = nBandagePos;
			break;
		}
	}
	// mask 보여주기 
	protected void MakeMask() {
		goMask = new GameObject("BandageMask");
		goMask.AddComponent<RectTransform>();
		goMask.AddComponent<Image>();
		goMask.AddComponent<Mask>();
		goMask.transform.parent = transform;


		// With a left-middle pivot at the start point and zero width, increasing sizeDelta.x
		// widens the mask to the right only.
		goMask.GetComponent<RectTransform>().pivot = new Vector2(0,0.5f);
		goMask.GetComponent<RectTransform>().position = vSPos[nActioPos];
		goMask.GetComponent<Image>().sprite = Resources.Load<Sprite>("Black");
		// Almost fully transparent, so the mask shows next to nothing of itself.
		goMask.GetComponent<Image>().color = new Color(1,1,1,0.005f);
		goMask.GetComponent<RectTransform>().sizeDelta = new Vector2(0,200);		
	}

	// 선택한 것 만들기
	protected void MakeSelBandage() {
		goSelBandage = new GameObject("SelBandage");
		goSelBandage.AddComponent<Image>();
		goSelBandage.AddComponent<ObjectMouseCtr>();
		goSelBandage.AddComponent<RectTransform>();
		goSelBandage.AddComponent<BoxCollider2D>();
		goSelBandage.AddComponent<Rigidbody2D>();
		 
		// Choice k loads "8_hospital/bandage_000(k+1)a"; for example, choice 0 loads
		// "8_hospital/bandage_0001a".
		goSelBandage.GetComponent<Image>().sprite = 
				Resources.Load<Sprite>("8_hospital/bandage_000"+(nSelColor+1)+"a");
		goSelBandage.GetComponent<RectTransform>().sizeDelta = 
				new Vector2(108, 124);
		goSelBandage.GetComponent<BoxCollider2D>().size = new Vector2(130, 124);
		goSelBandage.GetComponent<BoxCollider2D>().isTrigger = true;
		goSelBandage.GetComponent<Rigidbody2D>().angularDrag = 0;
		goSelBandage.GetComponent<Rigidbody2D>().gravityScale = 0;
		// No gravity plus frozen rotation and position keep physics from moving the handle, so
		// step 3 places it directly every frame.
		goSelBandage.GetComponent<Rigidbody2D>().constraints = 
			RigidbodyConstraints2D.FreezeRotation |
			RigidbodyConstraints2D.FreezePositionX |
			RigidbodyConstraints2D.FreezePositionY;

		goSelBandage.transform.parent = transform;

		goSelBandage.transform.position = vSPos[nActioPos];
	}
		
	// Bandage object 만들기
	protected void MakeBandage() {
		goEndGroup = new GameObject("BandageEndGroup");
		goEndGroup.transform.parent = transform;

		for (int n=0;n<3;n++) {
			goBandage[n] = new GameObject("Bandage");
			goBandage[n].AddComponent<RectTransform>();
			goBandage[n].AddComponent<Image>();
			// The name is built from part, color and layer number; for example, head, color 0 and
			// layer 0 give "8_hospital/bandage_headB_0001".
			string str = "8_hospital/bandage_";

			switch(nActioPos) {
			case 0:
				str = str + "head";
				break;
			case 1:
				str = str + "body";
				break;
			case 2: //left
				str = str + "leg";
				// The left leg reuses the leg sprite, mirrored on x.
				goBandage[n].transform.localScale = new Vector3(-1,1,1);
				break;
			case 3: //right
				str = str + "leg";
				break;
			}

			switch(nSelColor) {
			case 0:
				str = str + "B";
				break;
			case 1:
				str = str + "G";
				break;
			case 2:
				str = str + "P";
				break;
			}
			str = str + "_000"+(n+1);
			goBandage[n].GetComponent<Image>().sprite = Resources.Load<Sprite>(str);
			goBandage[n].transform.parent = transform;

			goBandage[n].GetComponent<RectTransform>().position = vSPos[nActioPos];
			// Stays hidden until step 3 starts this layer; the positions set below are each
			// layer's final world spot.
			goBandage[n].SetActive(false);
		}

		switch(nActioPos) {
		case 0:
			goBandage[0].GetComponent<RectTransform>().sizeDelta = new Vector2(213,60);
			goBandage[1].GetComponent<RectTransform>().sizeDelta = new Vector2(239,48);
			goBandage[2].GetComponent<RectTransform>().sizeDelta = new Vector2(243,57);
	
			goBandage[0].transform.position = new Vector3(-1,151);
			goBandage[1].transform.position = new Vector3(-2,122);
			goBandage[2].transform.position = new Vector3(-2,120);
			break;
		case 1:
			goBandage[0].GetComponent<RectTransform>().sizeDelta = new Vector2(144,48);
			goBandage[1].GetComponent<RectTransform>().sizeDelta = new Vector2(144,74);
			goBandage[2].GetComponent<RectTransform>().sizeDelta = new Vector2(144,79);
	
			goBandage[0].transform.position = new Vector3(0,-117);
			goBandage[1].transform.position = new Vector3(0,-80);
			goBandage[2].transform.position = new Vector3(0,-80);
			break;
		case 2:
			goBandage[0].GetComponent<RectTransform>().sizeDelta = new Vector2(53,52);
			goBandage[1].GetComponent<RectTransform>().sizeDelta = new Vector2(62,60);
			goBandage[2].GetComponent<RectTransform>().sizeDelta = new Vector2(68,57);
	
			goBandage[0].transform.position = new Vector3(-49,-168);
			goBandage[1].transform.position = new Vector3(-59,-153);
			goBandage[2].transform.position = new Vector3(-71,-146);
			break;
		case 3:
			goBandage[0].GetComponent<RectTransform>().sizeDelta = new Vector2(53,52);
			goBandage[1].GetComponent<RectTransform>().sizeDelta = new Vector2(62,60);
			goBandage[2].GetComponent<RectTransform>().sizeDelta = new Vector2(68,57);
	
			goBandage[0].transform.position = new Vector3(45,-165);
			goBandage[1].transform.position = new Vector3(55,-150);
			goBandage[2].transform.position = new Vector3(67,-143);
			break;
		}



		MakeMask();
	}

	//------------------------------------------------
	// 실행
	//------------------------------------------------
	void Update () {
		switch(nStep) {
		case 0:
			goSelectBox.transform.position = new Vector3(550,0);
			goSelectBox.SetActive(true);

			Image[] imgs = goSelectBox.GetComponentsInChildren<Image>();
			// Starts at 1, skipping the first Image found; image n gets "bandage_000n", the same
			// number the handle sprite later uses for choice n-1.
			for (int n=1;n<imgs.Length;n++) {
				imgs[n].sprite = Resources.Load<Sprite>(
					"8_hospital/bandage_000"+n);
				imgs[n].gameObject.GetComponent<RectTransform>().sizeDelta = 
					new Vector2(108,124);
			}
			

			SetActionPos();

			dtCtrTime = System.DateTime.Now;
			nStep = 1;

			break;

		case 1:
			Vector3 vTmPos = new Vector3(280,0); 
			Vector3 vTm = G_Function.Instance.MoveObj(dtCtrTime , 
				new Vector3(550,0) , vTmPos , 500);

			goSelectBox.transform.position = vTm;

			if (vTm == vTmPos) {
				nStep = 2;
			}
			break;

		case 2:
			if (G_Signal_Hospital.Instance.nSelectBox != -1) {
				nSelColor = G_Signal_Hospital.Instance.nSelectBox;
				MakeBandage();
				// Seeds the shared drag position at the track start, so the new handle does not
				// begin already at the end.
				G_Signal_Common.Instance.vTmPos = vSPos[nActioPos];
				MakeSelBandage();

				nBandageCount = 0;

				goSelectBox.transform.position = new Vector3(550,0);
				goSelectBox.SetActive(false);
				nStep = 3;
				G_Signal_Hospital.Instance.nSelectBox = -1;
			}
			break;

		case 3:
			// bandage 가 나타날 때 
			if (goBandage[nBandageCount].activeSelf == false) {
				// The inactive check makes this block run once per layer. It resets the mask to
				// zero width, records the layer's final position, and moves the layer under the
				// mask so only the revealed strip shows.
				goMask.GetComponent<RectTransform>().position = vSPos[nActioPos];
				goMask.GetComponent<RectTransform>().sizeDelta = new Vector2(0,200);
				vTargetBandagePos = goBandage[nBandageCount].transform.position;
				goBandage[nBandageCount].transform.parent = goMask.transform;
				goBandage[nBandageCount].SetActive(true);
			}

			// 선택한 것의 이동
			Vector3 vTm2 = G_Signal_Common.Instance.vTmPos;
			vTm2.z = 0;
			// 시작 위치 이하라면 흑백이미지의 위치를 시작 위치로 유지
			if (vTm2.x < vSPos[nActioPos].x) {
				vTm2.x = vSPos[nActioPos].x;
			}
			// 끝 위치 이상이면 흑백 이미지의 위치를 끝 위치로 유지
			else if (vTm2.x > vEPos[nActioPos].x) { 
				vTm2.x = vEPos[nActioPos].x;
			}
			// y is pinned to the track, so only the x of the drag counts; on the head track, a
			// drag at x 15 gives a mask width of 15 - (-120) = 135.
			vTm2.y = vSPos[nActioPos].y;

			// 움직일 object
			goSelBandage.transform.position = vTm2;

			// mask size 변화
			goMask.GetComponent<RectTransform>().sizeDelta = new Vector2(
				vTm2.x-vSPos[nActioPos].x,200);
			// 지속적인 드래그를 위해
			goBandage[nBandageCount].transform.position = vTargetBandagePos;

			// Once x reaches vEPos, the layer is moved from the mask onto the baby part, so it
			// stays visible when the mask shrinks to zero for the next layer.
			if (vTm2.x >= vEPos[nActioPos].x) {
				switch(nActioPos) {
				case 0:
					goBandage[nBandageCount].transform.parent = 
						goBabyHead.transform;
					break;
				case 1:
					goBandage[nBandageCount].transform.parent = 
						goBabyDiaper.transform;
					break;
				case 2:
					goBandage[nBandageCount].transform.parent = 
						goBabyLeg_L.transform;
					break;
				case 3:
					goBandage[nBandageCount].transform.parent = 
						goBabyLeg_R.transform;
					break;
				}

				DestroyObject(goSelBandage);
				// After the handle is destroyed, a new one is made at the start with vTmPos reset,
				// unless three layers are done.
				nBandageCount++;

				if (nBandageCount >= 3) {
					dtCtrTime = System.DateTime.Now;
					nStep = 4;
				}
				else {
					G_Signal_Common.Instance.vTmPos = vSPos[nActioPos];
					MakeSelBandage();
				}

			}

			break;


		case 4:
			// Waits until G_Function.CheckTimeOver returns true for 1000 measured from the time
			// stamped when the third layer finished.
			if (G_Function.Instance.CheckTimeOver(dtCtrTime , 1000)) {
				G_Signal_Data.Instance.eBabyState = 
					G_Signal_Data.BABY_STATE.VERY_HAPPY;
				DestroyObject(gameObject);
			}
			break;
		}
	}
}
