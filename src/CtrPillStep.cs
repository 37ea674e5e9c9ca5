/*
 * Runs a timed pill-giving sequence as a step machine driven from Update. OnEnable builds three
 * pill bags, each a lid and a clickable lower part, and an empty tray. Each frame, nStep moves on
 * once the current tween or wait has finished. The bag picked through G_Signal_Hospital is kept
 * and the others fade out. Its lid tips and lifts away, then it slides over the tray and tips out
 * two pills, which follow the drag signals in G_Signal_Common while the baby is SLEEPY. Every step
 * restarts dtCtrTime, which the G_Function tweens measure from.
 */
using UnityEngine;

public class CtrPillStep : MonoBehaviour {
	//Common
	protected GameObject		goPill_Group;										//▒۾ҙ▓▒×żק
	protected GameObject		goTray;												//▒ө▒▄ц┤

	//Step0:▒ы╝г: ▒ټ┴·╣╘▒ы╝г ╣╘┼╟ц╠▒д эю├ы╝г
	//Step1:▒ы╝г: ▒ټ┴·╣╘▒ы╝г ▒╣│╗╠▒д эю├ы╝г
	//Step2:▒ы╝г: ▒ټ┴·╣╘▒ы╝г ▒«¤Щ╠▒д эю├ы╝г

	protected GameObject[]		Pill_Top = new GameObject[3];						//▒ټ┴·╣╘ ┬╩
	protected GameObject[]		Pill_Bottom = new GameObject[3];					//▒ټ┴·╣╘ Л┼
	protected GameObject		goPill_01;											//▒ы╝г 01
	protected GameObject		goPill_02;
	
	/// <summary>
	/// Centres of the three lower parts, 250 apart; the lid position in OnEnable and the lid height
	/// in step 3 are derived from these.
	/// </summary>
	protected Vector3[]			PosPillBox = new Vector3[3];						//▒ټ┴·╣╘ ≈╗╓├

	//╬║ф╨
	protected int				nStep;												//Ű ²
	/// <summary>
	/// Stays -1 until step 0 copies the picked index; MakePill and steps 1 to 10 index the arrays
	/// with it, so they must not run before that.
	/// </summary>
	protected int				nSel;												//╝┴╟■(╣╘┼╟) 
	protected float				fAlpha;												//ыҠ▒╞
	/// <summary>
	/// Start of the current step's tween or wait; the G_Function calls measure elapsed time from
	/// it.
	/// </summary>
	protected System.DateTime	dtCtrTime;											//╝╤┼╧(ы·├╨) м═╜┬
	protected float				fAngle;												//└├╣≥
	protected float				fMoveY;												//▓╨ыҐ(Y)
	/// <summary>
	/// Start and end of the MoveObj tweens in steps 5 and 6; step 5 sets the second pair that step
	/// 6 uses.
	/// </summary>
	protected Vector3			vTmSPos;											//┐©╝╨(╫▀ч╦│▓)
	protected Vector3			vTmEPos;											//┐╔╝╨(╫▀╞─╔╔)

	// Use this for initialization
	void Start () {
		
	}
	
