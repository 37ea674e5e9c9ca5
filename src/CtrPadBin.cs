/*
 * Slides the bin between ClosePos and OpenPos over 700 ms on OpenBin or CloseBine. GetActionState
 * stays true while a slide runs. The bin raises bPadBinInput when a Tissue-tagged collider enters
 * its trigger.
 */
using UnityEngine;

public class CtrPadBin : MonoBehaviour
{
	/// <summary>
	/// World positions; ClosePos lies 230 units further right than OpenPos.
	/// </summary>
	protected Vector3 OpenPos = new Vector3(270.0f, -130.0f);
	protected Vector3 ClosePos = new Vector3(500.0f, -130.0f);
	
	protected Vector3 StartPos;
	protected Vector3 TargetPos;
	
	protected bool bAction;
	protected System.DateTime dtCtrTime;
	
	void Start()
	{

	}
	
	void OnEnable()
	{
		// Starts off screen at ClosePos, so OpenBin slides it in without a jump.
		transform.position = ClosePos;
		bAction = false;
		G_Signal_Hospital.Instance.bPadBinInput = false;
	}
	
	public void OpenBin()
	{
		bAction = true;
		StartPos = ClosePos;
		TargetPos = OpenPos;
		 
		dtCtrTime = System.DateTime.Now;
	}
	
	public void CloseBine()
	{
		bAction = true;
		StartPos = OpenPos;
		TargetPos = ClosePos;
		
		dtCtrTime = System.DateTime.Now;
	}
	
	public bool GetActionState()
	{
		return bAction;
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Tissue")
		{
			G_Signal_Hospital.Instance.bPadBinInput = true;
		}
	}

	void Update()
	{
		if(bAction)
		{
			transform.position = G_Function.Instance.MoveObj(dtCtrTime, StartPos, TargetPos, 700);
			
			// The slide ends only when MoveObj returns exactly TargetPos.
			if(transform.position == TargetPos)
			{
				bAction = false;
			}
		}
	}
}
