/*
 * Runs the bedtime scene as a per-frame state machine. Update starts the looping music once, then
 * calls the one Process method chosen by the shared G_Signal_Bed.Instance.eStep. Each method moves
 * eStep, and the sub-step counter nSubStep, forward when its own condition is met. The order is:
 * layout reset, blanket choice and rise, a scrolling intro, a chosen book, music box or doll, a
 * phase where the curtain must be widened and the light off, then sleep, waking and a return to
 * level 1 with an ad. UI input comes in through shared singleton fields such as eUI, nSelectIndex,
 * bPlayItemEnd and bBlanketClick, and results go out through eBabyState, nBabySpecialCtr,
 * bOnCurtain and bOnSwitch. Motion advances a fixed amount per frame, so its speed depends on
 * frame rate, while pauses measure wall-clock time from dDelayCtr.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ProcessBed : MonoBehaviour {
	public GameObject go_Group_Bed;
	public GameObject go_Group_BG;
	public GameObject go_Group_ETC;

	public GameObject go_Gorup_Item;
	public GameObject go_Curtain_L;
	public GameObject go_Curtain_R;
	public BoxCollider2D bc_Curtain;

	public Image Img_LightSwitch;
	public SpriteRenderer sp_BlackBG;
	/// <summary>
	/// ProcessNone hides every entry and blanket selection shows every entry, so each slot of this
	/// BLANKET_COUNT-sized array must be assigned.
	/// </summary>
	public GameObject[] BlanketItem = new GameObject[(int)G_Signal_Bed.BED_COUNT.BLANKET_COUNT];
	public Button BT_Blanket;
	
	public Canvas cvs_SelectBox;
	public GameObject go_SelectBoxSub;
	public Image Img_Blanket;

	public GameObject Go_AniDoll;
	public GameObject Go_CtrDoll;
	public GameObject Go_AniBook;
	public GameObject Go_AniOrgel;

	public GameObject go_Gorup_Book;
	public GameObject go_Gorup_Orgel;
	public GameObject go_Gorup_Doll;

	public GameObject go_Clock_Hour;
	public GameObject go_Clock_Min;

	public Animator Ani_DreamBubble;
	/// <summary>
	/// Holds one animator; ProcessSleeping picks its index with an integer Random.Range(0,1), whose
	/// upper bound is exclusive, so the index is always 0.
	/// </summary>
	public Animator[] Ani_Dream = new Animator[1];

	public Image spWindow;

	public AudioSource Audio_BGM;

	//________________________________________________________

	protected float fMoveY;

	/// <summary>
	/// Curtain x-scale, kept between 0.3 (rest) and 1.0 (fully widened) by ProcessSleepReady and
	/// ProcessWake.
	/// </summary>
	protected float fTmScale;
	protected float fTmAlpha;
	/// <summary>
	/// Current slide position of the book or doll; the organ uses fTmPosX instead.
	/// </summary>
	protected float fTmPosY;
	protected float fTmPosX;

	/// <summary>
	/// Start time for most waits in the scene; each step resets it before the next wait.
	/// </summary>
	protected System.DateTime dDelayCtr;
	/// <summary>
	/// Start time of the blanket shake in ProcessSleepReady, kept apart from dDelayCtr because the
	/// sleep countdown also uses dDelayCtr.
	/// </summary>
	protected System.DateTime dSubCtr;

	/// <summary>
	/// Curtain phase: 0 rest at scale 0.3, 1 widening, 2 held at 1.0, 3 narrowing back.
	/// </summary>
	protected int nStateCurtain;

	/// <summary>
	/// True means the light is off; the baby sleeps only while this is true.
	/// </summary>
	protected bool bOffSwitch;

	protected float fDollSpin;

	/// <summary>
	/// Copy of eUI taken when an item is chosen, so ProcessPlayItem keeps animating that item even
	/// if eUI changes.
	/// </summary>
	protected G_Signal_Bed.BED_PLAY_UI eSelectItem;
	
	/// <summary>
	/// Starts as default(DateTime), which is DateTime.MinValue, so the first Escape press always
	/// gives a huge gap and cannot exit on its own.
	/// </summary>
	protected System.DateTime dExitClickTime;

	protected bool bEnableDream;
	/// <summary>
	/// Index into Ani_Dream of the dream now shown, or -1 when none is shown.
	/// </summary>
	protected int nPlayDream;

	protected const int nDreamPlayTime = 10*1000;

	//________________________________________________________
	void Start ()
	{

	}

	//________________________________________________________
	void OnEnable() 
	{
		// Runs on each enable, so re-entering the scene restarts the sequence; eStep NONE makes
		// the next Update run ProcessNone.
		G_Signal_Data.Instance.ePlayType = G_Signal_Data.PLAY_TYPE.SLEEPING;

		G_Signal_Bed.Instance.eStep = G_Signal_Bed.STEP_BED.NONE;

		
		nStateCurtain = 0;

		bOffSwitch = false;

		fDollSpin = 0.005f;

		Go_AniDoll.SetActive(false);
		Go_CtrDoll.SetActive(false);

		go_Gorup_Book.SetActive(false);
		go_Gorup_Orgel.SetActive(false);
		go_Gorup_Doll.SetActive(false);

		Ani_DreamBubble.gameObject.SetActive(false);
		for(int i =0;i<Ani_Dream.Length;++i)
		{
			Ani_Dream[i].gameObject.SetActive(false);
		}
		nPlayDream = -1;
		bEnableDream = false;

		G_Signal_Bed.Instance.bOnCurtain = false;
		G_Signal_Bed.Instance.bOnSwitch = false;

		// The window starts on window_b and switches to window_a when ProcessSleeping reaches its
		// wake time.
		spWindow.sprite = Resources.Load<Sprite>("4_bed/window_b");

		G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.NORMAL;
	}


	//________________________________________________________
	void ProcessNone()
	{
		// Clears the sub-step and the list selection so that input left from an earlier run is not
		// read as a blanket choice.
		G_Signal_Bed.Instance.nSubStep = 0;
		G_Signal_Common.Instance.nSelectIndex = -1;

		BT_Blanket.gameObject.SetActive(true);
		cvs_SelectBox.gameObject.SetActive(false);

		foreach(GameObject go in BlanketItem)
		{
			go.SetActive(false);
		}

		G_Signal_Bed.Instance.fBlanketPosY = -300.0f;
		// y -300 keeps the blanket off the bed until a blanket is chosen and it is placed at -220.
		Img_Blanket.GetComponent<RectTransform>().localPosition = new Vector3(0.0f,-300.0f,0.0f);

		go_Group_ETC.transform.position = new Vector3(0,-120,90);
		go_Group_BG.transform.position = new Vector3(0,0,90);
		go_Group_Bed.transform.position = new Vector3(0,0,90);

		go_Gorup_Item.SetActive(false);
		go_Gorup_Item.GetComponent<CanvasGroup>().alpha = 0.0f;
		
		// Scale 0.3 at x ±178.5 is the curtain's rest pose; the formula in ProcessSleepReady gives
		// the same value: -105 - 105*(1-0.3) = -178.5.
		go_Curtain_L.GetComponent<RectTransform>().localScale = new Vector3(0.3f,1.0f,1.0f);
		go_Curtain_L.GetComponent<RectTransform>().localPosition = new Vector3(-178.5f,330,1);
		go_Curtain_R.GetComponent<RectTransform>().localScale = new Vector3(0.3f,1.0f,1.0f);
		go_Curtain_R.GetComponent<RectTransform>().localPosition = new Vector3(178.5f,330,1);

		bc_Curtain.enabled = false;
    
		sp_BlackBG.color = new Color(1.0f,1.0f,1.0f,0.0f);
		Img_LightSwitch.sprite = Resources.Load<Sprite>("4_bed/switch_a");

		// Advances in the same frame, so the reset runs once per entry into the scene.
		G_Signal_Bed.Instance.eStep = G_Signal_Bed.STEP_BED.SELECT_BLANKET; 
	}	

	//______________________________
	void ProcessSelectBlanket()
	{
		// Sub-step 0 waits for the blanket button, and sub-step 1 waits for a pick from the list
		// it opens.
		switch(G_Signal_Bed.Instance.nSubStep)
		{
		case 0:
			if(G_Signal_Bed.Instance.eUI == G_Signal_Bed.BED_PLAY_UI.BLANKET)
			{
				BT_Blanket.gameObject.SetActive(false);
				cvs_SelectBox.gameObject.SetActive(true);
				foreach(GameObject go in BlanketItem)
				{
					go.SetActive(true);
				}
				G_Signal_Bed.Instance.nSubStep = 1;

				go_SelectBoxSub.GetComponent<RectTransform>().position = new Vector3(299.6f, -86,0);
				// Clears eUI so that one press is handled only once.
				G_Signal_Bed.Instance.eUI = G_Signal_Bed.BED_PLAY_UI.NONE;
			}
			break;
		case 1:
			if(G_Signal_Common.Instance.nSelectIndex != -1)
			{
				// Builds a four-digit resource name from the 0-based pick, e.g. index 0 gives 1
				// and "4_bed/blanket_0001", and index 11 gives 12 and "4_bed/blanket_0012".
				int nTmNum = G_Signal_Common.Instance.nSelectIndex+1;
				string sTmName = "4_bed/blanket_00";
				if(nTmNum >=10)
				{
					sTmName += nTmNum.ToString();
				}
				else
				{
					sTmName += "0"+nTmNum.ToString();
				}
				Img_Blanket.sprite = Resources.Load<Sprite>(sTmName);

				cvs_SelectBox.gameObject.SetActive(false);
				G_Signal_Bed.Instance.nSubStep = 0;

				// The blanket starts at -220; BLANKET_UP waits until the shared value reaches
				// -120.
				G_Signal_Bed.Instance.fBlanketPosY = -220.0f;
				Img_Blanket.GetComponent<RectTransform>().localPosition = new Vector3(0.0f,G_Signal_Bed.Instance.fBlanketPosY,-93.0f);

				G_Signal_Bed.Instance.eStep = G_Signal_Bed.STEP_BED.BLANKET_UP;
				G_Signal_Common.Instance.nSelectIndex = -1;
			}	
			break;
		}
	}

	//_________________________________________________
	void ProcessBlanketUp()
	{
		// This step changes fBlanketPosY only to clamp it; it mirrors the shared value onto the
		// image each frame until the value reaches -120.
		Img_Blanket.GetComponent<RectTransform>().localPosition = new Vector3(0.0f,G_Signal_Bed.Instance.fBlanketPosY,-93.0f);
		if(G_Signal_Bed.Instance.fBlanketPosY >= -120.0f)
		{
			G_Signal_Bed.Instance.fBlanketPosY = -120.0f;
			Img_Blanket.GetComponent<RectTransform>().localPosition = new Vector3(0.0f,-120.0f,-93.0f);
			fMoveY = 0.0f;
			// Starts the 800 ms pause that ProcessSleepIntro waits through before scrolling.
			dDelayCtr = System.DateTime.Now;		
			G_Signal_Bed.Instance.nSubStep = 0;
			G_Signal_Bed.Instance.eStep = G_Signal_Bed.STEP_BED.SLEEP_INTRO;
		}
	}
	
	//_________________________________________________
	void ProcessSleepIntro()
	{
		switch(G_Signal_Bed.Instance.nSubStep)
		{
		case 0:
			System.TimeSpan diffDelay = System.DateTime.Now - dDelayCtr;
			if(diffDelay.TotalMilliseconds >= 800)
			{
				G_Signal_Bed.Instance.nSubStep = 1;
			}
			break;
		case 1:
			// Scrolls the background 0.7 per frame and the bed and extras at 0.8 of that, for a
			// layered look; reaching -75 takes 108 frames.
			fMoveY -= 0.7f;
			go_Group_BG.transform.position = new Vector3(0,fMoveY,90);
			float fTm = fMoveY *0.8f;
			go_Group_ETC.transform.position = new Vector3(0,fTm-120.0f,90);
			go_Group_Bed.transform.position = new Vector3(0,fTm,90);
			if(fMoveY <= -75.0f)
			{
				// Snaps to the exact end values: BG -75, bed 0.8*-75 = -60, extras -60-120 = -180.
				go_Group_ETC.transform.position = new Vector3(0.0f,-180,90);
				go_Group_Bed.transform.position = new Vector3(0.0f,-60,90);
				go_Group_BG.transform.position = new Vector3(0.0f,-75,90);

				fMoveY = 0.0f;
				dDelayCtr = System.DateTime.Now;
				G_Signal_Bed.Instance.nSubStep = 2;
			}
			break;
		case 2:
			diffDelay = System.DateTime.Now - dDelayCtr;
			if(diffDelay.TotalMilliseconds >= 1000)
			{
				G_Signal_Bed.Instance.nSubStep = 0;
				G_Signal_Bed.Instance.eStep = G_Signal_Bed.STEP_BED.SELECT_ITEM;
			}
			break;
		}
	}

	//__________________________________________________________	
	void ProcessSelectItem()
	{
		switch(G_Signal_Bed.Instance.nSubStep)
		{
		case 0:
			go_Gorup_Item.SetActive(true);
			go_Gorup_Item.GetComponent<CanvasGroup>().alpha = 0.0f;
			G_Signal_Bed.Instance.nSubStep = 1;
			break;
		case 1:
			// Fades the item menu in at 0.02 per frame, about 50 frames from 0 to 1.
			go_Gorup_Item.GetComponent<CanvasGroup>().alpha += 0.02f;
			if(go_Gorup_Item.GetComponent<CanvasGroup>().alpha >= 1.0f)
			{
				go_Gorup_Item.GetComponent<CanvasGroup>().alpha = 1.0f;
				G_Signal_Bed.Instance.nSubStep = 2;
			}
			break;

		case 2:
			bool bTmCheck = false;
			// eUI is not cleared here, so while it stays DOLL this case repeats each frame, fading
			// the menu out before the doll appears; book and music box commit in the frame they
			// are picked.
			switch(G_Signal_Bed.Instance.eUI)
			{
			case G_Signal_Bed.BED_PLAY_UI.BOOK:
				fTmPosY = -334.0f;
				Go_AniBook.GetComponent<RectTransform>().position = new Vector3(-261.0f,-334.0f,-6.0f);
				go_Gorup_Book.SetActive(true);

				bTmCheck = true;
				break;
			case G_Signal_Bed.BED_PLAY_UI.ORGER:
				fTmPosX = 510.0f;
				Go_AniOrgel.GetComponent<RectTransform>().position = new Vector3(510.0f,-68.0f,-6.0f);
				go_Gorup_Orgel.SetActive(true);

				bTmCheck = true;
				break;
			case G_Signal_Bed.BED_PLAY_UI.DOLL:
				go_Gorup_Doll.SetActive(true);
				go_Gorup_Item.GetComponent<CanvasGroup>().alpha -= 0.02f;
				if(go_Gorup_Item.GetComponent<CanvasGroup>().alpha <= 0.0f)
				{
					Go_AniDoll.SetActive(true);
					fTmPosY = 340.0f;
					Go_AniDoll.GetComponent<RectTransform>().position = new Vector3(0,fTmPosY,-6.0f);
					bTmCheck = true;
				}
				break;
			}
			if(bTmCheck)
			{
				go_Gorup_Item.SetActive(false);
				// Clears the end flag so that a finish signal left from an earlier item cannot end
				// this one at once.
				G_Signal_Bed.Instance.bPlayItemEnd = false;
				G_Signal_Bed.Instance.nSubStep = 0;
				dDelayCtr = System.DateTime.Now;
				// dDelayCtr, set just above, starts the 20 s limit on item play.
				eSelectItem = G_Signal_Bed.Instance.eUI;
				G_Signal_Bed.Instance.eStep = G_Signal_Bed.STEP_BED.PLAY_ITEM;
			}
			break;
		}
	}

	//____________________________________________________
	void ProcessPlayItem()
	{
		switch(eSelectItem)
		{
		case G_Signal_Bed.BED_PLAY_UI.BOOK:
			switch(G_Signal_Bed.Instance.nSubStep)	
			{
			case 0:
				// The book rises 2 per frame from -334 to -120, in 107 frames.
				fTmPosY += 2.0f;
				if(fTmPosY  >= -120)
				{
					fTmPosY = -120.0f;
					G_Signal_Bed.Instance.nSubStep = 1;
				}
				Go_AniBook.GetComponent<RectTransform>().position = new Vector3(-261.0f,fTmPosY,-6.0f);
				break;

			case 1:
				break;
			}
			break;
		case G_Signal_Bed.BED_PLAY_UI.ORGER:
			switch(G_Signal_Bed.Instance.nSubStep)	
			{
			case 0:
				// The music box slides left 2 per frame from 510 to 270, in 120 frames.
				fTmPosX -= 2.0f;
				if(fTmPosX  <= 270)
				{
					fTmPosX = 270.0f;
					G_Signal_Bed.Instance.nSubStep = 1;
				}
				Go_AniOrgel.GetComponent<RectTransform>().position = new Vector3(fTmPosX,-68.0f,-6.0f);
				break;
				
			case 1:
				break;
			}
			break;
		case G_Signal_Bed.BED_PLAY_UI.DOLL:
			switch(G_Signal_Bed.Instance.nSubStep)	
			{
			case 0:
				// The doll drops 1.5 per frame from 340 to 85, in 170 frames, then the animated
				// doll is swapped for the controllable one at the same height.
				fTmPosY -= 1.5f;
				if(fTmPosY  <= 85)
				{
					fTmPosY = 85.0f;
					Go_AniDoll.SetActive(false);
					Go_CtrDoll.SetActive(true);
					Go_CtrDoll.GetComponent<RectTransform>().localPosition = new Vector3(0.0f,fTmPosY,-1);
					G_Signal_Bed.Instance.nSubStep = 1;
				}
				Go_AniDoll.GetComponent<RectTransform>().position = new Vector3(0,fTmPosY,1);

				break;
			case 1:
				break;
			case 2:
				break;
			}
			break;
		}

		System.TimeSpan diffDelay = System.DateTime.Now - dDelayCtr;
		// Play ends when the item reports it is done or after 20 s, whichever comes first.
		if((G_Signal_Bed.Instance.bPlayItemEnd) || (diffDelay.TotalMilliseconds >= 20*1000))
		{
			// 0.3 is the curtain's rest scale, so SLEEP_READY starts with the curtain at rest.
			fTmScale = 0.3f;
			G_Signal_Bed.Instance.nSubStep = 0;
			go_Gorup_Book.SetActive(false);
			go_Gorup_Orgel.SetActive(false);
			go_Gorup_Doll.SetActive(false);
			bc_Curtain.enabled = true;
			dDelayCtr = System.DateTime.Now;
			G_Signal_Bed.Instance.fBlanketPosY = -120.0f;
			G_Signal_Bed.Instance.eUI = G_Signal_Bed.BED_PLAY_UI.NONE;
			G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.SLEEPY;
			G_Signal_Bed.Instance.eStep = G_Signal_Bed.STEP_BED.SLEEP_READY;
		}
	}

	//__________________________________________________	
	void ProcessSleepReady()
	{
		// A curtain tap counts only at rest (0→1) or fully widened (2→3); taps during motion are
		// consumed and ignored.
		if(G_Signal_Bed.Instance.eUI == G_Signal_Bed.BED_PLAY_UI.CURTAIN)
		{
			if(nStateCurtain == 0)
			{
				nStateCurtain = 1;
			}
			else if(nStateCurtain == 2)
			{
				nStateCurtain = 3;
			}
			G_Signal_Bed.Instance.eUI = G_Signal_Bed.BED_PLAY_UI.NONE;
		}

		if(nStateCurtain == 1)
		{
			// Widening at 0.02 per frame takes 35 frames from 0.3 to 1.0; the time stamp at 1.0
			// starts the sleep countdown.
			fTmScale += 0.02f;
			if(fTmScale >= 1.0f)
			{
				fTmScale= 1.0f;
				dDelayCtr = System.DateTime.Now;
				nStateCurtain = 2;
			}
		}
		else if(nStateCurtain == 3)
		{
			fTmScale -= 0.02f;
			if(fTmScale <= 0.3f)
			{
				fTmScale = 0.3f;
				nStateCurtain = 0;
			}
		}
		
		go_Curtain_L.GetComponent<RectTransform>().localScale = new Vector3(fTmScale,1.0f,1.0f);
		// Position follows scale, e.g. scale 1.0 gives x -105 and scale 0.3 gives -178.5; the
		// right curtain mirrors this.
		go_Curtain_L.GetComponent<RectTransform>().localPosition = new Vector3(-105.0f-105.0f*(1.0f-fTmScale),330,1);
		
		go_Curtain_R.GetComponent<RectTransform>().localScale = new Vector3(fTmScale,1.0f,1.0f);
		go_Curtain_R.GetComponent<RectTransform>().localPosition = new Vector3(105.0f+105.0f*(1.0f-fTmScale),330,1);

		if(G_Signal_Bed.Instance.eUI == G_Signal_Bed.BED_PLAY_UI.LIGHT)
		{
			bOffSwitch = !bOffSwitch;
			if(!bOffSwitch)
			{
				sp_BlackBG.color = new Color(1.0f,1.0f,1.0f,0.0f);
				Img_LightSwitch.sprite = Resources.Load<Sprite>("4_bed/switch_a");
			}
			else
			{
				sp_BlackBG.color = new Color(1.0f,1.0f,1.0f,0.3f);
				Img_LightSwitch.sprite = Resources.Load<Sprite>("4_bed/switch_b");
			}
			// Each light toggle restarts the one-second sleep countdown checked at the end of this
			// method.
			dDelayCtr = System.DateTime.Now;
			G_Signal_Bed.Instance.eUI = G_Signal_Bed.BED_PLAY_UI.NONE;
		}

		// Reports the curtain as usable (bOnCurtain true) in all states but fully widened.
		if(nStateCurtain == 2)
		{
			G_Signal_Bed.Instance.bOnCurtain = false;
		}
		else
		{
			G_Signal_Bed.Instance.bOnCurtain = true;
		}

		G_Signal_Bed.Instance.bOnSwitch = !bOffSwitch;
		switch(G_Signal_Bed.Instance.nSubStep)
		{
		case 0:
			Img_Blanket.GetComponent<RectTransform>().localPosition = new Vector3(0.0f,G_Signal_Bed.Instance.fBlanketPosY,-93.0f);

			// The blanket is judged only when it is not held: let go at -100 or higher it starts
			// the blanket reaction, and below -160 it is clamped to -160.
			if(!G_Signal_Bed.Instance.bBlanketClick)
			{
				if(G_Signal_Bed.Instance.fBlanketPosY >= -100.0f)
				{
					// Setting 100 keeps the value out of the ≥ -100 test once sub-step 0 runs
					// again; the shake ends by setting it back to -120.
					G_Signal_Bed.Instance.fBlanketPosY = 100.0f;
					fMoveY = 0.0f;
					dDelayCtr = System.DateTime.Now;
					dSubCtr = System.DateTime.Now;
					// nBabySpecialCtr counts the reaction's stages from 1 to 7 for other code to
					// read.
					G_Signal_Common.Instance.nBabySpecialCtr = 1;
					G_Signal_Bed.Instance.nSubStep = 1;
				}
				else if(G_Signal_Bed.Instance.fBlanketPosY < -160.0f)
				{
					G_Signal_Bed.Instance.fBlanketPosY = -160.0f;
				}

				Img_Blanket.GetComponent<RectTransform>().localPosition = new Vector3(0.0f,G_Signal_Bed.Instance.fBlanketPosY,-93.0f);
			}
			break;
		case 1:
			// Sub-step 1 waits one second, then sub-step 2 plays a timed sequence in 200 ms slots.
			System.TimeSpan diffSub = System.DateTime.Now - dSubCtr;
			if(diffSub.TotalMilliseconds >= 1000.0f)
			{
				dDelayCtr = System.DateTime.Now;
				dSubCtr = System.DateTime.Now;
				G_Signal_Bed.Instance.nSubStep = 2;
			}
			break;
		case 2:
			System.TimeSpan diffDelay = System.DateTime.Now - dSubCtr;
			// Each 200 ms slot offsets the blanket by 5 units in a set direction, then at
			// 1200–1600 ms it jumps to -10 and back to -120 while the stage counter advances.
			if(diffDelay.TotalMilliseconds <= 200.0f)
			{
				Img_Blanket.GetComponent<RectTransform>().localPosition = new Vector3(0.0f,G_Signal_Bed.Instance.fBlanketPosY-5.0f,-93.0f);
			}
			else if(diffDelay.TotalMilliseconds <= 400)
			{
				Img_Blanket.GetComponent<RectTransform>().localPosition = new Vector3(-5.0f,G_Signal_Bed.Instance.fBlanketPosY,-93.0f);
			}
			else if(diffDelay.TotalMilliseconds <= 600)
			{
				Img_Blanket.GetComponent<RectTransform>().localPosition = new Vector3(0.0f,G_Signal_Bed.Instance.fBlanketPosY+5.0f,-93.0f);
			}
			else if(diffDelay.TotalMilliseconds <= 800)
			{
				Img_Blanket.GetComponent<RectTransform>().localPosition = new Vector3(-5.0f,G_Signal_Bed.Instance.fBlanketPosY-5.0f,-93.0f);
			}
			else if(diffDelay.TotalMilliseconds <= 1000)
			{
				Img_Blanket.GetComponent<RectTransform>().localPosition = new Vector3(5.0f,G_Signal_Bed.Instance.fBlanketPosY,-93.0f);
			}
			else if(diffDelay.TotalMilliseconds <= 1200)
			{
				Img_Blanket.GetComponent<RectTransform>().localPosition = new Vector3(0.0f,G_Signal_Bed.Instance.fBlanketPosY,-93.0f);
				G_Signal_Common.Instance.nBabySpecialCtr = 2;
			}
			else if(diffDelay.TotalMilliseconds <= 1400)
			{
				G_Signal_Bed.Instance.fBlanketPosY = -10.0f;
				Img_Blanket.GetComponent<RectTransform>().localPosition = new Vector3(0.0f,G_Signal_Bed.Instance.fBlanketPosY,-93.0f);
				G_Signal_Common.Instance.nBabySpecialCtr = 3;
			}
			else if(diffDelay.TotalMilliseconds <= 1600)
			{
				G_Signal_Bed.Instance.fBlanketPosY = -120.0f;
				Img_Blanket.GetComponent<RectTransform>().localPosition = new Vector3(0.0f,G_Signal_Bed.Instance.fBlanketPosY,-93.0f);
				G_Signal_Common.Instance.nBabySpecialCtr = 4;
			}
			else if(diffDelay.TotalMilliseconds <= 1800)
			{
				G_Signal_Common.Instance.nBabySpecialCtr = 5;
			}
			else if(diffDelay.TotalMilliseconds <= 2000)
			{
				G_Signal_Common.Instance.nBabySpecialCtr = 6;
			}
			else
			{
				G_Signal_Bed.Instance.fBlanketPosY = -120.0f;
				Img_Blanket.GetComponent<RectTransform>().localPosition = new Vector3(0.0f,G_Signal_Bed.Instance.fBlanketPosY,-93.0f);
				// Resetting dDelayCtr here also holds off sleep for one second after the reaction
				// ends.
				dDelayCtr = System.DateTime.Now;
				G_Signal_Bed.Instance.nSubStep = 0;
				G_Signal_Common.Instance.nBabySpecialCtr = 7;
			}
			break;
		}

		// The baby sleeps only when the curtain is fully widened, the light is off and one second
		// has passed since the last of those changes or any blanket reset.
		if(nStateCurtain == 2 && bOffSwitch)
		{
			System.TimeSpan diffTm = System.DateTime.Now - dDelayCtr;
			if(diffTm.TotalMilliseconds >= 1000.0f)
			{
				G_Signal_Common.Instance.eBabyStateAdd = G_Signal_Data.PLAY_TYPE.SLEEPING;
				bEnableDream = false;
				dDelayCtr = System.DateTime.Now;
				G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.SLEEPING;
				G_Signal_Bed.Instance.eStep = G_Signal_Bed.STEP_BED.SLEEPING;
			}
		}
	}

	//__________________________
	void ProcessSleeping()
	{
		// All timing in this step counts from the moment SLEEPING began.
		System.TimeSpan diffTm = System.DateTime.Now - dDelayCtr;

		float fTmRotate = 0.0f;
		// The minute hand turns once every 500 ms; z falls from 360 toward 0, so it turns
		// clockwise.
		fTmRotate = 360.0f - 360.0f*((float)(diffTm.TotalMilliseconds%(500.0f))/500.0f);
		  
		go_Clock_Min.transform.rotation = Quaternion.Euler(0, 0, fTmRotate);

		// The hour hand turns once over 10 s from 90 degrees, e.g. at 5000 ms 90-180 = -90,
		// wrapped to 270.
		fTmRotate= 90.0f- 360.0f*((float)(diffTm.TotalMilliseconds)/10000.0f);

		// One wrap is enough because before the 10 s exit the angle stays between 90 and -270.
		if(fTmRotate < 0.0f)
		{
			fTmRotate += 360.0f;
		}

		go_Clock_Hour.transform.rotation = Quaternion.Euler(0, 0, fTmRotate);

		if(!bEnableDream)
		{
			// The dream bubble appears at 1 s and a dream animation at 2 s; nPlayDream of -1
			// ensures one start.
			if(diffTm.TotalMilliseconds >= 1000.0f)
			{
				Ani_DreamBubble.gameObject.SetActive(true);
				Ani_DreamBubble.Play("dream_bubble");

				bEnableDream = true;
			}
		}
		else
		{
			if(diffTm.TotalMilliseconds >= 2000.0f)
			{
				if(nPlayDream == -1)
				{
					nPlayDream = Random.Range(0,1);
					Ani_Dream[nPlayDream].gameObject.SetActive(true);
					switch(nPlayDream)
					{
					case 0:
						Ani_Dream[nPlayDream].Play("Ani_Dream_a");
						break;
					case 1:
						Ani_Dream[nPlayDream].Play("Ani_Dream_b");
						break;
					case 2:
						Ani_Dream[nPlayDream].Play("Ani_Dream_c");
						break;
					}
				}
			}
		}


		// After 10 s the clock hands go back to rest and the step hands over to waking.
		if(diffTm.TotalMilliseconds >= 10000.0f)
		{
			go_Clock_Min.transform.rotation = Quaternion.Euler(0, 0, 0);
			go_Clock_Hour.transform.rotation = Quaternion.Euler(0, 0, 90);

			Ani_DreamBubble.gameObject.SetActive(false);
			// nPlayDream is set at 2000 ms; a frame stall from under 1000 ms to 10000 ms leaves it
			// at -1, with no dream shown to hide.
			if(nPlayDream != -1)
				Ani_Dream[nPlayDream].gameObject.SetActive(false);
			nPlayDream = -1;
			G_Signal_Common.Instance.nBabySpecialCtr = 0;
			G_Signal_Bed.Instance.nSubStep = 0;

			G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.SLEEPY;
			dDelayCtr = System.DateTime.Now;
			// State 3 makes ProcessWake narrow the curtain back to rest.
			nStateCurtain = 3;

			spWindow.sprite = Resources.Load<Sprite>("4_bed/window_a");

			G_Signal_Common.Instance.eBabyStateAdd = G_Signal_Data.PLAY_TYPE.SLEEPING;
			G_Signal_Bed.Instance.eStep = G_Signal_Bed.STEP_BED.WAKE;
		}
	}

	//_______________________
	void ProcessWake()
	{
		switch(G_Signal_Bed.Instance.nSubStep) 
		{
		case 0:
			// The curtain narrows at 0.02 per frame, 35 frames from 1.0 to 0.3; the 3 s wait runs
			// at the same time.
			if(nStateCurtain == 3)
			{
				fTmScale -= 0.02f;
				if(fTmScale <= 0.3f)
				{
					fTmScale = 0.3f;
					nStateCurtain = 0;
				}
				
				go_Curtain_L.GetComponent<RectTransform>().localScale = new Vector3(fTmScale,1.0f,1.0f);
				go_Curtain_L.GetComponent<RectTransform>().localPosition = new Vector3(-105.0f-105.0f*(1.0f-fTmScale),330,1);
				
				go_Curtain_R.GetComponent<RectTransform>().localScale = new Vector3(fTmScale,1.0f,1.0f);
				go_Curtain_R.GetComponent<RectTransform>().localPosition = new Vector3(105.0f+105.0f*(1.0f-fTmScale),330,1);
			}

			// The light comes back on in the first wake frame.
			if(bOffSwitch)
			{
				sp_BlackBG.color = new Color(1.0f,1.0f,1.0f,0.0f);
				Img_LightSwitch.sprite = Resources.Load<Sprite>("4_bed/switch_a");
				bOffSwitch = false;
			}

			System.TimeSpan diffTm = System.DateTime.Now - dDelayCtr;
			// Wake mood changes by time: NORMAL after 3 s, HAPPY 1 s later, and the scene ends 3 s
			// after that.
			if(diffTm.TotalMilliseconds >= 3000.0f)
			{
				dDelayCtr = System.DateTime.Now;
				G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.NORMAL;

				G_Signal_Bed.Instance.nSubStep = 1;
			}
			break;

		case 1:
			diffTm = System.DateTime.Now - dDelayCtr;
			if(diffTm.TotalMilliseconds >= 1000.0f)
			{
				dDelayCtr = System.DateTime.Now;
				G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.HAPPY;
				
				G_Signal_Bed.Instance.nSubStep = 2;
			}
			break;

		case 2:
			diffTm = System.DateTime.Now - dDelayCtr;
			if(diffTm.TotalMilliseconds >= 3000.0f)
			{
				G_Signal_Bed.Instance.eStep =G_Signal_Bed.STEP_BED.OUTTRO;
			}
			break;
		}
	}

	//______________________
	void ProcessOuttro()
	{
        // Reached after the 7 s wake sequence; it does the same as the double Escape exit in
        // CheckExit.
        Application.LoadLevel(1);
        G_CtrAdmom.Instance.ShowAD();
    }

    //__________________________
	protected void CheckExit()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// The stamp is updated on every press, so an exit needs two presses no more than 1000
			// ms apart.
			System.TimeSpan diffTime = System.DateTime.Now - dExitClickTime;
			dExitClickTime = System.DateTime.Now;
			if(diffTime.TotalMilliseconds <=1000)
			{
                Application.LoadLevel(1);
                G_CtrAdmom.Instance.ShowAD();
            }
		}
	}
	
	//_______________________________________
	void Update()
	{
		// Loads the bed music only while no clip is set, so it starts once and then loops.
		if(Audio_BGM.clip == null)
		{
			Audio_BGM.clip = Resources.Load<AudioClip>("0_sound/BGM/bgm_bed");
			Audio_BGM.loop = true;
			Audio_BGM.Play();
		}

		// Exactly one Process method runs per frame; a step that changes eStep takes effect on the
		// next frame.
		switch(G_Signal_Bed.Instance.eStep)
		{
		case G_Signal_Bed.STEP_BED.NONE:
			ProcessNone();
			break;
		case G_Signal_Bed.STEP_BED.SELECT_BLANKET:
			ProcessSelectBlanket();
			break;
		case G_Signal_Bed.STEP_BED.BLANKET_UP:
			ProcessBlanketUp();
			break;
		case G_Signal_Bed.STEP_BED.SLEEP_INTRO:
			ProcessSleepIntro();
			break;
		case G_Signal_Bed.STEP_BED.SELECT_ITEM:
			ProcessSelectItem();
			break;
		case G_Signal_Bed.STEP_BED.PLAY_ITEM:
			ProcessPlayItem();
			break;
		case G_Signal_Bed.STEP_BED.SLEEP_READY:
			ProcessSleepReady();
			break;
		case G_Signal_Bed.STEP_BED.SLEEPING:
			ProcessSleeping();
			break;
		case G_Signal_Bed.STEP_BED.WAKE:
			ProcessWake();
			break;
		case G_Signal_Bed.STEP_BED.OUTTRO:
			ProcessOuttro();
			break;
		}
		// Runs after the step dispatch in every frame, whatever the step.
		CheckExit();
	}
}