	//└╠║ξ╞«└╟ #╟І╧╥#
	void OnEnable() {
		// A pick or drag left by an earlier treatment must not move a pill before one is pressed.
		G_Signal_Common.Instance.nSelectIndex = -1;
		G_Signal_Common.Instance.nMosueState = 0;

		PosPillBox[0] =	new Vector3(-250.0f, 0.0f);
		PosPillBox[1] =	new Vector3(0.0f, 0.0f);
		PosPillBox[2] =	new Vector3(250.0f, 0.0f);

		//Tray Setting
		goTray = new GameObject("Tray");
		// The tray waits at (-580,-140); step 6 slides it to (-250,-140), under the point where
		// the bag is tipped, and step 10 slides it back.
		goTray.AddComponent<RectTransform>();
		goTray.AddComponent<UnityEngine.UI.Image>();
		goTray.GetComponent<RectTransform>().sizeDelta = new Vector2(266.0f, 85.0f);
		goTray.GetComponent<UnityEngine.UI.Image>().sprite = (Sprite)Resources.Load("8_hospital/pill_tray", typeof(Sprite));
		goTray.transform.position = new Vector3(-580.0f, -140.0f);
		// Assigning Transform.parent keeps the world position, so coordinates set in world space
		// before parenting stay as they are.
		goTray.transform.parent = this.transform;

		//Pill Group
		goPill_Group = new GameObject("Pill_Group");
		goPill_Group.transform.parent = this.transform;

		//Pill Setting
		for(int i=0; i<3; i++) {
			Pill_Top[i] = new GameObject("pilltop");
			Pill_Top[i].AddComponent<RectTransform>();
			Pill_Top[i].AddComponent<UnityEngine.UI.Image>();
			Vector3 vTmPos = PosPillBox[i];
			// The +86 offset is half the 172 width, and +72 sits just under the lower part's top
			// edge at +73 (146/2). With pivot (1,0), the lid's bottom-right corner is the hinge,
			// so step 2's turn to -15 degrees tips it open about that corner.
			vTmPos.x += 86.0f;
			vTmPos.y += 72.0f;
			Pill_Top[i].transform.position = vTmPos;
			Pill_Top[i].GetComponent<UnityEngine.UI.Image>().sprite = (Sprite)Resources.Load("8_hospital/pillbag_b", typeof(Sprite));
			Pill_Top[i].GetComponent<RectTransform>().sizeDelta = new Vector2(172.0f, 41.0f);
			Pill_Top[i].GetComponent<RectTransform>().pivot = new Vector2(1.0f, 0.0f);
			Pill_Top[i].transform.parent = this.transform;
		}
		for(int i=0; i<3; i++) {
			Pill_Bottom[i] = new GameObject("pillbottom");
			Pill_Bottom[i].AddComponent<RectTransform>();
			Pill_Bottom[i].AddComponent<UnityEngine.UI.Image>();
			Pill_Bottom[i].AddComponent<BoxCollider2D>();
			Pill_Bottom[i].AddComponent<ClickPillBox>();
			Pill_Bottom[i].transform.position = PosPillBox[i];
			Pill_Bottom[i].GetComponent<UnityEngine.UI.Image>().sprite = (Sprite)Resources.Load("8_hospital/pillbag_a", typeof(Sprite));
			Pill_Bottom[i].GetComponent<RectTransform>().sizeDelta = new Vector2(172.0f, 146.0f);
			// A 187-high box offset up by 20 covers -73.5 to +113.5 around the centre. That takes
			// in the lower part and the 41-high lid above it (72 to 113), so a click on either one
			// hits the bag.
			Pill_Bottom[i].GetComponent<BoxCollider2D>().size = new Vector2(172.0f, 187.0f);
			Pill_Bottom[i].GetComponent<BoxCollider2D>().offset = new Vector2(0.0f, 20.0f);
			// Step 0 takes any value other than -1 in nClickPillBox as this 0 to 2 index.
			Pill_Bottom[i].GetComponent<ClickPillBox>().nIndex = i;
			Pill_Bottom[i].transform.parent = this.transform;
		}
		// Cleared after the bags exist, so only a new click can start step 0.
		G_Signal_Hospital.Instance.nClickPillBox = -1;

		//Variable Init
		nStep = 0;
		nSel = -1;
		fAlpha = 1.0f;
		fAngle = 0.0f;
		fMoveY = 0.0f;
	}

