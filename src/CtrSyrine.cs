/*
 * Plays a timed injection sequence as a step machine driven from Update. OnEnable sets out three
 * bottles with distinct random colours, and each frame nStep moves on once the current tween or
 * wait ends. The bottle picked through G_Signal_Common.nSelectIndex is kept and flipped, then a
 * syringe is built below it and filled with its colour. The syringe is swung aside and emptied
 * while the baby is ANGRY, then fades out. The baby state then moves to SLEEPY, NORMAL and
 * VERY_HAPPY, one second apart, and the object destroys itself. Every step restarts dtCtrTime,
 * which all G_Function tweens and waits measure from.
 */
using UnityEngine;

public class CtrSyrine : MonoBehaviour {
	//Common
	protected GameObject			goSyrineGroup;								//▒ю└╗├╝
	protected GameObject			goSyrineTop;								//▒ю└╗├╝ ◊И х╡╤┌╠Р└п▒майі
	protected GameObject			goSyrineBottom;								//▒ю└╗├╝ ╚Жст
	/// <summary>
	/// Coloured fill inside the syringe; its height grows from 0 to 96 in step 7 and shrinks back
	/// in step 12.
	/// </summary>
	protected GameObject			goSyrineWater;								//▒ю└╗├╝└╟ └і︼╤└П▒度
	
	//Step 0: ║ы╘╞╟К: Ўепф┴┴Ъ ╜йлё║ы╘╞
	//Step 1: ║ы╘╞: Ўепф┴┴Ъ эющІ╠Р╟К ║ы╘╞
	//Step 2: ║ы╘╞: Ўепф┴┴Ъ эющІ║ёх╡ ║ы╘╞
	//Step 3: ㄻЄ: эющІ║ЄєІ╣╘Ёё
	//Step 4: ㄻЄ: Ўепф┴┴Ъё╦┬Ё┐╓╠Р╟К ║u┤╨╝т╔ы ║ы╘╞
	//Step 5: ㄻЄ: Ўепф┴┴Ъ▒О▒апфсш
	//Step 6: ㄻЄ: эющІ╠Р╟К┬іё▀┐ь║ъ э■сш▒О▒апфсш
	//Step 7: ㄻЄ: эющІх╡┬іё▀║ъ 
	//Step 8: ㄻЄ: Ўепф┴┴Ъё╦│фо╢Ё└
	//Step 9: ╛ф╞Ь: Ўепф┴┴ЪиЦ╖╨▒О▒апфсш
	//Step 10: ╛ф╞Ь: чН▓╦┤ы▒▌║╟╫шеЄ
	//Step 11: ╛ф╞Ь: эющІ╞Х╝и(╣Ўез)м╙ио│ю
	//Step 12: ╛ф╞Ь: ╞Х╝и┬іё▀╞Ў
	//Step 13: ╛ф╞Ь: эющІ║ё лё+²╨лё
	//Step 14: ╛ф╞Ь: эющІ≤╡╣╘╞§║Ўлё
	//Step 15: ╛ф╞Ь: ┬іё▀лё
	//Step 16: ╛ф╞Ь: ╞Х╝иеЄ
	
	protected GameObject[]			goBottleGroup = new GameObject[3];				//Ўепф┴┴Ъ
	/// <summary>
	/// Coloured fill of each bottle; it carries the click collider and index, and its sprite is
	/// reused for the syringe fill.
	/// </summary>
	protected GameObject[]			goColor	= new GameObject[3];					//Ўепф┴┴Ъ ╬┌╟ю╗Ж
	
	//╬║ф╨
	protected int					nStep;											//Ű ²
	/// <summary>
	/// Stays -1 until step 0 copies the picked bottle; steps 1 to 8 index the arrays with it.
	/// </summary>
	protected int					nSel;											//╝┴╟■(Ўепф┴┴Ъ) 
	protected int					nColor;											//Ўепф┴┴Ъ╠Ь └™╜├└чбц
	protected float					fAlpha;											//ыҠ▒╞
	protected System.DateTime		dtCtrTime;										//╝╤┼╧(ы·├╨) м═╜┬
	protected Vector3				vSPos;											//┐©╝╨(╫▀ч╦│▓)
	protected Vector3				vEPos;											//┐╔╝╨(╫▀╞─╔╔)
	/// <summary>
	/// Pool of colour indexes not yet handed out; only the first nMaxColor entries are valid.
	/// </summary>
	protected int[]					nTmColor = new int[6];							//Ўепф┴┴Ъґп╢╙│фо╢Ё└
	protected int					nMaxColor = 6;									//╟ы├╝│фо╢Ё└
	
