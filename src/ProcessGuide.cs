/*
 * Shows hints for the bed-time steps read from G_Signal_Bed: either a sprite animation at a fixed
 * spot or an image slid between two points a set number of times. Update runs the hint routine for
 * the current step, then advances both hints. A hint shows at once on entering a step and again 5
 * seconds after it ends. When G_Signal_Bed's step or sub-step differs from the one recorded at
 * hint start, both hints are hidden and the wait restarts.
 */
using UnityEngine;

using UnityEngine.UI;

public class ProcessGuide : MonoBehaviour
{
	public GameObject AniGuide;
	public Image ImgGuide;

	/// <summary>
	/// True after enabling or a step change, so the next step routine shows its hint at once
	/// instead of waiting 5 seconds.
	/// </summary>
	protected bool bFirst;
	/// <summary>
	/// When the current hint was shown. dtDelay marks when the last hint ended and the 5-second
	/// wait began.
	/// </summary>
	protected System.DateTime dtEnable;
	protected System.DateTime dtDelay;

	protected struct GuideImgCtr
	{
		public bool bEnable;
		public Vector3 vStart;
		public Vector3 vTarget;
		public Vector3 vNow;
		public int nLoopCount;
		public int nNowLoop;
		public System.DateTime dtStart;
		public int nPlayTime;
	}
	protected GuideImgCtr tImgCtr;

	/// <summary>
	/// The guide's own SLEEP_READY progress: 0 is the curtain hint, 1 is the switch hint, and -1
	/// means no hint is showing.
	/// </summary>
	protected int nSubStep;
	/// <summary>
	/// The bed step and sub-step recorded when a hint was shown. Update compares them with
	/// G_Signal_Bed to cancel stale hints.
	/// </summary>
	protected G_Signal_Bed.STEP_BED eActionStep;
	protected int nActionSubStep;

	// Use this for initialization
	void Start()
	{
		Init();
	}

	private void Init()
	{
		bFirst = true;
		AniGuide.GetComponent<SpriteRenderer>().enabled = false;
		dtEnable = System.DateTime.Now;

		eActionStep = G_Signal_Bed.STEP_BED.NONE;
		nActionSubStep = 0;
	}

	void OnEnable()
	{
		Init();
	}

	/// <summary>
	/// Records the current bed step and sub-step, so Update hides this animation once either one
	/// changes.
	/// </summary>
	protected void SetActiveGAni(Vector3 vPos)
	{
		AniGuide.transform.position = vPos;
		AniGuide.GetComponent<SpriteRenderer>().enabled = true;

		eActionStep = G_Signal_Bed.Instance.eStep;
		nActionSubStep = G_Signal_Bed.Instance.nSubStep;
		dtEnable = System.DateTime.Now;
	}

	/// <summary>
	/// ProcessGImg divides nPlayTime by nLoopCount, so 2000 and 2 give two slides of 1000 ms each.
	/// </summary>
	protected void SetActiveGImg(Vector3 vStartPos, Vector3 vTargetPos, int nPlayTime, int nLoopCount = 0)
	{
		tImgCtr.bEnable = true;
		tImgCtr.vStart = vStartPos;
		tImgCtr.vTarget = vTargetPos;
		tImgCtr.vNow = vStartPos;
		tImgCtr.nLoopCount = nLoopCount;
		tImgCtr.nNowLoop = 0;
		tImgCtr.dtStart = System.DateTime.Now;
		tImgCtr.nPlayTime = nPlayTime;

		ImgGuide.gameObject.active = true;
		ImgGuide.transform.localPosition = tImgCtr.vStart;

		dtEnable = System.DateTime.Now;

		eActionStep = G_Signal_Bed.Instance.eStep;
		nActionSubStep = G_Signal_Bed.Instance.nSubStep;
	}

	// 이불 선택 단계 가이드
	protected void Step_Select_Blanket()
	{
		// Only sub-step 0 gets this hint, and it repeats 5 s after the animation was hidden.
		if (G_Signal_Bed.Instance.nSubStep == 0)
		{
			bool bProcess = false;
			if (bFirst == true)
			{
				bProcess = true;
				bFirst = false;
			}
			else if (AniGuide.GetComponent<SpriteRenderer>().enabled == false)
			{
				System.TimeSpan tsDiff = System.DateTime.Now - dtDelay;
				if (tsDiff.TotalMilliseconds >= 5000)
				{
					bProcess = true;
				}
			}

			if (bProcess == true)
			{
				SetActiveGAni(new Vector3(310.0f, -165.0f, 0.0f));
			}
		}
	}

	// 이불 덥기 가이드
	protected void Step_Blanket_Up()
	{
		bool bProcess = false;
		if (bFirst == true)
		{
			bProcess = true;
			bFirst = false;
		}
		else if (tImgCtr.bEnable == false)
		{
			System.TimeSpan tsDiff = System.DateTime.Now - dtDelay;
			if (tsDiff.TotalMilliseconds >= 5000)
			{
				bProcess = true;
			}
		}

		if (bProcess == true)
		{
			// Slides the image up 150 units, from y -250 to -100, twice.
			SetActiveGImg(new Vector3(60.0f, -250.0f, 0.0f), new Vector3(60.0f, -100.0f, 0.0f), 2000, 2);
		}
	}

