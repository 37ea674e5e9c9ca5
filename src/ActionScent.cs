/*
 * Animates one scent sprite through repeated grow-and-fade cycles while
 * G_Signal_Bath.Instance.bScentState is true. Update switches between two states. While inactive,
 * it waits a random delay and then calls SetStart, which picks the sprite, resets scale, colour
 * and position, and marks the sprite active. While active, it calls ProcessActive every frame
 * until a 4000 ms cycle completes. Two separate clocks are used: dtDelayTime times the wait and
 * dtCtrTime times the cycle, so the next wait starts only once a cycle has ended. nIndex picks the
 * direction each instance drifts in.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ActionScent : MonoBehaviour
{
    /// <summary>
    /// Selects the per-frame drift vector in ProcessActive; values 0 to 7 have a direction, and any
    /// other value leaves the sprite where SetStart put it.
    /// </summary>
    public int      nIndex=0;

    protected       DateTime    dtDelayTime     = DateTime.Now;
    protected       DateTime    dtCtrTime       = DateTime.Now;
    protected       bool        bActive         = false;
    /// <summary>
    /// Milliseconds to wait, counted from dtDelayTime, before the next cycle starts.
    /// </summary>
    protected       long        nDelay          = 0;     
    /// <summary>
    /// The nSelectTpaste value last applied, so the sprite is reloaded only when the selection
    /// changes; -1 forces a load on the first cycle.
    /// </summary>
    protected       int         nBeforeTpaste = -1;
    protected       Vector3     vStdPos;
    /// <summary>
    /// True until the first delay of a scent period is chosen; it is reset whenever bScentState is
    /// false, so each new period gets a fresh short random delay.
    /// </summary>
    protected bool bFirst = true;
    void Start()
    {
        bActive = false;
        bFirst = true;
        nBeforeTpaste = -1;
        nDelay = UnityEngine.Random.Range( 500, 2000 ) + nIndex * 500;

        // Remembered as the point every cycle restarts from, since ProcessActive moves the
        // transform each frame.
        vStdPos = GetComponent<RectTransform>().position;
    }

    protected void SetStart()
    {
        // Selection 6 means a random colour, so that case reloads the sprite every cycle even when
        // the selection is unchanged.
        if ( ( nBeforeTpaste != G_Signal_Bath.Instance.nSelectTpaste ) || ( G_Signal_Bath.Instance.nSelectTpaste == 6 ))
        {
            int nSelColor = G_Signal_Bath.Instance.nSelectTpaste;
            if ( G_Signal_Bath.Instance.nSelectTpaste == 6 )
            {
                // The integer Range excludes its upper bound, giving 0 to 5, which matches the six
                // colour cases.
                nSelColor = UnityEngine.Random.Range(0,6);
            }
            switch ( nSelColor )
            {
                case 0:
                    GetComponent<Image>().sprite = Resources.Load<Sprite>( "2_bath/tpaste_blue_0001" );
                    break;
                case 1:
                    GetComponent<Image>().sprite = Resources.Load<Sprite>( "2_bath/tpaste_yellow_0001" );
                    break;
                case 2:
                    GetComponent<Image>().sprite = Resources.Load<Sprite>( "2_bath/tpaste_red_0001" );
                    break;
                case 3:
                    GetComponent<Image>().sprite = Resources.Load<Sprite>( "2_bath/tpaste_green_0001" );
                    break;
                case 4:
                    GetComponent<Image>().sprite = Resources.Load<Sprite>( "2_bath/tpaste_pink_0001" );
                    break;
                case 5:
                    GetComponent<Image>().sprite = Resources.Load<Sprite>( "2_bath/tpaste_purple_0001" );
                    break;
            }

            nBeforeTpaste = G_Signal_Bath.Instance.nSelectTpaste;
        }

        GetComponent<Image>().color = new Color( 1, 1, 1, 1);
        // Zero scale makes each cycle grow from nothing.
        GetComponent<RectTransform>().localScale = new Vector3(0, 0,1);
        GetComponent<RectTransform>().position = vStdPos;
        
        dtCtrTime = DateTime.Now;    

        bActive = true;
    }

    protected void ProcessActive()
    {
        TimeSpan tmGap = DateTime.Now - dtCtrTime;
        float    fTime = (float)tmGap.TotalMilliseconds;

        // Clamps the elapsed time to the 4000 ms cycle length, so scale stops at 1 and alpha at 0.
        if ( fTime > (4 * 1000))
        {
            fTime = ( 4 * 1000 );
        }

        // Scale grows linearly; for example, 1000 ms gives 0.25 and 4000 ms gives 1.
        float fScale = fTime/(4.0f * 1000f);
        GetComponent<RectTransform>().localScale = new Vector3(fScale, fScale, 1);

        switch ( nIndex ) 
        {
            case 0:  
                transform.Translate( new Vector3( -0.5f, 0.5f ) );         
                break;
            case 1:  
                transform.Translate( new Vector3( 0.5f, -0.5f ) );         
                break;
            case 2:  
                transform.Translate( new Vector3( -0.5f, -0.5f ) );         
                break;
            case 3:  
                transform.Translate( new Vector3( 0.5f, 0.5f ) );         
                break;
            case 4:  
                transform.Translate( new Vector3( -0.4f, 0f) );         
                break;
            case 5:  
                transform.Translate( new Vector3( 0.7f, -0.3f ) );         
                break;
            case 6:  
                transform.Translate( new Vector3( -0.4f, 0.7f ) );         
                break;
            case 7:  
                transform.Translate( new Vector3( -0.3f, -0.6f ) );         
                break;
        }

        float fAlpha = 1.0f;
        // Fades during the last second only; at 3500 ms alpha is 1 - 500/1000 = 0.5.
        if ( fTime >= 3000f )
        {
            fAlpha = 1f - (fTime - 3000f) / 1000f;
        }
        GetComponent<Image>().color = new Color( 1, 1, 1, fAlpha );

        // Ending the cycle restarts the wait clock, using the nDelay value that Update rerolled
        // before SetStart.
        if ( fTime >= 4 * (1000f))
        {
            dtDelayTime    = DateTime.Now;    
            bActive = false;
        }              
    }
      
    void Update()
    {        
        if ( !bActive )
        {
            if ( G_Signal_Bath.Instance.bScentState  )
            {
                if ( bFirst )   
                {
                    // The first wait of a period is 0 to 1500 ms; later waits are 500 to 2000 ms,
                    // set just before each SetStart.
                    nDelay = UnityEngine.Random.Range( 0, 1500 );
                    dtDelayTime    = DateTime.Now;                                      
                    bFirst = false;
                }
    
                TimeSpan tmGap = DateTime.Now - dtDelayTime;
                if ( tmGap.TotalMilliseconds >= nDelay )
                {
                    nDelay = UnityEngine.Random.Range( 500, 2000 );
                    SetStart();
                }            
            }
            else
            {
                bFirst = true;
            }
        }
        else
        {
            ProcessActive();    
        }
   }
}
