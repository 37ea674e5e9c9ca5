/*
 * Shows timed hint animations for the diaper and toilet mini-games, chosen each frame by the
 * shared guide step. Update runs the handler for each active game root, then lets GtrGuide advance
 * whatever it is playing. Each step handler first waits out a delay, then starts hint moves one at
 * a time, starting the next only when the helper reports the previous one is no longer enabled.
 * After the last move it restarts the delay. A change of guide step cancels the current hint and
 * restarts the short first delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// process guide - diaper
/// </summary>
public class ProcessGuide_Diaper : MonoBehaviour
{
	public GameObject   goDiaper;
	public GameObject   goToilet;
	public GameObject   goDump;
	public GameObject   goAniGuide;
	public Image        ImgGuide;

	protected DateTime  dtDelay;
	protected bool      bFirst;

	//control
	protected int       nSubIndex;
	protected bool      bFlag;

	protected int       nBeforeStep;

	protected GtrGuide  tGtrGuide = new GtrGuide();

	// Use this for initialization
	void Start()
	{
		tGtrGuide.Init(goAniGuide, ImgGuide);
		tGtrGuide.SetUnActieGAni();
		tGtrGuide.SetUnActieGImg();
	}

	void OnEnable()
	{
		nSubIndex = 0;
		bFlag = false;
		dtDelay = DateTime.Now;
		bFirst = true;

		tGtrGuide.SetUnActieGAni();
		tGtrGuide.SetUnActieGImg();
		nBeforeStep = 0;
	}

	/// <summary>
	/// bFirst allows 1000 ms instead of 4000 ms, so after enable or a cancel the first round starts
	/// after 1 s, and later rounds start 4 s after each one ends.
	/// </summary>
	protected void ProcessDelay()
	{
		TimeSpan ts = (DateTime.Now - dtDelay);
		if (ts.TotalMilliseconds >= 4000.0 || (bFirst == true && ts.TotalMilliseconds >= 1000.0))
		{
			dtDelay = DateTime.Now;
			bFirst = false;

			nSubIndex = 0;
			bFlag = true;
		}
	}

	protected void CancelGuide()
	{
		tGtrGuide.SetUnActieGAni();
		tGtrGuide.SetUnActieGImg();

		nSubIndex = 0;
		dtDelay = DateTime.Now;
		bFlag = false;
		bFirst = true;
	}

	/// <summary>
	/// nBeforeStep is 0 after enable, so the first nonzero step also runs CancelGuide, which only
	/// repeats the reset OnEnable already did.
	/// </summary>
	protected void CheckChnageStep()
	{
		if (nBeforeStep != G_Signal_Common.Instance.nGuideStep)
		{
			CancelGuide();
			nBeforeStep = G_Signal_Common.Instance.nGuideStep;
		}
	}

	/// <summary>
	/// nSubIndex 0, 1 and 2 pick three 700 ms moves played back to back. When it reaches 3, the
	/// round ends and the delay restarts.
	/// </summary>
	protected void Process_Diaper_1()
	{
		//딜래이 처리부
		if (false == bFlag)
		{
			ProcessDelay();
		}
		else //메인처리부
		{
			//동작중인지 검사
			if (false == tGtrGuide.GetEnableImg())
			{
				//완료되었는지 검사
				if (nSubIndex > 2)
				{
					nSubIndex = 0;
					dtDelay = DateTime.Now;
					bFlag = false;
				}
				else
				{
					//이미지의 좌표
					Vector3 vPosSet = new Vector3(0.0f, 0.0f), vPosTarget = new Vector3(0.0f, 0.0f);

					switch (nSubIndex)
					{
						//기저귀
						case 0:
							vPosSet.x = 0.0f;  vPosSet.y = -130.0f;
							vPosTarget.x = -80.0f; vPosTarget.y = -130.0f;
						break;

						//물티슈
						case 1:
							vPosSet.x = 70.0f;  vPosSet.y = -130.0f;
							vPosTarget.x = 150.0f; vPosTarget.y = -130.0f;
						break;

						//아기
						case 2:
							vPosSet.x = 40.0f;  vPosSet.y = -140.0f;
							vPosTarget.x = 40.0f; vPosTarget.y = -220.0f;
						break;
					}

					//동작
					tGtrGuide.SetActiveGImg(vPosSet, vPosTarget, 700, 1);
					nSubIndex++;
				}
			}
		}
	}

	protected void Process_Diaper_3()
	{
		//딜래이 처리부
		if (false == bFlag)
		{
			ProcessDelay();
		}
		else //메인처리부
		{
			//동작중인지 검사
			if (false == tGtrGuide.GetEnableImg())
			{
				//완료되었는지 검사
				if (nSubIndex == 1)
				{
					nSubIndex = 0;
					dtDelay = DateTime.Now;
					bFlag = false;
				}
				else
				{
					Vector3 vPosSet = new Vector3(40.0f, -150.0f);
					Vector3 vPosTarget = new Vector3(40.0f, -240.0f);

					//동작
					tGtrGuide.SetActiveGImg(vPosSet, vPosTarget, 800, 1);
					nSubIndex = 1;
				}
			}
		}


	}

	protected void Process_Diaper_5()
	{
		//딜래이 처리부
		if (false == bFlag)
		{
			ProcessDelay();
		}
		else //메인처리부
		{
			//동작중인지 검사
			if (false == tGtrGuide.GetEnableImg())
			{
				//완료되었는지 검사
				if (nSubIndex == 1)
				{
					nSubIndex = 0;
					dtDelay = DateTime.Now;
					bFlag = false;
				}
				else
				{
					// The start point is the cursor position shared by the tissue rack, shifted 60
					// right and 60 down. For example, a cursor at (100, 0) starts at (160, -60)
					// and moves to (380, 120) over 1200 ms.
					Vector3 vPosSet = G_Signal_Common.Instance.vTmPos;
					Vector3 vPosTarget = new Vector3(380.0f, 120.0f);

					vPosSet.x += 60.0f; vPosSet.y -= 60.0f;

					//동작
					tGtrGuide.SetActiveGImg(vPosSet, vPosTarget, 1200, 1);
					nSubIndex = 1;
				}
			}
		}
	}

	protected void Process_Toilet_1()
	{
		//딜래이 처리부
		if (false == bFlag)
		{
			ProcessDelay();
		}
		else //메인처리부
		{
			//동작중인지 검사
			if (false == tGtrGuide.GetEnableImg())
			{
				//완료되었는지 검사
				if (nSubIndex == 1)
				{
					nSubIndex = 0;
					dtDelay = DateTime.Now;
					bFlag = false;
				}
				else
				{
					Vector3 vPosSet = new Vector3(-100.0f, -150.0f);
					Vector3 vPosTarget = new Vector3(200.0f, -50.0f);

					//동작
					tGtrGuide.SetActiveGImg(vPosSet, vPosTarget, 1100, 1);
					nSubIndex = 1;
				}
			}
		}
	}

	/// <summary>
	/// Toilet steps 3 and 5 use the helper's animated guide rather than the moving image, so they
	/// test GetEnableAni.
	/// </summary>
	protected void Process_Toilet_3()
	{
		//딜래이 처리부
		if (false == bFlag)
		{
			ProcessDelay();
		}
		else //메인처리부
		{
			//동작중인지 검사
			if (false == tGtrGuide.GetEnableAni())
			{
				//완료되었는지 검사
				if (nSubIndex == 1)
				{
					nSubIndex = 0;
					dtDelay = DateTime.Now;
					bFlag = false;
				}
				else
				{
					tGtrGuide.SetActiveGAni( new Vector3( 260.0f, -50.0f ) );
					nSubIndex = 1;
				}
			}
		}
	}

	protected void Process_Toilet_5()
	{
		//딜래이 처리부
		if (false == bFlag)
		{
			ProcessDelay();
		}
		else //메인처리부
		{
			//동작중인지 검사
			if (false == tGtrGuide.GetEnableAni())
			{
				//완료되었는지 검사
				if (nSubIndex == 1)
				{
					nSubIndex = 0;
					dtDelay = DateTime.Now;
					bFlag = false;
				}
				else
				{
					tGtrGuide.SetActiveGAni( new Vector3( -90.0f, 90.0f ) );
					nSubIndex = 1;
				}
			}
		}
	}

	//! 기저귀
	protected void Process_Diaper()
	{
		CheckChnageStep();

		// Steps 2 and 4 show no hint.
		switch (G_Signal_Common.Instance.nGuideStep)
		{
			case 1:
				Process_Diaper_1();
			break;

			case 2:
			break;

			case 3:
				Process_Diaper_3();
			break;

			case 4:
			break;

			case 5:
				Process_Diaper_5();
			break;
		}
	}

	//! 화장실
	protected void Process_Toilet()
	{
		CheckChnageStep();

		//동작 시작하기
		switch (G_Signal_Common.Instance.nGuideStep)
		{
			case 1:
				Process_Toilet_1();
			break;

			case 2:
			break;

			case 3:
				Process_Toilet_3();
			break;

			case 4:
			break;

			case 5:
				Process_Toilet_5();
			break;
		}
	}

	// Update is called once per frame
	void Update()
	{
		// If both roots are active, both handlers run in one frame and use the same nSubIndex,
		// bFlag and delay fields.
		if (goDiaper.active)
		{
			Process_Diaper();
		}

		if (goToilet.active)
		{
			Process_Toilet();
		}

		// Process is called every frame, whether or not either root is active.
		tGtrGuide.Process();
	}
}
