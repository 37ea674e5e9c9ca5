/*
 * Makes a doll follow the pointer while it is held, tilting its sprite by how fast the pointer
 * moves sideways and dropping star animations beneath it. Twelve seconds after the first frame, it
 * fades everything out and reports completion through G_Signal_Bed.bPlayItemEnd. The press, drag
 * and release handlers move the doll and fire stars from a ring of Ani_Effect animators. Update
 * samples the pointer every 100 ms to pick the sprite.
 */
using UnityEngine;
using System;

public class CtrPlayDoll : MonoBehaviour 
{
	/// <summary>
	/// The handlers index this ring up to nEffectMax - 1, so it needs at least nEffectMax entries.
	/// </summary>
	public Animator[] Ani_Effect  = new Animator[nEffectMax];
	
	protected const int		nEffectMax = 20;
	protected Vector3 		vecBeforePos;
	
	protected DateTime 	tCheckTime;
	protected DateTime  tPlayTime;
	protected DateTime 	tEffectDelayCtr;
	
	/// <summary>
	/// Slot of the last star played. It is incremented before use, so the first star goes to slot
	/// 1, and the index wraps from 19 to 0.
	/// </summary>
	protected int 		nAniIndex;
	/// <summary>
	/// Toggles in OnMouseDrag, so stars alternate with wait frames and are spaced at least 170 ms
	/// apart.
	/// </summary>
	protected bool 		bEnableEffect;
	protected float 	fEffectScale;
	
	protected float		fNoteAlpha;
	
	protected bool 		bOuttro;
	protected bool 		bFirst;
	
	// Use this for initialization
	void Start () {
		tCheckTime = DateTime.Now;
		
		tEffectDelayCtr = DateTime.Now;
		
		nAniIndex = 0;
		bEnableEffect = true;
		
		fEffectScale = 1.0f;
		
		fNoteAlpha = 1.0f;
		
		bFirst = true;
		bOuttro = false;
	}
	