	//Make Pill
	protected void MakePill() {
		// Called once from step 6, so nSel must be set and Pill_Bottom[nSel] still alive. Integer
		// Random.Range excludes its upper bound, giving 0 to 3: the first pill loads pill_0001 to
		// pill_0004 and the second loads pill_0005 to pill_0008.
		goPill_01 = new GameObject("Pill_01");
		goPill_01.AddComponent<RectTransform>();
		goPill_01.AddComponent<UnityEngine.UI.Image>();
		goPill_01.AddComponent<BoxCollider2D>();
		goPill_01.GetComponent<RectTransform>().sizeDelta = new Vector2(58.0f, 128.0f);
		goPill_01.GetComponent<BoxCollider2D>().size = new Vector2(65.0f, 135.0f);
		int nTmIndex = UnityEngine.Random.Range(0,4);
		goPill_01.GetComponent<UnityEngine.UI.Image>().sprite = (Sprite)Resources.Load("8_hospital/pill_000" + (nTmIndex+1).ToString(), typeof(Sprite));
		goPill_01.transform.parent = goPill_Group.transform;
		Vector3 vTmPos = Pill_Bottom[nSel].transform.position;
		vTmPos.x -= 50.0f;
		goPill_01.transform.position = vTmPos;
		goPill_01.tag = "Pill";

		goPill_02 = new GameObject("Pill_02");
		goPill_02.AddComponent<RectTransform>();
		goPill_02.AddComponent<UnityEngine.UI.Image>();
		goPill_02.AddComponent<BoxCollider2D>();
		goPill_02.GetComponent<RectTransform>().sizeDelta = new Vector2(60.0f, 60.0f);
		// A tiny box with a 32 edge radius gives a rounded collider about as wide as the 60-unit
		// sprite.
		goPill_02.GetComponent<BoxCollider2D>().size = new Vector2(5.0f, 5.0f);
		goPill_02.GetComponent<BoxCollider2D>().edgeRadius = 32.0f;
		nTmIndex = UnityEngine.Random.Range(0,4);
		goPill_02.GetComponent<UnityEngine.UI.Image>().sprite = (Sprite)Resources.Load("8_hospital/pill_000" + (nTmIndex+5).ToString(), typeof(Sprite));
		goPill_02.transform.parent = goPill_Group.transform;
		vTmPos = Pill_Bottom[nSel].transform.position;
		vTmPos.x += 30.0f;
		goPill_02.transform.position = vTmPos;
		goPill_02.tag = "Pill";
	}

	// Update is called once per frame
	void Update () {
		switch(nStep) {
			////╣╘┼╟ ╝╙▒Э
			case 0:
				//╝┴╟■╚─
				if(G_Signal_Hospital.Instance.nClickPillBox != -1) {
					nSel = G_Signal_Hospital.Instance.nClickPillBox;
					dtCtrTime = System.DateTime.Now;
					fAlpha = 1.0f;
					nStep = 1;
					// Cleared so the same click is not read again by a later frame.
					G_Signal_Hospital.Instance.nClickPillBox = -1;
				}
				break;
				
			//╣╘└╟╕п
			case 1:
				// The two other bags fade from 1 to 0 over 500 ms.
				fAlpha = G_Function.Instance.ScaleObj(dtCtrTime,1.0f,0.0f,500);
				for(int i=0; i<3; i++) {
					if(nSel != i) {
						Pill_Top[i].GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
						Pill_Bottom[i].GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
					}
				}
				//0ышДю
				if(fAlpha <= 0.0f) {
					// At alpha 0 the other bags are destroyed; their array slots still hold the
					// old references but are never read again.
					for(int i=0; i<3; i++) {
						if(nSel != i) {
							DestroyObject(Pill_Bottom[i]);
							DestroyObject(Pill_Top[i]);
						}
					}
					dtCtrTime = System.DateTime.Now;
					fAngle = 0.0f;
					nStep = 2;
				}
				break;
				
			//┬╩
			case 2:
				// The lid tips from 0 to -15 degrees over 500 ms about its bottom-right pivot.
				fAngle = G_Function.Instance.ScaleObj(dtCtrTime,0.0f,-15.0f,500);
				Pill_Top[nSel].transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, fAngle));
				
				if(fAngle <= -15.0f) {
					dtCtrTime = System.DateTime.Now;
					fAlpha = 1.0f;
					fMoveY = 0.0f;
					nStep = 3;
				}
				break;
				
