/*
 * Fades a black sprite overlay. Enabling sets the alpha to 1 or 0 according to bFadeIn, and Update
 * lowers it by 0.03 per frame while fading in. After SetFadeOut, Update raises it by 0.03 per
 * frame until GetFadeOutEnd reports true at alpha 1.
 */
using UnityEngine;

public class FadeInOutCtr : MonoBehaviour {

	public bool bFadeIn = true;

	protected bool bFadeOut		= false;
	protected bool bFadeOutEnd	= false;
	protected float fFadeAlpha;

	// Use this for initialization
	void Start () {
		
	}

	void OnEnable () {
		if( bFadeIn == true )
		{
			fFadeAlpha = 1.0f;
		}
		else
		{
			fFadeAlpha = 0.0f;
		}
		GetComponent<SpriteRenderer>().enabled	= true;
		GetComponent<SpriteRenderer>().color		= new Color( 0,0,0,fFadeAlpha);

		bFadeOut	= false;
		bFadeOutEnd	= false;
	}

	public void SetFadeOut()
	{
		bFadeOut	= true;
		bFadeIn		= false;
	}

	public bool GetFadeOutEnd()
	{
		return bFadeOutEnd;
	}
	// Update is called once per frame
	void Update () {
		if( bFadeIn == true )
		{
			// The step is per frame, so from 1 the fade takes about 34 frames whatever the frame
			// time.
			fFadeAlpha -= 0.03f;
			GetComponent<SpriteRenderer>().color	= new Color( 0,0,0,fFadeAlpha);
			if( fFadeAlpha <= 0.0f )
			{
				bFadeIn = false;
			}
		}
		if( bFadeOut == true )
		{
			fFadeAlpha += 0.03f;
			GetComponent<SpriteRenderer>().color	= new Color( 0,0,0,fFadeAlpha);
			if( fFadeAlpha >= 1.0f )
			{
				bFadeOutEnd = true;
			}
		}
	}
}
