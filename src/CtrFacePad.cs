/*
 * Runs a pad through a drag-and-drop sequence driven by nStep in Update. The pad follows the
 * pointer until its trigger meets a Fever-tagged collider. It then attaches to that spot and
 * raises bSetPad, which starts CtrFever's fade. When CtrFever raises bEndFever, the pad builds and
 * opens a bin. The first grab turns the pad into a masked tissue that the user drags to the bin.
 * Once the bin's trigger raises bPadBinInput, the tissue slides in, the bin closes, and the pad
 * destroys itself after the bin stops moving.
 */
using UnityEngine;

public class CtrFacePad : MonoBehaviour
{
	public int nPadIndex;
	public GameObject goBinParent;
	public Process_Guide_Hospital CtrGuid;
	
	/// <summary>
	/// Stage counter read by Update: 0 follows the pointer, 1 sits on the fever spot, 2 can be
	/// dragged, 3 slides into the bin, 4 waits for the bin to close.
	/// </summary>
	protected int nStep;
	/// <summary>
	/// Last head state applied in step 1; -1 makes the first pass apply one.
	/// </summary>
	protected int nBeforeHaed;
	/// <summary>
	/// True between mouse down and up in step 2, so the pad follows the pointer only while held.
	/// </summary>
	protected bool bClick;
	/// <summary>
	/// Guards the one-time conversion into a masked tissue in OnMouseDown; cleared when step 2
	/// begins.
	/// </summary>
	protected bool bFlag;
	
	protected GameObject goBin;
	protected System.DateTime dtCtrTime;
	
	/// <summary>
	/// Start and end of the tissue's slide into the bin, set when step 3 begins.
	/// </summary>
	protected Vector3 vecStartPos_PadBin;
	protected Vector3 vecEndPos_PadBin;
	
	protected UnityEngine.UI.Image imgSub;
	
	//==================================================================
	// : Start
	//==================================================================
	void Start()
	{

	}
	
	void OnEnable()
	{
		nStep = 0;
		nBeforeHaed = -1;
		bClick = false;
		bFlag = false;
		
		// The pad appears under the pointer at z 0.
		Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		v3.z = 0.0f;
		transform.position = v3;
		
		// Clears any earlier pad signal; CtrFever leaves its waiting step only once this becomes
		// true again.
		G_Signal_Hospital.Instance.bSetPad = false;
	}
	
	void OnMouseDown()
	{
		// Clicks count only while the pad waits to be taken to the bin.
		if(nStep != 2)
			return;
		
		if(!bFlag)
		{
			// The first grab turns the pad into a near-transparent Mask holder with a tissue
			// child, so the child is clipped to the 102 by 92 box; the Tissue tag is what
			// CtrPadBin's trigger checks for.
			gameObject.AddComponent<UnityEngine.UI.Mask>();
			
			GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Black");
			GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.01f);
			GetComponent<RectTransform>().sizeDelta = new Vector3(102.0f, 92.0f);
			tag = "Tissue";
			
			GameObject goSub = new GameObject("Tissue");
			goSub.AddComponent<UnityEngine.UI.Image>();
			goSub.AddComponent<RectTransform>();
			goSub.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("3_diaper/tissue_b");
			goSub.GetComponent<RectTransform>().sizeDelta = new Vector3(102.0f, 92.0f);
			goSub.transform.parent = transform;
			goSub.transform.localPosition = new Vector3(0.0f, 0.0f);
			
			bFlag = true;
		}
		