			//┬╩╝╙▒Э
			case 3:
				fMoveY = G_Function.Instance.ScaleObj(dtCtrTime,0.0f,70.0f,700);
				// X is kept and y is rebuilt from the bag's row plus the 72 lid offset plus
				// fMoveY, so the lid rises 70 units over 700 ms while fading on the same timer.
				Pill_Top[nSel].transform.position = new Vector3(Pill_Top[nSel].transform.position.x, PosPillBox[nSel].y + 72.0f + fMoveY);
				fAlpha = G_Function.Instance.ScaleObj(dtCtrTime,1.0f,0.0f,700);
				Pill_Top[nSel].GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
				
				//0ыу
				if(fAlpha <= 0.0f) {
					dtCtrTime = System.DateTime.Now;
					// The lid is gone from here on, and no later step reads Pill_Top.
					DestroyObject(Pill_Top[nSel]);
					nStep = 4;
				}
				break;
			
			//┬╩╝╙▒Э п╓╝ж
			case 4:
				// Holds for 500 ms before the bag moves.
				if(G_Function.Instance.CheckTimeOver(dtCtrTime,500) == true) {
					vTmSPos = Pill_Bottom[nSel].transform.position;
					// The bag goes to (-250,100), right above where the tray will stop.
					vTmEPos = new Vector3(-250.0f, 100.0f);
					dtCtrTime = System.DateTime.Now;
					nStep = 5;
				}
				break;
				
			//╝╙▒Э2
			case 5:
				Vector3 vTmNextPos = G_Function.Instance.MoveObj(dtCtrTime, vTmSPos, vTmEPos, 700);
				Pill_Bottom[nSel].transform.position = vTmNextPos;
				
				//╣╘┼╟ыу
				if(vTmNextPos == vTmEPos) {
					vTmSPos = new Vector3(-580.0f, -140.0f);
					vTmEPos = new Vector3(-250.0f, -140.0f);
					fAngle = 0.0f;
					dtCtrTime = System.DateTime.Now;
					nStep = 6;
				}
				break;
				
