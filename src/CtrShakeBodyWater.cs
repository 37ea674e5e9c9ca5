/*
 * Launches up to five water splashes while the baby is shaken, and fades them once shaking stops.
 * OnEnable hides the child Images and records their resting positions. Update launches one slot
 * every 250 ms and, after shaking ends, holds and then fades grown splashes. Process_ActiveWater
 * flies each launched splash out from the origin and grows it. Both methods share the slot arrays
 * and the Images by index.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CtrShakeBodyWater : MonoBehaviour {

    /// <summary>
    /// OnEnable reads ImgWater[0] to ImgWater[4], so this object needs at least this many child
    /// Images.
    /// </summary>
    protected const int nMaxCount = 5;							// 물방울 최대 카운터

	protected bool bEndMode;									// 엔드 모드
	protected DateTime dtCtrTime;								// 물방울 생성 시간

	protected int nindex;										// 인덱스 값
	protected Image[] ImgWater;									// 물줄기 이미지
	protected bool bFirst;										// 처음 봤을 때

	/// <summary>
	/// nStep runs 0 fly out, 1 grow, 2 hold, 3 fade. dtMakeTime is reset at each step change, so
	/// the next step's timing counts from that moment.
	/// </summary>
	protected struct WaterCtr
	{
		public bool bEnable;
		public int nStep;
		public DateTime dtMakeTime;
		public Vector3 vecEndPos;
	}

	protected WaterCtr[] tWaterCtr = new WaterCtr[nMaxCount];	// 물줄기 카운터
    protected AudioSource[] Audio_ShakeBubble = new AudioSource[nMaxCount];    // 물살기 오디오 플레이

    // Use this for initialization
    void Start () {
        // Giving each slot its own AudioSource lets splashes that finish close together sound at
        // the same time.
        for (int a = 0; a < nMaxCount; ++a)
        {
            Audio_ShakeBubble[a] = gameObject.AddComponent<AudioSource>();
            Audio_ShakeBubble[a].playOnAwake = false;
            Audio_ShakeBubble[a].loop = false;
            Audio_ShakeBubble[a].clip = Resources.Load<AudioClip>("0_sound/2_bath/ShakeBubble");
        }
    }

	// 초기화
	void OnEnable() {
		ImgWater = GetComponentsInChildren<Image>();

		foreach(Image _image in ImgWater)
		{
			_image.color = new Color(0, 0, 0, 0);
		}

		for(int a = 0; a < nMaxCount; ++a)
		{
			tWaterCtr[a].bEnable = false;
			tWaterCtr[a].vecEndPos = ImgWater[a].transform.position;
		}

		nindex = 0; bEndMode = false;

		dtCtrTime = System.DateTime.Now;

		bFirst = true;
	}
		
	/// <summary>
	/// 물줄기 생성 처리
	/// </summary>
	protected void Process_ActiveWater()
	{
		for(int a = 0; a < nMaxCount; ++a)
		{
			if(tWaterCtr[a].bEnable == true)
			{
				switch(tWaterCtr[a].nStep)
				{
					case 0: // 물줄기 기초 체크
					{
							Vector3 vecPos = G_Function.Instance.MoveObj(tWaterCtr[a].dtMakeTime, new Vector3(0, 0),
								tWaterCtr[a].vecEndPos, 200);
							ImgWater[a].transform.position = vecPos;

							float fScale = G_Function.Instance.ScaleObj(tWaterCtr[a].dtMakeTime, 0f, 1.5f, 200);
							ImgWater[a].transform.localScale = new Vector3(fScale, fScale, 1f);

							// The step advances only once ScaleObj returns at least 1.5. The small
							// drop sprite is then swapped for one of two larger splash sprites at
							// half scale, so step 1 can grow it to full size.
							if(fScale >= 1.5f)
							{
                          
                                Audio_ShakeBubble[a].Play();

                                tWaterCtr[a].nStep++;

								int nIndex = UnityEngine.Random.Range(0, 2);
								if(nIndex == 0)
								{
									ImgWater[a].sprite = Resources.Load<Sprite>("2_bath/splash_0002");
								}
								else
								{
									ImgWater[a].sprite = Resources.Load<Sprite>("2_bath/splash_0003");
								}
								ImgWater[a].rectTransform.sizeDelta = new Vector2(287f, 304f);
								ImgWater[a].transform.localScale = new Vector3(0.5f, 0.5f, 1f);

								tWaterCtr[a].dtMakeTime = System.DateTime.Now;
							}
						}
						break;
					case 1: // 부풀이기
					{

							float fScale = G_Function.Instance.ScaleObj(tWaterCtr[a].dtMakeTime, 0.5f, 1f, 150);
							ImgWater[a].transform.localScale = new Vector3(fScale, fScale, 1f);
							if (fScale >= 1f)
							{
							tWaterCtr[a].dtMakeTime = System.DateTime.Now;
							tWaterCtr[a].nStep = 2;
						}
					}
						break;
					case 2: // 유지
						{

						}
						break;
					case 3: // 소멸
						{

						}
						break;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if(bEndMode == false) // 엔드 모드가 아닌 경우
		{
			if ((System.DateTime.Now - dtCtrTime).TotalMilliseconds >= 250 || bFirst == true) // 250ms 가 지났을 때 또한 처음일 때
			{ // 물줄기 삽입
				// Slots launch at about 0, 250, 500, 750 and 1000 ms. After that nindex stays at
				// 5, so later ticks only restart the timer, and no slot is reused until OnEnable
				// runs again.
				if (nindex < nMaxCount)
				{
					tWaterCtr[nindex].bEnable = true;
					tWaterCtr[nindex].dtMakeTime = System.DateTime.Now;
					tWaterCtr[nindex].nStep = 0;

					ImgWater[nindex].color = new Color(1, 1, 1, 1);
					ImgWater[nindex].sprite = Resources.Load<Sprite>("2_bath/splash_0001");
					ImgWater[nindex].rectTransform.sizeDelta = new Vector2(63f, 57f);
					ImgWater[nindex].transform.localScale = new Vector3(0, 0, 1f);

					nindex++;
				}

				dtCtrTime = System.DateTime.Now;
				bFirst = false;
            }


			// When shaking stops, the timers of held splashes are reset so the hold and fade below
			// count from that moment; splashes still flying out or growing keep their own.
			if(G_Signal_Data.Instance.eBabyState != G_Signal_Data.BABY_STATE.SHAKE) // 흔들고 있는 상테가 아닐 경우
			{
				for(int a = 0; a < nMaxCount; ++a)
				{
					if(tWaterCtr[a].bEnable == true && tWaterCtr[a].nStep == 2)
					{
						tWaterCtr[a].dtMakeTime = System.DateTime.Now;
					}
				}
				// bEndMode stays true until the next OnEnable, so no further splash is launched
				// even if shaking resumes.
				bEndMode = true;
			}
		}
		else
		{
			for(int a = 0; a < nMaxCount; ++a)
			{
				if(tWaterCtr[a].bEnable == true)
				{
					switch(tWaterCtr[a].nStep)
					{
						case 2:
							{
								if((System.DateTime.Now - tWaterCtr[a].dtMakeTime).TotalMilliseconds >= 500) // 소멸 시간보다 500ms 이상일 때
								{
									tWaterCtr[a].dtMakeTime = System.DateTime.Now;
									tWaterCtr[a].nStep = 3;
								}
							}
							break;
						case 3:
							{
								// Alpha goes from 1 down to 0. At 0 the slot is disabled and made
								// fully transparent, so both loops skip it afterward.
								float fColor = G_Function.Instance.ScaleObj(tWaterCtr[a].dtMakeTime, 1.0f, 0f, 1000);

								ImgWater[a].color = new Color(1, 1, 1, fColor);
								if(fColor <= 0f)
								{
									tWaterCtr[a].bEnable = false;

									ImgWater[a].color = new Color(0, 0, 0, 0);
								}
							}
							break;
					}
				}
			}
		}

		// This runs in both modes, so splashes still in step 0 or 1 when shaking stops keep
		// growing and reach step 2. The end-mode branch then holds and fades them.
		Process_ActiveWater();
	}
}
