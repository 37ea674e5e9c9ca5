/*
 * Slides a popup from y -265 up to y -187 when G_Signal_Common.bShopPopup turns true and back down
 * when it turns false, taking each frame's position from MoveObj and the slide's start time; a
 * click while shown loads scene 8.
 */
using UnityEngine;

public class MgrShopPopup : MonoBehaviour {
	protected bool bEnable;
	protected bool bIntro;
	protected bool bOuttro;
	
	protected System.DateTime dtCtrTime;
	
	protected Vector3 vecViewPos;
	protected Vector3 vecHidenPos;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable()
	{
		bEnable = false;
		bIntro  = false;
		bOuttro = false;
		
		vecViewPos = new Vector3(0.0f, -187.0f);
		vecHidenPos = new Vector3(0.0f, -265.0f);
		
		gameObject.transform.position = vecHidenPos;
	}
	
	void OnMouseDown()
	{
		if(bEnable == true)
		{
			Application.LoadLevel(8);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(bEnable == false)
		{
			if(bOuttro == true)
			{
				gameObject.transform.position = G_Function.Instance.MoveObj(dtCtrTime, vecViewPos, vecHidenPos, 500);
				if(gameObject.transform.position == vecHidenPos)
				{
					bOuttro = false;
				}
			}

			if(G_Signal_Common.Instance.bShopPopup == true)
			{
				bIntro = true;
				
				dtCtrTime = System.DateTime.Now;
				
				// bEnable turns true as the intro starts, so a click during the slide-up already
				// loads the scene.
				bEnable = true;
			}
		}
		else
		{
			if(bIntro == true)
			{
				gameObject.transform.position = G_Function.Instance.MoveObj(dtCtrTime, vecHidenPos, vecViewPos, 500);
				// The intro ends only when MoveObj returns exactly vecViewPos; until then
				// bShopPopup turning false is ignored.
				if(gameObject.transform.position == vecViewPos)
				{
					bIntro = false;
				}
			}
			else if(G_Signal_Common.Instance.bShopPopup == false)
			{
				bOuttro = true;
				
				dtCtrTime = System.DateTime.Now;
				
				bEnable = false;
			}
		}
	}
}
