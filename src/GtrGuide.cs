/*
 * Drives three timed guide effects on the objects given to Init: a sprite shown for 1400 ms, an
 * image slid in a straight line from start to target a set number of times, and an image traced
 * once around a circle in 1400 ms. Each SetActive method records a start time, and Process, called
 * every frame, advances whichever effects are on. Init must run first, since the getters and
 * Process use AniGuide and ImgGuide without null checks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GtrGuide {
	protected GameObject AniGuide;
	protected Image ImgGuide;
	
	protected bool bSpinGuide;
	
	protected Vector3 vSpinCenter;
	protected int nSpinStep;
	protected float fRadius;
	
	/// <summary>
	/// Read as the start time by the sprite and spin effects.
	/// </summary>
	protected DateTime dtEnable;
	protected DateTime dtDelay;
	
	protected GuideImgCtr tImgCtr = new GuideImgCtr();
	protected struct GuideImgCtr
	{
		public bool bEnable;
		public Vector3 vStart;
		public Vector3 vTarget;
		public Vector3 vNow;
		
		public int nLoopCount;
		public int nNowLoop;
		public DateTime dtStart;
		public int nPlayTime;
	};
	
	// 생성자
	public GtrGuide()
	{
	}
	
	// 가이드 연출 초기화
	public void Init(GameObject _AniGuide, Image _ImgGuide)
	{
		AniGuide = _AniGuide;
		ImgGuide = _ImgGuide;
		
		bSpinGuide = false;
		
		nSpinStep = 0;
	}
	
	// Enable 체크 함수들
	public bool GetEnableAni()
	{
		return AniGuide.GetComponent<SpriteRenderer>().enabled;
	}
	
	public bool GetEnableImg()
	{
		return ImgGuide.gameObject.active;
	}
	
	public bool GetSpinGuide()
	{
		return bSpinGuide;
	}
	
	// 비활성 설정 함수들.
	public void SetUnActieGAni()
	{
		if(AniGuide != null)
		{
			AniGuide.GetComponent<SpriteRenderer>().enabled = false;
		}
	}
	
	public void SetUnActieGImg()
	{
		if(ImgGuide != null)
		{
			ImgGuide.gameObject.active = false;
			tImgCtr.bEnable = false;
		}
	}
	
	// 활성 설정 함수들
	public void SetActiveGAni(Vector3 vPos)
	{
		AniGuide.transform.position = vPos;
		AniGuide.GetComponent<SpriteRenderer>().enabled = true;
		
		dtEnable = DateTime.Now;
	}
	
	public void SetActiveGImg(Vector3 vStartPos, Vector3 vTargetPos, int nPlayTime, int nLoopCount = 1)
	{
		tImgCtr.bEnable = true;
		tImgCtr.vStart = vStartPos;
		tImgCtr.vTarget = vTargetPos;
		tImgCtr.vNow = vStartPos;
		
		tImgCtr.nLoopCount = nLoopCount;
		tImgCtr.nNowLoop = 0;
		tImgCtr.dtStart = DateTime.Now;
		tImgCtr.nPlayTime = nPlayTime;
		
		ImgGuide.gameObject.active = true;
		ImgGuide.transform.localPosition = tImgCtr.vStart;
		
		dtEnable = DateTime.Now;
	}
	
	public void SetActiveGSpin(Vector3 vPos, float _radius)
	{
		ImgGuide.gameObject.active = true;
		ImgGuide.transform.localPosition = vPos;
		
		vSpinCenter = vPos;
		dtEnable = DateTime.Now;
		fRadius = _radius;
		nSpinStep = 0;
		bSpinGuide = true;
	}
	
	// Process부! Private
	protected void ProcessGAni()
	{
		if(AniGuide.GetComponent<SpriteRenderer>().enabled == true)
		{
			TimeSpan span = DateTime.Now - dtEnable;
			if(span.TotalMilliseconds >= 1400)
			{
				AniGuide.GetComponent<SpriteRenderer>().enabled = false;
				dtDelay = DateTime.Now;
			}
		}
	}
	
	protected void ProcessGImg()
	{
		if(tImgCtr.bEnable == true)
		{
			TimeSpan span = DateTime.Now - tImgCtr.dtStart;
			
			int nTmPlayTime = tImgCtr.nPlayTime / tImgCtr.nLoopCount;
			// Each loop lasts nPlayTime / nLoopCount ms in integer division: 1000 ms over 2 loops
			// gives 500 ms, so at 250 ms the image is halfway. Only x and y move; z keeps the
			// start value.
			float fTmX = (tImgCtr.vTarget.x - tImgCtr.vStart.x) * (float)(span.TotalMilliseconds / nTmPlayTime);
			float fTmY = (tImgCtr.vTarget.y - tImgCtr.vStart.y) * (float)(span.TotalMilliseconds / nTmPlayTime);
			
			tImgCtr.vNow.x = tImgCtr.vStart.x + fTmX;
			tImgCtr.vNow.y = tImgCtr.vStart.y + fTmY;
			
			ImgGuide.transform.localPosition = tImgCtr.vNow;
			
			
			if(span.TotalMilliseconds >= nTmPlayTime)
			{					
				// Resetting dtStart sends the next loop back to vStart.
				tImgCtr.dtStart = DateTime.Now;
				tImgCtr.nNowLoop++;
				
				if(tImgCtr.nNowLoop >= tImgCtr.nLoopCount)
				{
					ImgGuide.gameObject.active = false;
					dtDelay = DateTime.Now;
					
					tImgCtr.bEnable = false;
				}
			}
		}
	}
	
	protected void ProcessGSpin()
	{
		if(bSpinGuide == true)
		{
			switch(nSpinStep)
			{
			case 0:
				{
					TimeSpan span = DateTime.Now - dtEnable;
					// Step 0 sweeps the angle from 0 to π over 700 ms along the upper half: (cx -
					// r, cy) at 0 ms, (cx, cy + r) at 350 ms, (cx + r, cy) at 700 ms.
					float fTmRadian = (float)(span.TotalMilliseconds / 700) * Mathf.PI;
					
					Vector3 vTmMove = new Vector3();
					vTmMove.x = -fRadius * Mathf.Cos(fTmRadian) + vSpinCenter.x;
					vTmMove.y = fRadius * Mathf.Sin(fTmRadian) + vSpinCenter.y;
					
					ImgGuide.transform.localPosition = vTmMove;
					
					if(span.TotalMilliseconds >= 700)
					{
						nSpinStep = 1;
					}
				}
				break;
			case 1:
				{
					TimeSpan span = DateTime.Now - dtEnable;
					// Step 1 keeps timing from dtEnable and sweeps the lower half back: (cx + r,
					// cy) at 700 ms, (cx, cy - r) at 1050 ms, (cx - r, cy) at 1400 ms, then hides
					// the image.
					float fTmRadian = (float)((span.TotalMilliseconds - 700) / 700) * Mathf.PI;
					
					Vector3 vTmMove = new Vector3();
					vTmMove.x =  fRadius * Mathf.Cos(fTmRadian) + vSpinCenter.x;
					vTmMove.y = -fRadius * Mathf.Sin(fTmRadian) + vSpinCenter.y;
					
					ImgGuide.transform.localPosition = vTmMove;
					
					if(span.TotalMilliseconds - 700 >= 700)
					{
						ImgGuide.gameObject.active = false;
						bSpinGuide = false;
					}
				}
				break;
			}
		}
	}
	
	// main 함수.
	public void Process()
	{
		// If the slide and spin effects run together, the spin runs last and its position wins for
		// that frame.
		ProcessGAni();
		ProcessGImg();
		ProcessGSpin();
	}
}
