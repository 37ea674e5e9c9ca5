using UnityEngine;

// 비눗방울 생성 클래스
public class CtrBubble : MonoBehaviour {

	public Animator[] AniBubble = new Animator[8];			// 거품 비눗방울 이펙트 애니메이션
	protected CtrPlay[] tBubble = new CtrPlay[8];			// 거품 비눗방울 이펙트 설정

	public GameObject goBubbleGroup;						// 비눗방울 그룹
	/// <summary>
	/// Slot 0 to 7 that the next bubble will use.
	/// </summary>
	protected int nIndex;									// 현재 거품 값
	protected System.DateTime dtCtrTime;					// 거품 시간 저장
	protected int nLoop;									// 핋 반복 값
	protected bool bAction;									// 액션 값

	// 거품 설정
	protected struct CtrPlay
	{
		public bool bEnable;								// 활성화 값
		public System.DateTime dtStartTime;					// 시작 시간
	}

	// Use this for initialization
	void Start () {
		
	}

	// 초기화
	void OnEnable() {
		// Each enable replays the whole sequence from slot 0.
		nIndex = 0;
		nLoop = 0;
		dtCtrTime = System.DateTime.Now;

        for(int a = 0; a < AniBubble.Length; ++a)
        {
            AniBubble[a].gameObject.SetActive(false);
        }


		for(int a = 0; a < tBubble.Length; ++a)
		{
			tBubble[a].bEnable = false;
		}

		bAction = true;
	}
	
	// Update is called once per frame
	void Update () {
		for(int a = 0; a < tBubble.Length; ++a)
		{
			if(tBubble[a].bEnable == true) // 거품이 있을 때
			{ 
				// Each bubble is hidden 350 ms after it starts.
				if((System.DateTime.Now - tBubble[a].dtStartTime).TotalMilliseconds >= 350f) // 350ms 가 지났을 때
				{ // 완료 체크 및 비활성화
					tBubble[a].bEnable = false;
					AniBubble[a].gameObject.SetActive(false);
				}
			}
		}

		if (bAction) // 액션이 활성화로 가정
        {
			// A new bubble starts every 150 ms, so 8 slots times 2 loops gives 16 bubbles over
			// about 2.4 s.
			if ((System.DateTime.Now - dtCtrTime).TotalMilliseconds >= 150) // 꽈품 거품이 생성될 시간이 150ms 가 지났을 때
            {
                
                // This indexes up to 7, so AniBubble needs at least 8 entries.
                AniBubble[nIndex].gameObject.SetActive(true);
				AniBubble[nIndex].Play("AniBubble");

                tBubble[nIndex].bEnable = true;
				tBubble[nIndex].dtStartTime = System.DateTime.Now;

				nIndex++;
				if(nIndex >= 8)
				{
					nIndex = 0;
					nLoop++;
					if(nLoop >= 2)
					{
						bAction = false;
					}
				}

				dtCtrTime = System.DateTime.Now;
			}
		}
		else
		{
			// The group is hidden only after the last bubble has timed out, so no animation is cut
			// short.
			bool bEnd = true;

			for(int a = 0; a < tBubble.Length; ++a)
			{
				if(tBubble[a].bEnable == true)
				{
					bEnd = false;
					break;
				}
			}

			if(bEnd == true)
			{
				goBubbleGroup.SetActive(false);
			}
		}
	}
}
