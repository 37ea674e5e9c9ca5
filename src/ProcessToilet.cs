/*
 * Runs the toilet mini-game as a state machine that Update selects with the shared eStepT. NONE
 * starts the game. UP_TOILET has the player drop the baby onto the toilet and then slides
 * everything to the centre. SHIT runs a belly-rub phase that ends in the poop appearing. CLEAR has
 * the player wipe it with tissue. BYE_SHIT waits for the lever, flushes, then loads scene 1 and
 * shows an ad. nStep is the sub-state inside each phase and is set back to 0 at every handover.
 * Shared singletons carry mouse state, cursor position, the guide step for the hint overlay and
 * the baby's mood.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;

/// <summary>
/// process to toilet
/// </summary>
public class ProcessToilet : MonoBehaviour
{
	public Image            ImgDiaper; public Image ImgToilet; public Image ImgHand; public Image ImgPooPoo;
	public Image            ImgTissue; public Image ImgLever;

	public GameObject       goBaby; public GameObject goBabyPoint; public GameObject goTissueGroup; public GameObject goGroupToilet;

	public Animator         Ani_Water;
	public AudioSource      Audio_Fart; public AudioSource Audio_ToiletWater;

	//control
	protected int           nStep = 0;              protected int nSubStep = 0;

	/// <summary>
	/// dtCtrTime is reused as the start time of whichever sub-step is being timed. dtShitDelayTime
	/// marks the start of the SHIT phase for its 10 s limit.
	/// </summary>
	protected DateTime      dtCtrTime;              protected DateTime dtShitDelayTime;

	protected float         ftmHandAction = 0.0f;
	/// <summary>
	/// ftmRotation is the lever's z angle in degrees.
	/// </summary>
	protected float         ftmScale = 0.0f;        protected float ftmRotation = 0.0f; 
	protected float         ftmDungBye = 0.0f;      protected float ftmAdd = 0.0f;

	protected float         fPosAniPooX;            protected float fPosAniPooY;
	protected int           nStepAniPoo;

	protected GameObject    goDungPoint = null;

	//tissue
	protected int           nSpinStep;
	/// <summary>
	/// vSpinCenter is the centre of the wiping circles in CLEAR, and nSpinCount counts the
	/// completed circles.
	/// </summary>
	protected Vector2       vSpinCenter;
	protected int           nSpinCount;

	// Use this for initialization
	void Start()
	{
		Reset();
	}

	void OnEnable()
	{
		Reset();
	}

	/// <summary>
	/// Runs on Start and on every enable, so each visit puts the baby, toilet group and lever back
	/// in place and sets eStepT to NONE, which Update turns into UP_TOILET on the next frame.
	/// </summary>
	protected void Reset()
	{
		 //normal
		ImgDiaper.gameObject.active = false;
		ImgToilet.gameObject.active = true;
		ImgHand.gameObject.active = false;
		ImgPooPoo.gameObject.active = false;
		ImgTissue.gameObject.active = false;
		ImgLever.gameObject.active = true;
		ImgLever.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
        ImgLever.transform.localPosition = new Vector3( -110.0f, 120.0f );
        
        Ani_Water.gameObject.active = true;

		fPosAniPooX = -270.0f;  fPosAniPooY = 60.0f;
		nStepAniPoo = 0;

        Audio_Fart.Stop(); Audio_ToiletWater.Stop();

		//step
		goBaby.active = true;
        goBaby.transform.position = new Vector3(-150.0f, -50.0f);
		goBabyPoint.active = true;
		goBabyPoint.transform.position = goBaby.transform.position;

		//위치
        goTissueGroup.transform.position = new Vector3(150.0f, 0.0f);
		// The tissue collider stays disabled until ProcessShit enables it when the poop appears.
		goTissueGroup.GetComponentInChildren<Image>().GetComponent<BoxCollider2D>().enabled = false;
		goGroupToilet.transform.position = new Vector3(150.0f, 0.0f);
		goGroupToilet.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		ftmScale = 1.0f;
		ftmRotation = 0.0f;

		nSpinStep = 0;
		vSpinCenter = new Vector2();
		nSpinCount = 0;

		nStep = 0;
		nSubStep = 0;

		G_Signal_Common.Instance.nMosueState = 0;
		G_Signal_Common.Instance.nSelectIndex = -1;
		G_Signal_Common.Instance.nGuideStep = 0;
		G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.ANGRY;

		G_Signal_Diaper.Instance.eStepT = G_Signal_Diaper.STEP_TOILET.NONE;
	}

	/// <summary>
	/// Creates a red-point effect as a child of this object, on the Effect_Or_Action sorting layer
	/// at order 10, placed at the same point as the poop trigger.
	/// </summary>
	protected GameObject MakeRedPoint()
	{
		GameObject goRetValue = new GameObject("RedPoint");
		goRetValue.AddComponent<CtrRedPoint>();
		goRetValue.AddComponent<Canvas>();
		goRetValue.transform.parent = transform;

		goRetValue.GetComponent<Canvas>().overrideSorting = true;
		goRetValue.GetComponent<Canvas>().sortingLayerName = "Effect_Or_Action";
		goRetValue.GetComponent<Canvas>().sortingOrder = 10;

		goRetValue.GetComponent<CtrRedPoint>().SetData(0.8f, 0.5f, 500);
        goRetValue.transform.position = new Vector3( 0.0f, -120.0f );

		return goRetValue;
	}

	protected void Process_UpToilet()
	{
		switch (nStep)
		{
			case 0:
				// Any nonzero mouse state moves the guide to step 2. State 3 runs the drop test,
				// and other nonzero states make the baby follow vTmPos.
				if (G_Signal_Common.Instance.nMosueState != 0)
				{
					G_Signal_Common.Instance.nGuideStep = 2;

					if (G_Signal_Common.Instance.nMosueState == 3)
					{
						//x! 베이비위에 올렸는지 검사

						if (G_Signal_Common.Instance.vTmPos.x >= 40 && G_Signal_Common.Instance.vTmPos.x <= 260 &&
							G_Signal_Common.Instance.vTmPos.y >= -70 && G_Signal_Common.Instance.vTmPos.y <= 170)
						{
							// A drop inside x 40..260 and y -70..170 snaps the baby to (150, 0).
							// For example, a drop at (100, 50) passes, while one at (0, 50) fails
							// and sends the baby back to (-150, -50).
							goBaby.transform.position = new Vector3(150.0f, 0.0f);
							goBabyPoint.transform.position = goBaby.transform.position;

							dtCtrTime = DateTime.Now;
							nStep = 1;
						}
						else
						{
							goBaby.transform.position = new Vector3(-150.0f, -50.0f);  
							goBabyPoint.transform.position = goBaby.transform.position;
						}
					}
					else
					{
						goBabyPoint.transform.position = (G_Signal_Common.Instance.vTmPos);  
						goBaby.transform.position = goBabyPoint.transform.position;
					}
				}
			break;

			case 1:
                // Pauses 700 ms on the toilet before the slide.
                if ((DateTime.Now - dtCtrTime).TotalMilliseconds >= 700.0)
				{
					dtCtrTime = DateTime.Now;
					nStep = 2;
				}
			break;
				
			case 2:
				Vector3 vTmPos = new Vector3(0.0f, 0.0f);
				// Everything slides from (150, 0) to the origin over 1500 ms. The baby, its point,
				// the toilet group and the tissue group all take the same position, and the phase
				// ends once the returned position equals the target.
				Vector3 ret = G_Function.Instance.MoveObj(dtCtrTime, new Vector3(150.0f, 0.0f), vTmPos, 1500);

				goBaby.transform.position = ret;
				goBabyPoint.transform.position = ret;
				goGroupToilet.transform.position = ret;
				goTissueGroup.transform.position = ret;

				if (ret == vTmPos)
				{
					nStep = 0;
					G_Signal_Diaper.Instance.eStepT = G_Signal_Diaper.STEP_TOILET.SHIT;
				}
			break;
		}


	}

	protected void ProcessShit()
	{
		switch (nStep)
		{
			case 0:
				// Runs for a single frame to start both timers and set the baby to SHIT.
				dtCtrTime = DateTime.Now;  dtShitDelayTime = DateTime.Now;
				G_Signal_Common.Instance.nBabyCtr = 0;
				G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.SHIT;

				nStep = 1;  nSubStep = 0;
			break;

			//x! 배회전
			case 1:
				// While mouse state is 2 the hand follows the cursor. When the player lets go,
				// nSubStep 1 keeps the hand hidden for 3 s before the automatic rub resumes.
				if (G_Signal_Common.Instance.nMosueState == 2)
				{
					dtCtrTime = DateTime.Now;  ImgHand.gameObject.active = true;
					ImgHand.transform.position = G_Signal_Common.Instance.vTmPos;

					nSubStep = 1;
				}
				else
				{
					if (nSubStep == 1)
					{
						ImgHand.gameObject.active = false;

						if ((DateTime.Now - dtCtrTime).TotalMilliseconds >= 3000.0)
						{
							dtCtrTime = DateTime.Now;  ftmHandAction = 0.0f;
							nSubStep = 0;
						}	
					}
					else
					{
						ImgHand.gameObject.active = true;

						// The automatic hand circles with radius 30 around (0, -80), advancing
						// 0.05 rad per frame, so a full turn takes about 126 frames. After 4 s it
						// hides and waits as above.
						ftmHandAction += 0.05f;
						if (ftmHandAction >= (Math.PI * 2))
						{
							ftmHandAction = 0.0f;
						}

						Vector3 vTmPos = new Vector3(0.0f, 0.0f);
						vTmPos.x = -(Mathf.Cos(ftmHandAction) * 30.0f);
						vTmPos.y = (Mathf.Sin(ftmHandAction) * 30.0f);
						vTmPos.y -= 80.0f;
						ImgHand.transform.position = vTmPos;

						if ((DateTime.Now - dtCtrTime).TotalMilliseconds >= 4000.0)
						{
							ImgHand.gameObject.active = false;
							dtCtrTime = DateTime.Now;  nSubStep = 1;
						}	
					}
				}

				// nBabyCtr is 1 only while the visible hand is inside x -100..100 and y -180..20.
				// For example, the automatic hand at angle 0 sits at (-30, -80) and counts.
				if (ImgHand.gameObject.active)
				{
					if (ImgHand.transform.position.x >= -100  && 
						ImgHand.transform.position.x <= 100)
					{
						if (ImgHand.transform.position.y >= -180  && 
							ImgHand.transform.position.y <= 20)
						{
							G_Signal_Common.Instance.nBabyCtr = 1;
						}
						else
							G_Signal_Common.Instance.nBabyCtr = 0;
					}
					else
						G_Signal_Common.Instance.nBabyCtr = 0;
				}
				else
					G_Signal_Common.Instance.nBabyCtr = 0;

                // After 10 s in this phase the poop sequence starts whatever the rubbing did, and
                // the hand and baby drag point are hidden.
                if ((DateTime.Now - dtShitDelayTime).TotalMilliseconds >= 10000.0)
				{
					G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.SHIT;

                    dtCtrTime = DateTime.Now;  ImgHand.gameObject.active = false; goBabyPoint.active = false;
					
					nStepAniPoo = 3;

					G_Signal_Common.Instance.nBabyCtr = 1;
					nStep = 2;
				}
			break;

			//x! 방구소리, 똥 
			case 2:
				TimeSpan ts = (DateTime.Now - dtCtrTime);
				// The fart sound starts at 2.2 s and the poop appears at 3 s. The isPlaying check
				// stops the sound from restarting every frame in between.
				if (ts.TotalMilliseconds >= 2200.0 && Audio_Fart.isPlaying == false)
				{
					Audio_Fart.Play();
				}

				if (ts.TotalMilliseconds >= 3000.0)
				{
					//x! 똥이 나왔을때의 위치 가져오기
					goDungPoint = new GameObject("DungPoint");
					goDungPoint.AddComponent<BoxCollider2D>();
					goDungPoint.AddComponent<CheckDungTrigger>();

					goDungPoint.transform.parent = transform;
					goDungPoint.transform.position = new Vector3(0.0f, -120.0f);

					goDungPoint.GetComponent<BoxCollider2D>().size = new Vector2(20.0f, 20.0f);
					ImgPooPoo.gameObject.active = true;

					G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.VERY_HAPPY;
					dtCtrTime = DateTime.Now;
					nStep = 0;

					// Enables the tissue collider and clears bOnTissue, so wiping starts only
					// after a new tissue click.
					goTissueGroup.GetComponentInChildren<Image>().GetComponent<BoxCollider2D>().enabled = true;
					G_Signal_Diaper.Instance.bOnTissue = false;

					G_Signal_Common.Instance.eBabyStateAdd = G_Signal_Data.PLAY_TYPE.DIAPER;
					G_Signal_Common.Instance.nGuideStep = 3;

					nStepAniPoo = 1;
					G_Signal_Diaper.Instance.eStepT = G_Signal_Diaper.STEP_TOILET.CLEAR;
				}
			break;
		}
	}

	protected void ProcessClear()
	{
		switch (nStep)
		{
			case 0:
				// While bOnTissue is set, the tissue image follows the cursor and a red point is
				// spawned whenever CheckTimeOver reports 800 ms since dtCtrTime.
				if (true == G_Signal_Diaper.Instance.bOnTissue)
				{
					G_Signal_Common.Instance.nGuideStep = 4;
					ImgTissue.gameObject.active = true;
					ImgTissue.transform.position = G_Signal_Common.Instance.vTmPos;
					
					if (G_Function.Instance.CheckTimeOver(dtCtrTime, 800) )
					{
						MakeRedPoint();
						dtCtrTime = DateTime.Now;
					}
				}
				else
				{
					ImgTissue.gameObject.active = false;
				}

				if (false == goDungPoint.active)
				{
					nStepAniPoo = 0;

					nSpinStep = 0;  nSpinCount = 0;
					dtCtrTime = DateTime.Now;

					// The tissue jumps to the poop point, which becomes the centre of the closing
					// wipe circles.
					ImgTissue.transform.position = goDungPoint.transform.position;
					vSpinCenter = ImgTissue.transform.position;
					goTissueGroup.GetComponentInChildren<Image>().GetComponent<BoxCollider2D>().enabled = false;

					nStep = 1;
				}
			break;

			case 1:
				switch (nSpinStep)
				{
					case 0:
						TimeSpan ts = (DateTime.Now - dtCtrTime);
						// Each half circle takes 400 ms. Spin step 0 sweeps the angle from 0 to π
						// with x = -10 cos and y = 10 sin. Step 1 sweeps the other half with the
						// signs flipped, ending back at centre x - 10, so one circle takes 800 ms.
						float fTmRadian = (float)(ts.TotalMilliseconds / (400)) * Mathf.PI;

						Vector3 vTmPosA = new Vector3();
						vTmPosA.x = -10.0f * Mathf.Cos(fTmRadian) + vSpinCenter.x;
						vTmPosA.y = 10.0f * Mathf.Sin(fTmRadian) + vSpinCenter.y;
						ImgTissue.transform.localPosition = vTmPosA;

						if (ts.TotalMilliseconds >= 400)
						{
							nSpinStep = 1;
						}
					break;

					case 1:
						TimeSpan tsb = (DateTime.Now - dtCtrTime);
						float fTmRadianB = (float)((tsb.TotalMilliseconds - 400) / (400)) * Mathf.PI;

						Vector3 vTmPosAb = new Vector3();
						vTmPosAb.x = 10.0f * Mathf.Cos(fTmRadianB) + vSpinCenter.x;
						vTmPosAb.y = -10.0f * Mathf.Sin(fTmRadianB) + vSpinCenter.y;
						ImgTissue.transform.localPosition = vTmPosAb;

						if ((tsb.TotalMilliseconds - 400) >= 400)
						{
							dtCtrTime = DateTime.Now;
							nSpinCount++;

							// After two circles (1600 ms) the tissue hides and the phase moves on.
							if (nSpinCount >= 2)
							{
								ImgTissue.gameObject.active = false;
								nStep = 2;
							}
							else
							{
								nSpinStep = 0;
							}
						}

					break;
				}
			break;

			case 2:
				// Runs for one frame: it resets the mood and selection and hands over to BYE_SHIT
				// at guide step 5.
				G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.NORMAL;

				dtCtrTime = DateTime.Now;
				nStep = 0;

				ftmScale = 1.0f;
				G_Signal_Common.Instance.nGuideStep = 5;
				G_Signal_Common.Instance.nSelectIndex = -1;

				G_Signal_Diaper.Instance.eStepT = G_Signal_Diaper.STEP_TOILET.BYE_SHIT;
			break;
		}
	}

	protected void ProcessByeShit()
	{
		switch (nStep)
		{
			// Selection index 5 starts the flush, and the index is reset to -1 so the same press
			// is not read again.
			case 0:
				//손잡이를 누르기까지 대기
				if (G_Signal_Common.Instance.nSelectIndex == 5)
				{
					ftmRotation = 0.0f;
					G_Signal_Common.Instance.nSelectIndex = -1;
					G_Signal_Common.Instance.nGuideStep = 6;
					nStep = 1;
				}

			break;

			case 1:
				//손잡이를 내린다
				ftmRotation += 2.0f;
				if (ftmRotation >= 50.0f)
				{
					dtCtrTime = DateTime.Now;

					ftmRotation = 50.0f;
					if (false == Audio_ToiletWater.isPlaying)
					{
						Audio_ToiletWater.Play();
					}
				    G_Signal_Common.Instance.eBabyStateAdd = G_Signal_Data.PLAY_TYPE.DIAPER;

					nStep = 2;
				}

				ImgLever.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, ftmRotation));
			break;

			case 2:
				ftmRotation -= 2.0f;
				if (ftmRotation <= 0.0f)
				{
					dtCtrTime = DateTime.Now;

					ftmRotation = 0.0f;
					nStep = 3;
				}

				ImgLever.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, ftmRotation));
			break;

			case 3:
				// The baby turns VERY_HAPPY 2 s after the lever returns, and the scene changes 2 s
				// after that.
				if ((DateTime.Now - dtCtrTime).TotalMilliseconds >= 2000.0)
				{
					 G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.VERY_HAPPY;

					 dtCtrTime = DateTime.Now;  nStep = 4;
				}
			break;

			case 4:
				if ((DateTime.Now - dtCtrTime).TotalMilliseconds >= 2000.0)
                {
                    // Loads the scene with build index 1 and asks G_CtrAdmom to show an ad.
                    Application.LoadLevel(1);
                    G_CtrAdmom.Instance.ShowAD();
                }
                	
			break;
		}
	}

	protected void ProcessAniPoo()
	{
		switch (nStepAniPoo)
		{
			case 0:
				fPosAniPooX = -270.0f;
				if (fPosAniPooY > 52.0f)
				{
					fPosAniPooY -= 0.5f;
				}
				else
				{
					nStepAniPoo = 1;
				}
			break;

			case 1:
				fPosAniPooX = -270.0f;
				if (fPosAniPooY < 68.0f)
				{
					fPosAniPooY += 0.5f;
				}
				else
				{
					nStepAniPoo = 0;
				}
			break;

			case 2:
				fPosAniPooX -= 2.0f;
				if (fPosAniPooX <= -272.0f)
				{
					nStepAniPoo = 3;
				}
			break;

			case 3:
				fPosAniPooX += 2.0f;
				if (fPosAniPooX >= -268.0f)
				{
					nStepAniPoo = 2;
				}
			break;
		}

	}

	// Update is called once per frame
	void Update()
	{
		switch (G_Signal_Diaper.Instance.eStepT)
		{
			//x! 상승
			case G_Signal_Diaper.STEP_TOILET.NONE:
				// NONE is a one-frame setup that starts the guide at step 1.
				nStep = 0;
				dtCtrTime = DateTime.Now;
				G_Signal_Common.Instance.nGuideStep = 1;
				G_Signal_Diaper.Instance.eStepT = G_Signal_Diaper.STEP_TOILET.UP_TOILET;
			break;

			case G_Signal_Diaper.STEP_TOILET.UP_TOILET:
				Process_UpToilet();
			break;

			case G_Signal_Diaper.STEP_TOILET.SHIT:
				ProcessShit();
			break;

			case G_Signal_Diaper.STEP_TOILET.CLEAR:
				ProcessClear();
			break;

			case G_Signal_Diaper.STEP_TOILET.BYE_SHIT:
				ProcessByeShit();
			break;
		}
		
	}
}