		bClick = true;

	}
	
	void OnMouseUp()
	{
		bClick = false;
	}

	//==================================================================
	// : 쓰레기통
	//==================================================================
	protected void Make_Bin()
	{
		goBin = new GameObject("Bin");
		goBin.AddComponent<RectTransform>();
		goBin.AddComponent<UnityEngine.UI.Image>();
		goBin.AddComponent<BoxCollider2D>();
		// CtrPadBin's OnEnable runs as it is added, placing the bin at its closed position and
		// clearing bPadBinInput.
		goBin.AddComponent<CtrPadBin>();
		goBin.AddComponent<Rigidbody2D>();
		
		goBin.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("3_diaper/bin_a");
		goBin.GetComponent<RectTransform>().sizeDelta = new Vector3(182.0f, 208.0f);
		goBin.GetComponent<BoxCollider2D>().size = new Vector2(182.0f, 208.0f);
		goBin.GetComponent<BoxCollider2D>().isTrigger = true;
		goBin.GetComponent<Rigidbody2D>().angularDrag = 0.0f;
		goBin.GetComponent<Rigidbody2D>().gravityScale = 0.0f;
		goBin.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezeTranslation;
		
		// Assigning transform.parent keeps the world position, so the bin stays at the closed
		// position set when CtrPadBin was added.
		goBin.transform.parent = goBinParent.transform;
	}

	//==================================================================
	// : Update
	//==================================================================
	void Update()
	{
		switch(nStep)
		{
		case 0 :
			{
				Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				v3.z = 0.0f;
				// The 20-unit drop keeps the pad slightly below the pointer while it is carried.
				v3.y += -20.0f;
				transform.position = v3;
			}
			break;
			
		case 1 :
			{
				// The position and sprite are updated only when the head state changes, so
				// Resources.Load runs once per change rather than every frame.
				if(nBeforeHaed != G_Signal_Common.Instance.nHeadState)
				{
					// With nPadIndex 0 and head state 2 this gives 8_hospital/pad_0001U; state 0
					// keeps the name without a suffix. The positions below are local to the fever
					// spot, which is now the parent.
					string strDirection = "8_hospital/pad_000" + (nPadIndex + 1).ToString();
					
					switch(G_Signal_Common.Instance.nHeadState)
					{
					case 0 :
						{
							transform.localPosition = new Vector3(0.0f, -40.0f);
						}
						break;
						
					case 1 :
						{
							transform.localPosition = new Vector3(10.0f, -40.0f);
							strDirection += "L";
						}
						break;
						
					case 2 :		
						{
							transform.localPosition = new Vector3(0.0f, -45.0f);
							strDirection += "U";
						}
						break;
						
					case 3 :
						{
							transform.localPosition = new Vector3(0.0f, -30.0f);
							strDirection += "D";
						}
						break;
						
					case 4 :
						{
							transform.localPosition = new Vector3(-10.0f, -40.0f);
							strDirection += "R";
						}
						break;
					}
					
					GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>(strDirection);
					nBeforeHaed = G_Signal_Common.Instance.nHeadState;
				}
				
				// CtrFever sets bEndFever once its fade reaches zero.
				if(G_Signal_Hospital.Instance.bEndFever)
				{
					G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.SLEEPY;
					
					Make_Bin();
					goBin.GetComponent<CtrPadBin>().OpenBin();
					
					CtrGuid.SetActiveImg(transform.position, new Vector3(320.0f, -130.0f));
					
					G_Signal_Hospital.Instance.bEndFever = false;
					
					// The collider was disabled on attach; enabling it again lets the mouse grab
					// the pad and lets the bin's trigger detect it.
					GetComponent<BoxCollider2D>().enabled = true;
					bFlag = false;
					nStep = 2;
				}
			}
			break;
			
		case 2 :
			{
				if(bClick)
				{
                    CtrGuid.SetUnActive();

					Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					v3.z = 0.0f;
					transform.position = v3;
				}
				
				// Set by the bin's trigger when the Tissue-tagged pad enters it.
				if(G_Signal_Hospital.Instance.bPadBinInput)
				{
					Vector3 vecTemp = goBin.transform.position;
					vecTemp.y += 100;
					transform.position = vecTemp;
					
					// Index 0 is this object's own Image; index 1 is the tissue child made on the
					// first click.
					imgSub = GetComponentsInChildren<UnityEngine.UI.Image>()[1];
					
					vecStartPos_PadBin = vecTemp;
					// The child slides 100 units down, from 100 above the bin to the bin's own
					// position.
					vecEndPos_PadBin = new Vector3(vecTemp.x, vecTemp.y - 100.0f);
					dtCtrTime = System.DateTime.Now;
					nStep = 3;
				}
			}
			break;
			
		case 3 :
			{
				imgSub.transform.position = G_Function.Instance.MoveObj(dtCtrTime, vecStartPos_PadBin, vecEndPos_PadBin, 700);
				
				// The step advances only once MoveObj returns exactly the end point.
				if(imgSub.transform.position == vecEndPos_PadBin)
				{
					goBin.GetComponent<CtrPadBin>().CloseBine();
					nStep = 4;
				}
			}
			break;
			
		case 4 :
			{
				// The pad is destroyed only after the bin's slide back to the closed position has
				// finished.
				if(!goBin.GetComponent<CtrPadBin>().GetActionState())
					DestroyObject(gameObject);
			}
			break;
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		// Only a pad still being carried can attach; contacts in later steps are ignored.
		if(nStep == 0)
		{
			if(other.tag == "Fever")
			{
				// As a child of the fever spot, the pad moves with it when CtrFever repositions on
				// head turns.
				transform.parent = other.transform;
				transform.localPosition = new Vector3(0.0f, -40.0f);
				GetComponent<BoxCollider2D>().enabled = false;
				DestroyObject(GetComponent<Rigidbody2D>());
				
				// Its own Canvas with override sorting draws the pad above other UI, at order 10
				// on the UI layer.
				Canvas canvas = gameObject.AddComponent<Canvas>();
				canvas.overrideSorting = true;
				canvas.sortingLayerName = "UI";
				canvas.sortingOrder = 10;
				
				G_Signal_Hospital.Instance.bSetPad = true;
				
				nStep = 1;
			}
		}
	}
}