	// Use this for initialization
	void Start () {
		
	}
	
	//└╠║ξ╞«└╟ #╟І╧╥#
	void OnEnable() {
		//Vairiable Init
		nStep = 0;
		nSel = -1;
		// A pick left by an earlier treatment must not choose a bottle before one is tapped.
		G_Signal_Common.Instance.nSelectIndex = -1;
		// Refills the pool to 0 to 5 so the three draws below get distinct colours.
		for(int i=0; i<6; i++) {
			nTmColor[i] = i;
		}
		nMaxColor = 6;
		
		//Syrine Bottle 생성
		for(int i=0; i<3; i++) {
			goBottleGroup[i] = new GameObject("BottleGroup");
			goBottleGroup[i].AddComponent<RectTransform>();
			// Groups stand at x -250, 0 and 250, all at y -40.
			goBottleGroup[i].GetComponent<RectTransform>().position = new Vector3(-250.0f + i*250.0f, -40.0f);
			goBottleGroup[i].transform.parent = this.transform;
			goColor[i] = new GameObject("Bottle_Color");
			goColor[i].AddComponent<RectTransform>();
			goColor[i].AddComponent<UnityEngine.UI.Image>();
			goColor[i].AddComponent<BoxCollider2D>();
			goColor[i].AddComponent<ObjectMouseCtr_Index>();
		
			//Bottle Color Setting
			nColor = GetBottleColor();
			goColor[i].GetComponent<UnityEngine.UI.Image>().sprite = (Sprite)Resources.Load("8_hospital/syringe_000" + (nColor+1).ToString(), typeof(Sprite));
			goColor[i].GetComponent<RectTransform>().sizeDelta = new Vector2(120.0f, 100.0f);
			// A top pivot makes the height change in step 7 shrink the fill toward that edge.
			goColor[i].GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1.0f);
			goColor[i].GetComponent<BoxCollider2D>().size = new Vector2(134.0f, 202.0f);
			goColor[i].GetComponent<BoxCollider2D>().offset = new Vector2(0.0f, 40.0f);
			// Step 0 reads nSelectIndex as this 0 to 2 index.
			goColor[i].GetComponent<ObjectMouseCtr_Index>().nIndex = i;

			//Bottle Setting
			GameObject goTmLayer = new GameObject("Bottle");
			goTmLayer.AddComponent<RectTransform>();
			goTmLayer.AddComponent<UnityEngine.UI.Image>();
			goTmLayer.GetComponent<UnityEngine.UI.Image>().sprite = (Sprite)Resources.Load("8_hospital/syringe_c", typeof(Sprite));
			goTmLayer.GetComponent<RectTransform>().sizeDelta = new Vector2(134.0f, 202.0f);
			goTmLayer.transform.parent = goColor[i].transform;
			goTmLayer.transform.localPosition = new Vector3(0.0f, 40.0f);
			goColor[i].transform.parent = goBottleGroup[i].transform;
			goColor[i].transform.localPosition = new Vector3(0.0f, 50.0f);
			// The outline is reparented from the fill to the group, which makes it the later
			// sibling and draws it over the fill in UI order. Its local position is set again
			// after the move.
			goTmLayer.transform.parent = goBottleGroup[i].transform;
			goTmLayer.transform.localPosition = new Vector3(0.0f, 40.0f);
		}
		//Fade Go
		fAlpha = 1.0f;
	}
	
	//Get Color Index
	protected int GetBottleColor() {
		int nIndex = UnityEngine.Random.Range(0, nMaxColor);
		int nResult = nTmColor[nIndex];
		for(int i=nIndex; i<nMaxColor-1; i++) {
			nTmColor[i] = nTmColor[i+1];
		}
		nMaxColor--;
		return nResult;
	}
	
	// Update is called once per frame
	void Update () {
		switch(nStep) {
			case 0:
				if(G_Signal_Common.Instance.nSelectIndex != -1) {
					nSel = G_Signal_Common.Instance.nSelectIndex;
					dtCtrTime = System.DateTime.Now;
					fAlpha = 1.0f;
					nStep = 1;
					// Cleared so the same pick is not read again.
					G_Signal_Common.Instance.nSelectIndex = -1;
				}
				break;
				
			//Ўепф┴┴Ъ╣╘└╟╕п
			case 1:
				fAlpha = G_Function.Instance.ScaleObj(dtCtrTime,1.0f,0.0f,500);
				for(int i=0; i<3; i++) {
					if(i != nSel) {
						// Fades every Image under the group, both the fill and the outline.
						UnityEngine.UI.Image[] imgBottle = goBottleGroup[i].GetComponentsInChildren<UnityEngine.UI.Image>();
						for(int j=0; j<imgBottle.Length; j++) {
							imgBottle[j].color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
						}
					}
				}
				//0иҘ▓╬
				if(fAlpha <= 0.0f) {
					for(int i=0; i<3; i++) {
						if(i != nSel) {
							DestroyObject(goBottleGroup[i]);
						}
					}
					dtCtrTime = System.DateTime.Now;
					// The kept bottle will move from where it stands to (0,140).
					vSPos = goBottleGroup[nSel].transform.position;
					vEPos = new Vector3(0.0f, 140.0f);
					nStep = 2;
				}
				break;
				
			//▒ю└╗ └пўп
			case 2:
				goBottleGroup[nSel].transform.position = G_Function.Instance.MoveObj(dtCtrTime, vSPos, vEPos, 700);
				// On the same 700 ms timer, the bottle reaches (0,140) while turning upside down.
				// The step ends only when the angle equals 180 exactly.
				float fTmAngle = G_Function.Instance.ScaleObj(dtCtrTime,0.0f,180.0f,700);
				goBottleGroup[nSel].transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, fTmAngle));
				if(fTmAngle == 180.0f) {
					nStep = 3;
				}
				break;
				
			//эющІ║ёх╡ ╟сё╦╢Т╕п.
			case 3:
				//▒ќ╢єть╢м╬лу
				goSyrineGroup = new GameObject("SyineGroup");
				// The syringe starts at (0,-170), below the flipped bottle.
				goSyrineGroup.transform.position = new Vector3(0.0f, -170.0f);
				
				//▒ю└╗╢ы └╬┤▌╝║
				goSyrineBottom = new GameObject("SyrineBottom");
				goSyrineBottom.AddComponent<RectTransform>();
				goSyrineBottom.AddComponent<UnityEngine.UI.Image>();
				goSyrineBottom.GetComponent<UnityEngine.UI.Image>().sprite = (Sprite)Resources.Load("8_hospital/syringe_b", typeof(Sprite));
				goSyrineBottom.GetComponent<RectTransform>().sizeDelta = new Vector2(68.0f, 158.0f);
				//▒ю└╗╢ы х╡эющІ▒ц
				goSyrineTop = new GameObject("SyrineTop");
				goSyrineTop.AddComponent<RectTransform>();
				goSyrineTop.AddComponent<UnityEngine.UI.Image>();
				goSyrineTop.GetComponent<UnityEngine.UI.Image>().sprite = (Sprite)Resources.Load("8_hospital/syringe_a", typeof(Sprite));
				goSyrineTop.GetComponent<RectTransform>().sizeDelta = new Vector2(68.0f, 158.0f);
				//▒ю└7І ┬іё▀ = Ўепф┴┴ЪеШ└к
				goSyrineWater = new GameObject("SyrineWater");
				goSyrineWater.AddComponent<RectTransform>();
				goSyrineWater.AddComponent<UnityEngine.UI.Image>();
				// Copying the sprite gives the syringe fill the picked bottle's colour.
				goSyrineWater.GetComponent<UnityEngine.UI.Image>().sprite = goColor[nSel].GetComponent<UnityEngine.UI.Image>().sprite;
				// With height 0 and a top pivot, the fill grows downward from local y 36 as step 7
				// raises its height.
				goSyrineWater.GetComponent<RectTransform>().sizeDelta = new Vector2(43.0f, 0.0f);
				goSyrineWater.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1.0f);
				

				//║╞╞О╗жэ■
				goSyrineGroup.transform.parent = this.transform;
				goSyrineWater.transform.parent = goSyrineGroup.transform;
				goSyrineBottom.transform.parent = goSyrineGroup.transform;
				goSyrineTop.transform.parent = goSyrineGroup.transform;
				// The bottom part starts at local y -30; step 12 returns it here.
				goSyrineBottom.GetComponent<RectTransform>().localPosition = new Vector3(0.0f, -30.0f);
				goSyrineTop.GetComponent<RectTransform>().localPosition = new Vector3(0.0f, 0.0f);
				goSyrineWater.GetComponent<RectTransform>().localPosition = new Vector3(0.0f, 36.0f);
				dtCtrTime = System.DateTime.Now;
				nStep = 4;
				break;
				
			//эющІ║ёх╡ ▒Б┬Ц
			case 4:
				// Holds for 700 ms before the syringe rises.
				if(G_Function.Instance.CheckTimeOver(dtCtrTime,700) == true) {
					vSPos = goSyrineGroup.transform.position;
					// The syringe rises to (0,-60), up against the flipped bottle.
					vEPos = new Vector3(0.0f, -60.0f);
					dtCtrTime = System.DateTime.Now;
					nStep = 5;
				}
				break;
				
			//эющІ▒Б▒░
			case 5:
				goSyrineGroup.transform.position = G_Function.Instance.MoveObj(dtCtrTime, vSPos, vEPos, 700);
				if(goSyrineGroup.transform.position == vEPos) {
					dtCtrTime = System.DateTime.Now;
					nStep = 6;
				}
				break;
				
			// ▒ю└☆эющІ▒И║ъ ▒Б▒░
			case 6:
				if(G_Function.Instance.CheckTimeOver(dtCtrTime,500) == true) {
					// The target is 97 units below the bottom part's current world position.
					vSPos = goSyrineBottom.transform.position;
					vEPos = vSPos;
					vEPos.y -= 97.0f;
					dtCtrTime = System.DateTime.Now;
					nStep = 7;
				}
				break;
				
			//▒ю└7І х╡эющІ
			case 7:
				// Three tweens share one 700 ms timer. The syringe fill grows 0 to 96, the bottle
				// fill shrinks 100 to 0 and the bottom part slides 97 down, so the colour seems to
				// pass into the syringe. The step ends when the fill is exactly 96.
				float fTmData = G_Function.Instance.ScaleObj(dtCtrTime,0.0f,96.0f,700);
				goSyrineWater.GetComponent<RectTransform>().sizeDelta = new Vector2(43.0f, fTmData);
				float fTmData2 = G_Function.Instance.ScaleObj(dtCtrTime,100.0f,0.0f,700);
				goColor[nSel].GetComponent<RectTransform>().sizeDelta = new Vector2(120.0f, fTmData2);
				goSyrineBottom.transform.position = G_Function.Instance.MoveObj(dtCtrTime, vSPos, vEPos, 700);
				if(fTmData == 96.0f) {
					dtCtrTime = System.DateTime.Now;
					nStep = 8;
				}
				break;
				
			//╣╘└╟╕п
			case 8:
				float fTmAlpha2 = G_Function.Instance.ScaleObj(dtCtrTime,1.0f,0.0f,500);
				// Only the kept bottle fades, over 500 ms.
				UnityEngine.UI.Image[] imgSelBottle = goBottleGroup[nSel].GetComponentsInChildren<UnityEngine.UI.Image>();
				for(int i=0; i<imgSelBottle.Length; i++) {
					imgSelBottle[i].color = new Color(1.0f, 1.0f, 1.0f, fTmAlpha2);
				}
				
				//╣╘└╟ыО╟╨
				if(fTmAlpha2 <= 0.0f) {
					DestroyObject(goBottleGroup[nSel]);
					vSPos = goSyrineGroup.transform.position;
					// Next the syringe swings over to (180,-20).
					vEPos = new Vector3(180.0f, -20.0f);
					dtCtrTime = System.DateTime.Now;
					nStep = 9;
				}
				break;
				
			//▒ю└19╛фё╞╢╙╕п ┼╞
			case 9:
				// Rotation from 0 to 130 degrees and the move share the 700 ms timer; the step
				// ends when the position is reached.
				float fTmAngle2 = G_Function.Instance.ScaleObj(dtCtrTime,0.0f,130.0f,700);
				goSyrineGroup.transform.rotation = Quaternion.Euler(0.0f, 0.0f, fTmAngle2);
				goSyrineGroup.transform.position = G_Function.Instance.MoveObj(dtCtrTime, vSPos, vEPos, 700);
				if(goSyrineGroup.transform.position == vEPos) {
					dtCtrTime = System.DateTime.Now;
					nStep = 10;
				}
				break;
				
			//╛фё╞┤ы▒▌ы■╕т║╟╫шеЄ
			case 10:
				if(G_Function.Instance.CheckTimeOver(dtCtrTime,500) == true) {
					vSPos = goSyrineGroup.transform.position;
					// A short push on to (150,-30) after a 500 ms hold.
					vEPos = new Vector3(150.0f, -30.0f);
					dtCtrTime = System.DateTime.Now;
					nStep = 11;
				}
				break;
				
			//▒ю└170іде╛ф╞Ь
			case 11:
				goSyrineGroup.transform.position = G_Function.Instance.MoveObj(dtCtrTime, vSPos, vEPos, 700);
				if(goSyrineGroup.transform.position == vEPos) {
					// The baby becomes ANGRY when the syringe arrives.
					G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.ANGRY;
					// The bottom part goes back to its step 3 local y of -30, undoing the slide
					// from step 7.
					vSPos = goSyrineBottom.transform.localPosition;
					vEPos = goSyrineBottom.transform.localPosition;
					vEPos.y = -30.0f;
					dtCtrTime = System.DateTime.Now;
					nStep = 12;
				}
				break;
				
			//ювс╟ 1├╩ эющІюП┬іё▀▒Б▒░
			case 12:
				// The fill empties from 96 to 0 while the bottom part returns, both over 1000 ms.
				float fTmData3 = G_Function.Instance.ScaleObj(dtCtrTime,96.0f,0.0f,1000);
				goSyrineWater.GetComponent<RectTransform>().sizeDelta = new Vector2(43.0f, fTmData3);
				goSyrineBottom.transform.localPosition = G_Function.Instance.MoveObj(dtCtrTime, vSPos, vEPos, 1000);
				if(goSyrineBottom.transform.localPosition == vEPos) {
					dtCtrTime = System.DateTime.Now;
					nStep = 13;
				}
				break;
				
			//║╘╞квп eоё 1├╩
			case 13:
				if(G_Function.Instance.CheckTimeOver(dtCtrTime,500) == true) {
					dtCtrTime = System.DateTime.Now;
					nStep = 14;
				}
				break;
				
			//▒ю└☆эющІ ╣╘└╟╕п
			case 14:
				float fTmAlpha = G_Function.Instance.ScaleObj(dtCtrTime,1.0f,0.0f,700);
				// Fades every part of the syringe over 700 ms.
				UnityEngine.UI.Image[] imgSyrine = goSyrineGroup.GetComponentsInChildren<UnityEngine.UI.Image>();
				for(int i=0; i<imgSyrine.Length; i++) {
					imgSyrine[i].color = new Color(1.0f, 1.0f, 1.0f, fTmAlpha);
				}
				//0иҘ▓╬
				if(fTmAlpha <= 0.0f) {
					DestroyObject(goSyrineGroup);
					// SLEEPY is set once the syringe is gone; steps 15 and 16 then move the state
					// to NORMAL and VERY_HAPPY, one second apart.
					G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.SLEEPY;
					dtCtrTime = System.DateTime.Now;
					nStep = 15;
				}
				break;
				
			//╞Х╝иеЄ╢Ў
			case 15:
				if(G_Function.Instance.CheckTimeOver(dtCtrTime,1000) == true) {
					G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.NORMAL;
					dtCtrTime = System.DateTime.Now;
					nStep = 16;
				}
				break;
				
			//▓╨ыҐё╦┼┬┐╓х╡
			case 16:
				if(G_Function.Instance.CheckTimeOver(dtCtrTime,1000) == true) {
					G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.VERY_HAPPY;
					DestroyObject(this.gameObject);
					dtCtrTime = System.DateTime.Now;
					nStep = 0;
				}
				break;
		}
	}
}