	// 재우기 단계 가이드
	protected void Step_Sleep_Ready()
	{
		bool bProcess = false;
		if (bFirst == true)
		{
			bProcess = true;
			bFirst = false;
		}
		else if (nSubStep == -1)
		{
			System.TimeSpan tsDiff = System.DateTime.Now - dtDelay;
			if (tsDiff.TotalMilliseconds >= 5000)
			{
				bProcess = true;
			}
		}

		if (bProcess == true)
		{
			// The curtain hint takes priority over the switch hint. If neither applies, nSubStep
			// -1 makes this routine retry once 5 s have passed since dtDelay.
			if (G_Signal_Bed.Instance.bOnCurtain == true)
			{
				nSubStep = 0;
				SetActiveGAni(new Vector3(40.0f, 140.0f, 0.0f));
			}
			else if (G_Signal_Bed.Instance.bOnSwitch == true)
			{
				nSubStep = 1;
				SetActiveGAni(new Vector3(-200.0f, 120.0f, 0.0f));
			}
			else
			{
				nSubStep = -1;
			}
		}
	}

	// GAni 처리
	protected void ProcessGAni()
	{
		if (AniGuide.GetComponent<SpriteRenderer>().enabled == true)
		{
			System.TimeSpan tsDiff = System.DateTime.Now - dtEnable;
			// Each animation hint lasts 2000 ms. In SLEEP_READY the curtain hint moves on to the
			// switch hint when bOnSwitch is set; otherwise the animation hides and the wait
			// begins.
			if (tsDiff.TotalMilliseconds >= 2000)
			{
				if (G_Signal_Bed.Instance.eStep == G_Signal_Bed.STEP_BED.SLEEP_READY)
				{
					// 커튼 사용하기 -> 예쁜 스위치 사용하기
					if (nSubStep == 0)
					{
						if (G_Signal_Bed.Instance.bOnSwitch == true)
						{
							nSubStep = 1;
							SetActiveGAni(new Vector3(-200.0f, 120.0f, 0.0f));
						}
						else
						{
							nSubStep = -1;
						}
					}
					// 예쁜 스위치 사용하기 -> 끝
					else
					{
						nSubStep = -1;
					}

					if (nSubStep == -1)
					{
						AniGuide.GetComponent<SpriteRenderer>().enabled = false;
						dtDelay = System.DateTime.Now;
					}
				}
				else
				{
					AniGuide.GetComponent<SpriteRenderer>().enabled = false;
					dtDelay = System.DateTime.Now;
				}
			}
		}
	}

	// GImg 처리
	protected void ProcessGImg()
	{
		if (tImgCtr.bEnable == true)
		{
			System.TimeSpan tsDiff = System.DateTime.Now - tImgCtr.dtStart;
			// With nTime 1000 and 500 ms elapsed, the fraction is 0.5, so y is -250 + 150 * 0.5 =
			// -175.
			int nTime = tImgCtr.nPlayTime / tImgCtr.nLoopCount;

			float fX = (tImgCtr.vTarget.x - tImgCtr.vStart.x) * (float)(tsDiff.TotalMilliseconds / nTime);
			float fY = (tImgCtr.vTarget.y - tImgCtr.vStart.y) * (float)(tsDiff.TotalMilliseconds / nTime);

			if (tImgCtr.vTarget.x != tImgCtr.vStart.x)
			{
				// fX is already negative when the target is to the left, so adding it moves the
				// image toward the target on either side.
				tImgCtr.vNow.x = tImgCtr.vStart.x + fX;
			}
			else
			{
				tImgCtr.vNow.x = tImgCtr.vTarget.x;
			}

			if (tImgCtr.vTarget.y != tImgCtr.vStart.y)
			{
				tImgCtr.vNow.y = tImgCtr.vStart.y + fY;
			}
			else
			{
				tImgCtr.vNow.y = tImgCtr.vTarget.y;
			}

			ImgGuide.transform.localPosition = tImgCtr.vNow;

			// When a pass reaches nTime, the clock restarts so the next pass starts again from
			// vStart. After nLoopCount passes, the image hides and the wait starts.
			if (tsDiff.TotalMilliseconds >= nTime)
			{
				tImgCtr.dtStart = System.DateTime.Now;

				++tImgCtr.nNowLoop;
				if (tImgCtr.nNowLoop >= tImgCtr.nLoopCount)
				{
					ImgGuide.gameObject.active = false;
					dtDelay = System.DateTime.Now;
					tImgCtr.bEnable = false;
				}
			}
		}
	}


	// Update is called once per frame
	void Update()
	{
		switch(G_Signal_Bed.Instance.eStep)
		{
		case G_Signal_Bed.STEP_BED.SELECT_BLANKET:
			Step_Select_Blanket();
			break;
		case G_Signal_Bed.STEP_BED.BLANKET_UP:
			Step_Blanket_Up();
			break;
		case G_Signal_Bed.STEP_BED.SLEEP_READY:
			Step_Sleep_Ready();
			break;
		}

		ProcessGAni();
		ProcessGImg();

		// 서브 이벤트를 처리하는 단계로 넘어갔다면
		if(nActionSubStep != G_Signal_Bed.Instance.nSubStep)
		{
			// A sub-step change cancels both hints without setting bFirst, so the next hint waits
			// the full 5 seconds.
			ImgGuide.gameObject.active = false;
			AniGuide.GetComponent<SpriteRenderer>().enabled = false;

			nSubStep = -1;
			dtDelay = System.DateTime.Now;
		}

		// 다른 단계로 넘어갔다면
		if(eActionStep != G_Signal_Bed.Instance.eStep)
		{
			ImgGuide.gameObject.active = false;
			AniGuide.GetComponent<SpriteRenderer>().enabled = false;

			nSubStep = -1;
			dtDelay = System.DateTime.Now;
			// Only a step change sets bFirst, which makes the new step's hint appear at once.
			bFirst = true;
		}
	}
}