	protected void Outtro() {
		
		// Fades the doll and every star together, so each Ani_Effect entry must carry a
		// SpriteRenderer.
		fNoteAlpha -= 0.04f;
		
		foreach( Animator item in Ani_Effect ) {
			item.gameObject.GetComponent<SpriteRenderer>().color = new Color( 1.0f, 1.0f, 1.0f, fNoteAlpha  );	
		}
		
		this.gameObject.GetComponent<SpriteRenderer>().color = new Color( 1.0f, 1.0f, 1.0f, fNoteAlpha  );
		
		
		if ( fNoteAlpha <= 0.0f ) {
			fNoteAlpha = 0.0f;
			
			G_Signal_Bed.Instance.bPlayItemEnd = true;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		
		if ( bFirst == true ) {
			tPlayTime = DateTime.Now;
			
			bOuttro = false;
			fNoteAlpha = 1.0f;
			
			foreach( Animator item in Ani_Effect ) {
				item.gameObject.GetComponent<SpriteRenderer>().color = new Color( 1.0f, 1.0f, 1.0f, 1.0f  );	
			}
			
			this.gameObject.GetComponent<SpriteRenderer>().color = new Color( 1.0f, 1.0f, 1.0f, 1.0f  );
			
			bFirst = false;
		}
		
		if ( bOuttro == false ) {
			
			// Counted from the first Update, not from any touch, so the doll fades after 12 s
			// whether or not it was played with.
			if ( (DateTime.Now - tPlayTime).TotalMilliseconds >= 12000 ) {
				bOuttro = true;
			}
			
			// 눈건 이미지 점진적으로 바뀌게 하기 
			if ( (DateTime.Now - tCheckTime).TotalMilliseconds >= 100 ) {
				Vector3 wp = Camera.main.ScreenToWorldPoint( Input.mousePosition );  
	
				// Only x matters. A shift of more than 50 units in 100 ms picks the far sprite
				// (doll_0001 for left, doll_0005 for right), more than 5 picks doll_0002 or
				// doll_0004, and a smaller shift or none keeps doll_0003. For example, going from
				// x=200 to x=180 is 20 to the left, which gives doll_0002.
				if ( vecBeforePos.x == wp.x ) {
					gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("4_bed/doll_0003");
				}
				else {
				
					if ( vecBeforePos.x > wp.x ) {
	
						if ( vecBeforePos.x - 50.0f > wp.x ) {
							gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("4_bed/doll_0001");
						}
						else if ( vecBeforePos.x - 5.0f > wp.x ) {
		 					gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("4_bed/doll_0002");
						}
						else {
		 					gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("4_bed/doll_0003");		
						}
					}
					else if ( vecBeforePos.x < wp.x ) {
	
						if ( vecBeforePos.x + 50.0f < wp.x ) {
							gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("4_bed/doll_0005");
						}
						else if ( vecBeforePos.x + 5.0f < wp.x ) {	
		 					gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("4_bed/doll_0004");
						}
						else {
		 					gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("4_bed/doll_0003");		
						}
					}
				}
				
				// Storing the pointer here makes each check measure movement over the last 100 ms
				// only.
				vecBeforePos = wp ;
	
				tCheckTime = DateTime.Now;
			}	
		}
		else {
			Outtro();
		}
	}
	
	protected float MakeEffectScale() {
		// The int overload excludes its maximum, so nNum is 1 to 9. Eight draws in nine give a
		// normal star of 0.5 to 1.5, and one in nine gives a big star of 2.0 to 3.5.
		int nNum = UnityEngine.Random.Range( 1, 10 );
		
		if ( nNum <= 8 ) {
			return UnityEngine.Random.Range( 0.5f, 1.5f );
		}
		
		return UnityEngine.Random.Range( 2.0f, 3.5f );
	}
	 
	void OnMouseDown()
    {
        // The doll is placed 100 units below the pointer at z -6. The star lands a further 140 ×
        // scale below, for example 240 below the pointer at scale 1.0.
        Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    
		wp.z = 1.0f;
		wp.y -= 100.0f;
        transform.localPosition = new Vector3(  wp.x, wp.y, -6.0f );
		
        gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("4_bed/doll_0003");
		
		// The new star's scale is picked first, as OnMouseDrag does, so the offset fits its size.
		fEffectScale = MakeEffectScale();
		wp.y -= 140.0f * fEffectScale;
		
		nAniIndex++;
		
		if ( nAniIndex >= nEffectMax ) {
			nAniIndex = 0;
		}
		
		Ani_Effect[ nAniIndex ].gameObject.GetComponent<Transform>().localScale = new Vector3( fEffectScale, fEffectScale, 1.0f );
		
		Ani_Effect[ nAniIndex ].gameObject.GetComponent<Transform>().position = wp;
		
		Ani_Effect[ nAniIndex ].Play( "Ani_StarDown" );
		
		G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.HAPPY;
		
		// Resets the movement baseline so the first 100 ms check after a press does not read a
		// jump from the old position.
		vecBeforePos = wp;
		
    }
	
	void OnMouseDrag( )
	{
        Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    
		wp.z = 1.0f;
		wp.y -= 100.0f;
        transform.localPosition = new Vector3( wp.x, wp.y, -6.0f );
				
       // A wait frame only checks the timer, so the next star fires on the drag frame after the
       // one that sees 170 ms have passed.
       if ( bEnableEffect == false ) {
		   
			if ( (DateTime.Now - tEffectDelayCtr).TotalMilliseconds >= 170 ) {
				bEnableEffect = true;
			}			
	   }
		else {
			nAniIndex++;
			
			if ( nAniIndex >= nEffectMax ) {
				nAniIndex = 0;
			}
			
			fEffectScale = MakeEffectScale();
			
			Ani_Effect[ nAniIndex ].gameObject.GetComponent<Transform>().localScale = new Vector3( fEffectScale, fEffectScale, 1.0f );
			
			wp.y -= 140.0f * fEffectScale;
			
			Ani_Effect[ nAniIndex ].gameObject.GetComponent<Transform>().position = wp;
			
			Ani_Effect[ nAniIndex ].Play( "Ani_StarDown" );
			
			tEffectDelayCtr = DateTime.Now;
			
			bEnableEffect = false;
		}
		
	}
	
	void OnMouseUp()
	{
        Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    
		wp.y -= 100.0f;
        transform.localPosition = new Vector3( wp.x, wp.y, -6.0f );
		
        // Release returns the doll to its neutral sprite and the baby to NORMAL. It leaves
        // bEnableEffect as it is, so the star cycle carries into the next drag.
        gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("4_bed/doll_0003");
		
		G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.NORMAL;
		
		vecBeforePos = wp;
	}
}
