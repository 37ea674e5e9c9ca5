/*
 * Shows guide hints on the food screens through a GtrGuide helper, whose Process runs every frame
 * after the mode handler. G_Signal_Food.Instance.eMode picks the handler: root mode cycles an
 * animation over three spots, food mode 1 plays a sequence chosen by nGuideStep, and the other
 * modes show nothing. Between sequences, ProcessDelay waits 1000 ms before the first sequence
 * (after enabling or a cancel) and 4000 ms otherwise. A change of mode, or of guide step in food
 * mode 1, cancels the running hint and restarts the wait.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProcessGuide_Food : MonoBehaviour
{
	public GameObject 	goAniGuide = null;
	public Image		ImgGuide = null;

    protected DateTime  dtDelay = DateTime.Now;
    /// <summary>
    /// True until the first sequence starts; it selects the shorter 1000 ms wait.
    /// </summary>
    protected bool      bFirst = true;
    /// <summary>
    /// Position in the current sequence, advanced each time the previous animation finishes.
    /// </summary>
    protected int       nSubIndex = 0;
    /// <summary>
    /// True while a sequence runs; false while ProcessDelay is counting.
    /// </summary>
    protected bool      bFlag = false;

    protected G_Signal_Food.FOOD_MODE eBeforeMode = G_Signal_Food.FOOD_MODE.FM_NONE;
    protected int       nBeforeStep = 0;

	protected GtrGuide	tGtrGuide = new GtrGuide();
	// Use this for initialization
	void Start () 
	{
		tGtrGuide.Init( goAniGuide, ImgGuide );		
		tGtrGuide.SetUnActieGAni();
		tGtrGuide.SetUnActieGImg();
	}
	
	void OnEnable()
	{
		nSubIndex = 0;
        bFlag = false;
		dtDelay = DateTime.Now;  
        bFirst = true;

		tGtrGuide.SetUnActieGAni();
        tGtrGuide.SetUnActieGImg();

        // Copies the current mode, so enabling the object is not seen as a mode change that would
        // cancel at once.
        eBeforeMode = G_Signal_Food.Instance.eMode;         
        nBeforeStep = 0;
	}

    protected void ProcessDelay()
    {
    	// The 4000 ms check runs regardless of bFirst, so it also caps the first wait; either
    	// check starts the sequence at index 0.
    	TimeSpan tmGap = DateTime.Now - dtDelay;        
		if ( tmGap.TotalMilliseconds >= 4000 ) 	
		{
			dtDelay = DateTime.Now;
            bFirst = false;
            nSubIndex = 0;
            bFlag = true;
		}
                        
        if ( bFirst )
        {
    		if ( tmGap.TotalMilliseconds >= 1000 ) 	
    		{
    			dtDelay = DateTime.Now;
                bFirst = false;
                nSubIndex = 0;
                bFlag = true;
    		}
        }
    }

    protected void Process_Root()   
    {
        if ( !bFlag ) 
        {
            ProcessDelay();    
            return;
        }

		// Each spot plays only after the previous animation ends, at x -280 and y 50, -75 and
		// -200; after index 2 the sequence stops and the wait begins again.
		if ( !tGtrGuide.GetEnableAni() )		
		{
            if ( nSubIndex > 2 )
            {
                nSubIndex = 0;
                dtDelay = DateTime.Now;
                bFlag = false;
                return;          
            }

			Vector3 vPos = new Vector3( -280.0f, 0 );
            switch ( nSubIndex ) 
            {
                case 0: vPos.y = 50.0f;     break;
                case 1: vPos.y = -75.0f;    break;
                case 2: vPos.y = -200.0f;   break;
            }
			tGtrGuide.SetActiveGAni( vPos );
            nSubIndex ++;
		}
    }

    protected void Process_Food1()
    {
        CheckChnageStep_Food1();

        if ( G_Signal_Common.Instance.nGuideStep == 1 )
        {
            if ( !bFlag ) 
            {
                ProcessDelay();    
                return;
            }
            
            // In guide step 1, three animations play at y 100 and x 250, 330 and 410, then a guide
            // image runs between (340, -20) and (50, -80); the sequence ends when the image
            // finishes.
            if ( nSubIndex <= 2 )
            {
                if ( !tGtrGuide.GetEnableAni() )		
                {
                    Vector3 vPos = new Vector3( 250.0f, 100.0f );
                    switch ( nSubIndex ) 
                    {
                        case 0: vPos.x = 250.0f;    break;
                        case 1: vPos.x = 330.0f;   break;
                        case 2: vPos.x = 410.0f;   break;
                    }
                    tGtrGuide.SetActiveGAni( vPos );
                    
                    nSubIndex ++;
                        
                }
            }
            else if ( nSubIndex == 3 )
            {
                if ( !tGtrGuide.GetEnableAni() )    
                {
                    tGtrGuide.SetActiveGImg( new Vector3(340.0f, -20f), new Vector3(50.0f, -80f), 1000, 1 );
                    nSubIndex ++;
                }
            }
            else if ( ( nSubIndex == 4 ) && !tGtrGuide.GetEnableImg() )   
            {
                nSubIndex = 0;
                dtDelay = DateTime.Now;
                bFlag = false;
            }  
        }else if ( G_Signal_Common.Instance.nGuideStep == 3 )
        {
            if ( !bFlag ) 
            {
                ProcessDelay();    
                return;
            }

            // In guide step 3, a single animation plays at (150, -130), then the wait starts
            // again.
            if ( nSubIndex == 0 )
            {
                if ( !tGtrGuide.GetEnableAni() )		
                {
                    Vector3 vPos = new Vector3( 150.0f, -130f );
                    tGtrGuide.SetActiveGAni( vPos );                    
                    nSubIndex ++;                        
                }
            }
            else if ( !tGtrGuide.GetEnableAni() )      
            {
                nSubIndex = 0;
                dtDelay = DateTime.Now;
                bFlag = false;    
            }  
        }                  
    }

    protected void Process_Food2()
    {
    }

    protected void Process_Food3()
    {
    }

    /// <summary>
    /// Hides both guide visuals and restarts the wait with bFirst set, so the next hint comes after
    /// 1000 ms.
    /// </summary>
    protected void CancelGuide()
    {
        tGtrGuide.SetUnActieGAni();
        tGtrGuide.SetUnActieGImg();

        nSubIndex = 0;
        dtDelay = DateTime.Now;
        bFlag = false;    
        bFirst = true;
    }
    
    protected void CheckChnageStep()
    {
        if ( eBeforeMode != G_Signal_Food.Instance.eMode )
        {
            CancelGuide();           
            eBeforeMode = G_Signal_Food.Instance.eMode;                   
        }             
    }

    protected void CheckChnageStep_Food1()
    {
        if ( nBeforeStep != G_Signal_Common.Instance.nGuideStep )
        {
            CancelGuide();
            nBeforeStep = G_Signal_Common.Instance.nGuideStep;
        }       
    }
    // Update is called once per frame
	void Update () 
	{
        CheckChnageStep();

        switch ( G_Signal_Food.Instance.eMode )
        {
            case G_Signal_Food.FOOD_MODE.FM_ROOT:
                Process_Root(); 
                break;

            case G_Signal_Food.FOOD_MODE.FM_FOOD_1:
                Process_Food1(); 
                break;

            case G_Signal_Food.FOOD_MODE.FM_FOOD_2:
                Process_Food2(); 
                break;

            case G_Signal_Food.FOOD_MODE.FM_FOOD_3:
                Process_Food3(); 
                break;
        }
		
        tGtrGuide.Process();
	}
}