			//╣╘┼╟ ┐╔╖╚╖╚╝╙▒Э
			case 6:
				// The bag turns 0 to 160 degrees while the tray slides in, both on the same 600 ms
				// timer. At the end the tray is set exactly to vTmEPos.
				fAngle = G_Function.Instance.ScaleObj(dtCtrTime,0.0f,160.0f,600);
				Pill_Bottom[nSel].transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, fAngle));
				goTray.transform.position = G_Function.Instance.MoveObj(dtCtrTime, vTmSPos, vTmEPos, 600);
				if(fAngle >= 160.0f) {
					fAngle = 0.0f;
					goTray.transform.position = vTmEPos;
					// Pills are made only now, once the bag is turned over the tray.
					MakePill();
					dtCtrTime = System.DateTime.Now;
					nStep = 7;
				}
				break;
				
			//▒ы╝г ╣Ўче╝╙▒Э
			case 7:
				// Targets lie 50 either side of the tray's x of -250 and 40 above its y of -140;
				// step 9 snaps a dropped pill back to these same spots.
				Vector3 vPill01Pos = new Vector3(-300.0f, -100.0f);
				Vector3 vPill02Pos = new Vector3(-200.0f, -100.0f);
				goPill_01.transform.position = G_Function.Instance.MoveObj(dtCtrTime, Pill_Bottom[nSel].transform.position, vPill01Pos, 600);
				goPill_02.transform.position = G_Function.Instance.MoveObj(dtCtrTime, Pill_Bottom[nSel].transform.position, vPill02Pos, 600);
				// The spin grows by one degree per frame, not per elapsed time, so its final angle
				// depends on frame rate.
				fAngle++;
				goPill_01.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, fAngle));
				goPill_02.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, fAngle));
				
				// Only pill 1 is tested, because both pills use the same timer and duration.
				if(goPill_01.transform.position == vPill01Pos) {
					dtCtrTime = System.DateTime.Now;
					fAlpha = 1.0f;
					nStep = 8;
				}
				break;
				
			//│╟▒Ўкөп╥ 
			case 8:
				// The emptied bag fades over 500 ms.
				fAlpha = G_Function.Instance.ScaleObj(dtCtrTime,1.0f,0.0f,500);
				Pill_Bottom[nSel].GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
				if(fAlpha <= 0.0f) {
					//╝╦╟№╬╗╚╜
					goPill_01.AddComponent<ObjectMouseCtr_Index>();
					goPill_01.GetComponent<ObjectMouseCtr_Index>().nIndex = 1;
					goPill_02.AddComponent<ObjectMouseCtr_Index>();
					goPill_02.GetComponent<ObjectMouseCtr_Index>().nIndex = 2;
					GameObject goMouse = new GameObject("PillMouse");
					goMouse.AddComponent<CtrPill_Mouse>();
					goMouse.AddComponent<BoxCollider2D>();
					// Trigger contacts in 2D physics need a Rigidbody2D on one side; kinematic
					// keeps gravity and forces off this object.
					goMouse.AddComponent<Rigidbody2D>();
					goMouse.transform.position = new Vector3(0.0f, 0.0f);
					goMouse.GetComponent<BoxCollider2D>().size = new Vector2(50.0f, 50.0f);
					goMouse.GetComponent<BoxCollider2D>().isTrigger = true;
					goMouse.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
					goMouse.transform.parent = this.transform;
					
					// The pills sit under goPill_Group, not under the bag, so destroying the bag
					// leaves them in place.
					DestroyObject(Pill_Bottom[nSel]);
					nStep = 9;
				}
				break;
				
			//╣Ўче
			case 9:
				//╟ы¤╨╝╙└╗ ╞х╣¤┤Ө╟О┐м┴╓┤тіч
				if(G_Signal_Data.Instance.eBabyState == G_Signal_Data.BABY_STATE.SLEEPY) {
					switch(G_Signal_Common.Instance.nSelectIndex) {
						case 1:
							//- ╬╗╚╜╚т╢│ └╗х╡╟бх╡╟и ╝╙▒Эє╗╝╒
							if(G_Signal_Common.Instance.nMosueState == 3) {
								goPill_01.transform.position = new Vector3(-300.0f, -100.0f);
							}
							//- ╬╗╚╜│╕┴Ъ╝╙▒Эх╡╞ь ┤╤┐м╬хдТ╪ь
							else {
								goPill_01.transform.position = G_Signal_Common.Instance.vTmPos;
							}
							break;
						case 2:
							//- ╬╗╚╜╚т╢│ └╗х╡╟бх╡╟и ╝╙▒Эє╗╝╒
							if(G_Signal_Common.Instance.nMosueState == 3) {
								goPill_02.transform.position = new Vector3(-200.0f, -100.0f);
							}
							//- ╬╗╚╜│╕┴Ъ╝╙▒Эх╡╞ь ┤╤┐м╬хдТ╪ь
							else {
								goPill_02.transform.position = G_Signal_Common.Instance.vTmPos;
							}
							break;
					}
				}
				//▒ы╝г ╝╙▒ЭіІ ╕фё¤╚И ║ЄєіІ╫
				else {
					// A NORMAL baby, or a HAPPY one after a pill (EAT_FOOD3 ends in HAPPY), is set back
					// to SLEEPY so that pills can be given again.
					if(G_Signal_Data.Instance.eBabyState == G_Signal_Data.BABY_STATE.NORMAL
						|| G_Signal_Data.Instance.eBabyState == G_Signal_Data.BABY_STATE.HAPPY) {
						G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.SLEEPY;
					}
				}
				
				//▒ы╝г ┤д такы■╕т ▒Б▒░
				if(goPill_01 == null && goPill_02 == null) {
					dtCtrTime = System.DateTime.Now;
					nStep = 10;
				}
				break;
			
			//┬ьё¤╝ых▓╝╙▒Эх╡
			case 10:
				// The tray slides back over 500 ms; on arrival the whole object is destroyed,
				// along with the tray, goPill_Group and PillMouse under it.
				goTray.transform.position = G_Function.Instance.MoveObj(dtCtrTime, new Vector3(-250.0f, -140.0f), new Vector3(-580.0f, -140.0f), 500);
				//║╟╫ше
				if(goTray.transform.position == new Vector3(-580.0f, -140.0f)) {
					DestroyObject(this.gameObject);
				}
				break;
		}
	}
}
