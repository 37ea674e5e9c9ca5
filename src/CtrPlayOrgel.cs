/*
 * Runs a music box. Each click plays its animation and releases three notes 1500 ms apart, which
 * drift leftward on a sine wave. After five plays and a five-second pause, it fades out and flags
 * G_Signal_Bed.bPlayItemEnd. Notes live in a 12-slot ring that pairs Img_note with tNoteInfo. A
 * 5-slot ring of three-image bursts springs out of a note whenever G_Signal_Bed.nTmIndex names it.
 * OnMouseDown arms a play, Update emits notes and checks for the fade, ProcessNote moves notes and
 * starts bursts, and ProcessNoteSub animates the bursts.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CtrPlayOrgel : MonoBehaviour 
{
	protected const int MAX_NOTE = 12;
	protected const int BUF_SUB_ACTION = 5;
	protected const int MAX_ORGEL_ACTION = 5;
	
	public Image[] Img_note = new Image[MAX_NOTE];
	public GameObject[] goBufSubNote = new GameObject[BUF_SUB_ACTION];
	
	protected struct NoteInfo
	{
		public bool 	bEnable;
		
		public int		nColor;
		
		public float	fDirectionX;
		
		public float	fNowX;
		public float	fStdY;
		public float	fNowY;
		
		public float	fNowScale;
	}
	
	protected NoteInfo[] tNoteInfo = new NoteInfo[MAX_NOTE];
	
	protected int 		nNoteIndex;
	
	protected DateTime 	dtDelayCheck;
	protected DateTime 	dtEndTime;
	
	protected bool 		bFirst;
	protected bool 		bOuttro;
	
	protected float		fNoteAlpha;
	
	// NoteSubAction
	protected struct NoteSubAction
	{
		public bool 	bEnable;
		public int		nIndex;
		
		public float	fStdPosX;
		public float	fStdPosY;
		
		public float	fMoveVale;
		
		public float	fSpeed;
		public float 	fAlpha;
	}
	
	/// <summary>
	/// Parallel to goBufSubNote. A new burst takes the next slot in turn, replacing one that may
	/// still be running.
	/// </summary>
	protected NoteSubAction[] tNoteSubAction = new NoteSubAction[BUF_SUB_ACTION];
	
	// Orgel Info
	protected bool 		bActiveOrgel;
	protected int 		nClickCountOrgel;
	protected int 		nMakeNote;
	
	protected int		nNoteSubIndex;
	
	
	// Use this for initialization
	void Start ()  {
		for( int i = 0; i < MAX_NOTE; i++ ) {
			Img_note[ i ].enabled = false;
		}
		
		nNoteIndex = 0;
		
		bFirst = true;
		bOuttro = false;
		
		for( int i = 0; i < BUF_SUB_ACTION; i++ ) {
			tNoteSubAction[ i ].bEnable = false;
			
			goBufSubNote[ i ].active = false;
		}
		
		bActiveOrgel = false;
		nClickCountOrgel = 0;
		nMakeNote = 0;
		nNoteSubIndex = 0;
	}
	
	public void OnMouseDown()
	{
		// Clicks are ignored while a play's notes are still pending and after five plays.
		if ( nClickCountOrgel < MAX_ORGEL_ACTION && bActiveOrgel == false  ) {
			gameObject.GetComponent<Animator>().Play("ani_orgel");
			
			nMakeNote = 0;
			
			G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.HAPPY;
			
			bActiveOrgel = true;
		}
	}
	
	protected void MakeNote( int nIndex ) {
		Img_note[ nIndex ].enabled = true;
		
		// fNoteAlpha is shared with Outtro. This reset cannot disturb a fade, because plays are
		// refused once the fade can start.
		fNoteAlpha = 1.0f;
		Img_note[ nIndex ].color = new Color( 1.0f, 1.0f, 1.0f, fNoteAlpha );
		
		// The int overload excludes 4, so nType is 1, 2 or 3. ProcessNote reuses it to give bursts
		// the same colour.
		int nType = UnityEngine.Random.Range( 1, 4 );
		
		switch( nType ) {
		case 1: 
			Img_note[ nIndex ].sprite = Resources.Load<Sprite>( "4_bed/note_blue" );	
			break;	
			
		case 2: 
			Img_note[ nIndex ].sprite = Resources.Load<Sprite>( "4_bed/note_green" );	
			break;	
			
		case 3: 
			Img_note[ nIndex ].sprite = Resources.Load<Sprite>( "4_bed/note_yellow" );	
			break;	
		}
		
		tNoteInfo[ nIndex ].bEnable = true;
		tNoteInfo[ nIndex ].nColor = nType;
		
		tNoteInfo[ nIndex ].fNowScale = UnityEngine.Random.Range( 0.8f, 1.2f );
		Img_note[ nIndex ].GetComponent<RectTransform>().localScale = new Vector3( tNoteInfo[ nIndex ].fNowScale, tNoteInfo[ nIndex ].fNowScale, 1.0f );
		 
		// Both bounds are negative, so each note always travels from x = 450 toward the left edge.
		tNoteInfo[ nIndex ].fDirectionX = UnityEngine.Random.Range( -0.9f, -1.5f );
		
		tNoteInfo[ nIndex ].fNowX = 450.0f;
		
		tNoteInfo[ nIndex ].fStdY = UnityEngine.Random.Range( 100.0f, -100.0f );
		tNoteInfo[ nIndex ].fNowY = tNoteInfo[ nIndex ].fStdY;
		
		Img_note[ nIndex ].gameObject.active = true;
		
		Img_note[ nIndex ].GetComponent<RectTransform>().position = new Vector3( tNoteInfo[ nIndex ].fNowX, tNoteInfo[ nIndex ].fNowY, -7.0f ); 
		Img_note[ nIndex ].GetComponent<RectTransform>().localScale = new Vector3( tNoteInfo[ nIndex ].fNowScale, tNoteInfo[ nIndex ].fNowScale, 1.0f );
	}
	
	protected void Outtro() {
		
		fNoteAlpha -= 0.04f;
		
		foreach( Image item in Img_note ) {
			item.color = new Color( 1.0f, 1.0f, 1.0f, fNoteAlpha  );	
		}
		
		
		if ( fNoteAlpha <= 0.0f ) {
			fNoteAlpha = 0.0f;
			
			G_Signal_Bed.Instance.bPlayItemEnd = true;
		}
	}
	
	// 음표 관리 
	protected void ProcessNoteSub() {
		for( int i = 0; i < BUF_SUB_ACTION; i++ ) {
			if ( tNoteSubAction[ i ].bEnable == true ) {
				
				// Speed starts at 5 and drops 0.22 per frame, so the offset reaches about 59 after
				// some 23 frames. It then creeps by the 0.2 floor, and the burst ends past 60,
				// roughly 27 frames in.
				tNoteSubAction[ i ].fMoveVale += tNoteSubAction[ i ].fSpeed;
				tNoteSubAction[ i ].fSpeed -= 0.22f;
				
				if ( tNoteSubAction[ i ].fSpeed <= 0.0f ) {
					tNoteSubAction[ i ].fSpeed = 0.2f;
				}
				
				// Alpha follows speed: 0.3 + 4.78 / 5 ≈ 1.26 on the first frame, settling at 0.34
				// once speed sits at the 0.2 floor.
				tNoteSubAction[ i ].fAlpha = 0.3f + tNoteSubAction[ i ].fSpeed / 5f;
				
				// Each burst object needs at least three Image components across itself and its
				// children. The first moves up-right, the second up-left and the third straight
				// down, all by the same offset.
				goBufSubNote[ i ].GetComponentsInChildren<Image>() [0].color = new Color( 1.0f, 1.0f, 1.0f, tNoteSubAction[ i ].fAlpha );		
				goBufSubNote[ i ].GetComponentsInChildren<Image>() [1].color = new Color( 1.0f, 1.0f, 1.0f, tNoteSubAction[ i ].fAlpha );
				goBufSubNote[ i ].GetComponentsInChildren<Image>() [2].color = new Color( 1.0f, 1.0f, 1.0f, tNoteSubAction[ i ].fAlpha );	
				
				// chile 1
				goBufSubNote[ i ].GetComponentsInChildren<Image>() [0].GetComponent<RectTransform>().position = 	
					new Vector3( tNoteSubAction[ i ].fStdPosX + tNoteSubAction[ i ].fMoveVale, tNoteSubAction[ i ].fStdPosY + tNoteSubAction[ i ].fMoveVale, 0.0f );
				
				// child 2
				goBufSubNote[ i ].GetComponentsInChildren<Image>() [1].GetComponent<RectTransform>().position = 
					new Vector3( tNoteSubAction[ i ].fStdPosX - tNoteSubAction[ i ].fMoveVale, tNoteSubAction[ i ].fStdPosY + tNoteSubAction[ i ].fMoveVale, 0.0f );
					
				// child 3
				goBufSubNote[ i ].GetComponentsInChildren<Image>() [2].GetComponent<RectTransform>().position = 
					new Vector3( tNoteSubAction[ i ].fStdPosX, tNoteSubAction[ i ].fStdPosY - tNoteSubAction[ i ].fMoveVale, 0.0f );
				
				if ( tNoteSubAction[ i ].fMoveVale >= 60.0f ) {
					tNoteSubAction[ i ].bEnable = false;
					
					goBufSubNote[ i ].active = false;
				}
			}
		}
	}
	
	protected void ProcessNote() { 
		
		for( int i = 0; i < MAX_NOTE; i++ ) {
			if ( tNoteInfo[ i ].bEnable == true ) {
				
				tNoteInfo[ i ].fNowX += tNoteInfo[ i ].fDirectionX;
				
				// The bob depends on x, not time. It has an amplitude of 15 around fStdY and a
				// period of 2π / 0.08 ≈ 78.5 units of travel.
				tNoteInfo[ i ].fNowY = tNoteInfo[ i ].fStdY + (float)( Math.Sin( tNoteInfo[ i ].fNowX * (double)0.08f ) ) * 15.0f; 			
				
				Img_note[ i ].GetComponent<RectTransform>().position = new Vector3( tNoteInfo[ i ].fNowX, tNoteInfo[ i ].fNowY, -7.0f ); 
				
				// The path from 450 to -450 is 900 units, so a note lives about 600 to 1000
				// frames. Only its Image is disabled, and the slot waits for reuse.
				if ( tNoteInfo[ i ].fNowX < -450.0f ) {
					tNoteInfo[ i ].bEnable = false;
					
					Img_note[ i ].enabled = false;
				}
			}			
		}
		
		// A value other than -1 is a pending request that names a note slot, which must be 0 to
		// 11. It is consumed by resetting it to -1 below, so at most one burst starts per frame.
		if ( G_Signal_Bed.Instance.nTmIndex != -1 ) {
			
			int nNoteNum = G_Signal_Bed.Instance.nTmIndex;

			tNoteSubAction[ nNoteSubIndex ].bEnable = true;
			tNoteSubAction[ nNoteSubIndex ].nIndex = nNoteNum;
			// The burst is anchored where the note is now and does not follow it as it moves on.
			tNoteSubAction[ nNoteSubIndex ].fStdPosX = tNoteInfo[ nNoteNum ].fNowX;
			tNoteSubAction[ nNoteSubIndex ].fStdPosY = tNoteInfo[ nNoteNum ].fNowY;
			
			tNoteSubAction[ nNoteSubIndex ].fMoveVale = 0.0f;
			tNoteSubAction[ nNoteSubIndex ].fSpeed = 5.0f;
			
			tNoteSubAction[ nNoteSubIndex ].fAlpha = 1.0f;
			
			Sprite img = new Sprite();
			
			switch( tNoteInfo[ nNoteNum ].nColor ) {
			case 1: 
				img = Resources.Load<Sprite>( "4_bed/note_blue" );	
				break;	
				
			case 2: 
				img = Resources.Load<Sprite>( "4_bed/note_green" );	
				break;	
				
			case 3: 
				img = Resources.Load<Sprite>( "4_bed/note_yellow" );	
				break;	
			}
			
			goBufSubNote[ nNoteSubIndex ].active = true;
			goBufSubNote[ nNoteSubIndex ].GetComponentsInChildren<Image>() [0].sprite = img;
			goBufSubNote[ nNoteSubIndex ].GetComponentsInChildren<Image>() [1].sprite = img;
			goBufSubNote[ nNoteSubIndex ].GetComponentsInChildren<Image>() [2].sprite = img;

			goBufSubNote[ nNoteSubIndex ].GetComponentsInChildren<Image>() [0].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );		
			goBufSubNote[ nNoteSubIndex ].GetComponentsInChildren<Image>() [1].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
			goBufSubNote[ nNoteSubIndex ].GetComponentsInChildren<Image>() [2].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
			
			nNoteSubIndex ++;
			
			if ( nNoteSubIndex >= BUF_SUB_ACTION ) {
				nNoteSubIndex = 0;
			}

			G_Signal_Bed.Instance.nTmIndex = -1;
		}

		ProcessNoteSub();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( bFirst == true ) {
			dtDelayCheck = DateTime.Now;
			
			
			G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.NORMAL;
			
			bFirst = false;
		}
		
		if ( bActiveOrgel == true ) {
			
			// dtDelayCheck was last reset by the previous note or the first frame. After an idle
			// spell, the first note of a play therefore appears on the next frame, and the rest
			// follow every 1500 ms.
			if ( (DateTime.Now - dtDelayCheck).TotalMilliseconds >= 1500 )
			{
				MakeNote( nNoteIndex );
			
				nNoteIndex++;			
				if ( nNoteIndex >= MAX_NOTE ) {
					nNoteIndex = 0;
				}
			
				nMakeNote ++;
				
				// Three notes make one play, and only then does nClickCountOrgel count toward the
				// five that allow the fade.
				if ( nMakeNote >= 3 ) {
					nClickCountOrgel ++;
					
					dtEndTime = DateTime.Now;
					
					G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.NORMAL;
					
					bActiveOrgel = false;
				}
				
				dtDelayCheck = DateTime.Now;
			}
		
		}
		
		
		if ( bOuttro == false ) {
			
			if ( nClickCountOrgel >= MAX_ORGEL_ACTION ) {
				
				// Measured from the last note, so the fade begins five seconds after the fifth
				// play's third note.
				if ( ( DateTime.Now - dtDelayCheck).TotalMilliseconds >= 5000 ) {

					bOuttro = true;
				}
			}
			
		}
		else {
			Outtro();	
		}
	
		// Notes and bursts keep moving during the fade because this runs every frame regardless of
		// bOuttro.
		ProcessNote();
	}
}
