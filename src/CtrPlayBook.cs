/*
 * Runs a tappable book: each tap plays its animation and makes the baby happy for one second, and
 * after five such taps the book fades out and marks the play item finished in G_Signal_Bed.
 * OnMouseUp starts a tap, Update ends and counts it, and then Update drives Outtro every frame.
 */
using UnityEngine;
using System;

public class CtrPlayBook : MonoBehaviour 
{
	public Animator Ani_Effect;
	
	protected bool bOuttro;
	protected bool bFirst;
	
	protected int 		nClickBook;
	protected bool 		bActiveBook;
	
	protected DateTime 	dtActiveTime;
	
	protected float		fNoteAlpha;
	
	// Use this for initialization
	void Start () {
		
		bFirst = true;
		bOuttro = false;
		
		bActiveBook = false;
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( bFirst == true ) {
			bOuttro = false;
			nClickBook = 0;
			bActiveBook = false;
			
			fNoteAlpha = 1.0f;
			
			this.gameObject.GetComponent<SpriteRenderer>().color = new Color( 1.0f, 1.0f, 1.0f, fNoteAlpha  );
			
			G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.NORMAL;
			
			bFirst = false;
		}
		
		if ( bOuttro == false ) {
			
			if ( bActiveBook == true ) {
			
				// Taps are counted here when they end, not when clicked, so the fifth click only
				// starts the fade a second later.
				if ( (DateTime.Now - dtActiveTime).TotalMilliseconds >= 1000 ) {
					nClickBook++;
					
					if ( nClickBook >= 5 ) {
						bOuttro = true;
					}
				
					G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.NORMAL;	
				
					bActiveBook = false;
				}
			}
		}
		else {
			Outtro();
		}
	}
	
	protected void Outtro() {
		
		// Alpha falls by 0.04 per frame, so the fade from 1.0 takes about 25 frames.
		fNoteAlpha -= 0.04f;
		
		this.gameObject.GetComponent<SpriteRenderer>().color = new Color( 1.0f, 1.0f, 1.0f, fNoteAlpha  );
		
		
		if ( fNoteAlpha <= 0.0f ) {
			fNoteAlpha = 0.0f;
			
			G_Signal_Bed.Instance.bPlayItemEnd = true;
		}
	}
	
	void OnMouseUp()
	{
		if ( bOuttro == false && bActiveBook == false ) {
			gameObject.GetComponent<Animator>().Play( "ani_book" );
			
			Ani_Effect.Play( "effect_starup" );
			
			G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.HAPPY;
			
			dtActiveTime = DateTime.Now;
		
			bActiveBook = true;
		}
	}
}
