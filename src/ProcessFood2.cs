/*
 * Runs a cereal-making sequence as a state machine on G_Signal_Food.Instance.eF2Step, which Update
 * dispatches once per frame. The steps are: select a cereal, pour pieces until the cereal level
 * caps, move the milk box over the bowl, pour milk, carry spoonfuls to a target area, then return
 * to root mode after a wait. The pointer position comes from G_Signal_Common.Instance.vTmPos.
 * nSubStep and dtCtrTime are shared by every step as a sub-state and a timer, so each step change
 * resets nSubStep to 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProcessFood2 : MonoBehaviour
{
    public GameObject goSelectBox = null;
    public GameObject goBowl = null;
    public Image ImgSelCereal = null;
    public GameObject goGroupCerealPice = null;
    public Image ImgMilkBox = null;
    public Image ImgMilk = null;
    public Animator Ani_MilkDown = null;
    public Image ImgSpoon = null;
    public AudioSource Audio_WaterDown =null;

    /// <summary>
    /// Sub-state within the current step; its meaning differs per step. For example, during cereal
    /// pouring and milk selection, 1 means the held object is over the bowl.
    /// </summary>
    protected int           nSubStep        = 0;
    /// <summary>
    /// Timer start shared by piece spawning, the cereal-end timeout, milk filling, milk levels, the
    /// spoon tilt and the final wait.
    /// </summary>
    protected DateTime      dtCtrTime       = DateTime.Now;

    /// <summary>
    /// Set when the cereal level reaches its cap; it switches ProcessFillCereal from pouring to
    /// waiting for the pieces to clear.
    /// </summary>
    protected bool          bStepEndFlag    = false;
    /// <summary>
    /// Pieces destroyed since the last cereal level rise; every 5 raises the level by one.
    /// </summary>
    protected int           nPiceDestCount  = 0;


    void Start()
    {
        Init();    
    }

    /// <summary>
    /// Resets all visuals and shared food values to the select-cereal start; Update also runs it
    /// whenever the step is F2S_INIT.
    /// </summary>
    protected void Init()
    {
        goBowl.SetActive ( true );
        ImgSelCereal.gameObject.SetActive( false );

        nSubStep        = 0;
        nPiceDestCount  = 0;
        bStepEndFlag    = false;

        ImgMilkBox.gameObject.SetActive( false );
        ImgMilk.gameObject.SetActive( false );
        Ani_MilkDown.gameObject.SetActive( false );
        ImgSpoon.gameObject.SetActive( false );

        G_Signal_Food.Instance.nFood2_CerealLevel   = 0;
        G_Signal_Food.Instance.nFood2_MilkLevel     = 0;

        G_Signal_Food.Instance.nFood2_SelCereal     = -1;
        G_Signal_Food.Instance.eF2Step              = G_Signal_Food.FOOD2_STEP.F2S_SELECT_CEREAL;

        Audio_WaterDown.Stop();
    }

    protected void SetSelCereal()
    {
        ImgSelCereal.gameObject.SetActive( true );    

        string strImgPath = "1_food/cereal_000";
        // The selection index is zero-based, so index 0 builds "1_food/cereal_0001a".
        strImgPath += (G_Signal_Food.Instance.nFood2_SelCereal+1).ToString() + "a";
        ImgSelCereal.sprite = Resources.Load<Sprite>( strImgPath );

        // Placed under the pointer at once, so it does not show at its old position for a frame.
        ImgSelCereal.transform.position = G_Signal_Common.Instance.vTmPos;
        ImgSelCereal.transform.rotation = Quaternion.Euler( 0, 0, 0 );
     
        nPiceDestCount = 0;
    }

    /// <summary>
    /// Creates one falling piece image under goGroupCerealPice, where ProcessPice finds and moves
    /// it each frame.
    /// </summary>
    protected void MakeCerealPice()
    {
        GameObject goPice = new GameObject( "CerealPice" );
        goPice.AddComponent<Image>();
        goPice.AddComponent<RectTransform>();

        string strImgPath = "1_food/";
        switch ( G_Signal_Food.Instance.nFood2_SelCereal )
        {
            case 0:
                strImgPath += "corn_0000";
                break;
            case 1:
                strImgPath += "choco_0000";
                break;
            case 2:
                strImgPath += "marshmallow_0000";
                break;
            case 3:
                strImgPath += "rainbow_0000";
                break;
            case 4:
                strImgPath += "heart_0000";
                break;
        }
        goPice.GetComponent<Image>().sprite = Resources.Load<Sprite>( strImgPath );
        goPice.GetComponent<RectTransform>().sizeDelta = new Vector2( 33.0f, 28.0f );

        // A random tilt of up to 60 degrees and a horizontal jitter of plus or minus 10 spread the
        // pieces out.
        float fAngle = UnityEngine.Random.Range( -60f, 60f );
        goPice.transform.rotation = Quaternion.Euler( new Vector3( 0, 0, fAngle ) );

        // Pieces spawn 75 left of and 10 above the held cereal image; a box at (200, 50) drops
        // pieces around (125, 60).
        Vector3 vPos = ImgSelCereal.transform.position;
        vPos.y += 10;
        vPos.x -= 75;

        float fPosGap = UnityEngine.Random.Range( -10f, 10f );
        vPos.x += fPosGap;

        goPice.transform.position = vPos;
        goPice.transform.parent = goGroupCerealPice.transform;
    }

    /// <summary>
    /// Moves ImgObj to the pointer and tracks whether it is over the bowl. Entering the region (x
    /// from bowl+20 to bowl+140, y from bowl to bowl+200) tilts it 60 degrees, restarts the timer
    /// and sets nSubStep to 1. Leaving the region untilts it and sets nSubStep back to 0.
    /// </summary>
    protected void BowlPosByObjectAction( Image ImgObj )    
    {
        ImgObj.transform.position = G_Signal_Common.Instance.vTmPos;    

        if ( nSubStep == 0 )
        {
            // These nested ifs act as one AND over all four bounds.
            if ( ImgObj.transform.position.x <= ( goBowl.transform.position.x + 140) )  
            if ( ImgObj.transform.position.x >= ( goBowl.transform.position.x +  20) )  
            if ( ImgObj.transform.position.y <= ( goBowl.transform.position.y + 200) ) 
            if ( ImgObj.transform.position.y >= ( goBowl.transform.position.y      ) )  
            {
                ImgObj.transform.rotation = Quaternion.Euler( new Vector3( 0, 0, 60 ) );
                dtCtrTime = DateTime.Now;
                nSubStep = 1;
            }                                                                                        
        }
        else
        {
            // The timer restarts only on entry, so staying inside keeps the same timer, which
            // ProcessFillCereal uses to space out pieces.
            if ( !( ImgObj.transform.position.x <= ( goBowl.transform.position.x + 140) ) ||
                 !( ImgObj.transform.position.x >= ( goBowl.transform.position.x +  20) ) ||
                 !( ImgObj.transform.position.y <= ( goBowl.transform.position.y + 200) ) ||
                 !( ImgObj.transform.position.y >= ( goBowl.transform.position.y      ) ) )
            {
                ImgObj.transform.rotation = Quaternion.Euler( new Vector3( 0, 0, 0 ) );
                nSubStep = 0;
            }   
        }
                                                                                           
    }

    /// <summary>
    /// Each frame, moves every piece down 2 units plus a Translate of (-0.5, -0.5), and destroys
    /// pieces at y -70 or below.
    /// </summary>
    protected void ProcessPice()    
    {
        Image[] imgList = goGroupCerealPice.GetComponentsInChildren<Image>();
        for ( int i=0; i<imgList.Length; i++ )
        {
            Vector3 vPos = imgList[i].transform.position;  
            vPos.y -= 2.0f;
            imgList[i].transform.position = vPos;
         
            imgList[i].transform.Translate( new Vector3( -0.5f, -0.5f ) );

            // Starting from level 0, the 20th destroyed piece pushes the level to 4, which is held
            // at 3; that sets bStepEndFlag and restarts the timer.
            if ( imgList[i].transform.position.y <= -70)
            {
                nPiceDestCount ++;
                if ( nPiceDestCount >= 5 )
                {
                    nPiceDestCount  = 0;
                    G_Signal_Food.Instance.nFood2_CerealLevel ++;
                    if ( G_Signal_Food.Instance.nFood2_CerealLevel >= 4 )
                    {
                        G_Signal_Food.Instance.nFood2_CerealLevel = 3;   
                        
                        dtCtrTime    = DateTime.Now;
                        bStepEndFlag    = true;                    
                    }
                }

                DestroyObject ( imgList[i].gameObject );                   
            }
        }

    }

    /// <summary>
    /// Waits until nSelectIndex holds a value other than -1, then stores it, shows the chosen box
    /// and advances to F2S_FILL_CEREAL. Setting nSelectIndex back to -1 consumes the selection so
    /// it is not applied twice.
    /// </summary>
    protected void ProcessSelectCereal()
    {
        if ( G_Signal_Common.Instance.nSelectIndex != -1)
        {                                                                            
            G_Signal_Food.Instance.nFood2_SelCereal = G_Signal_Common.Instance.nSelectIndex;
            SetSelCereal();

            goSelectBox.SetActive( false );
            nSubStep = 0;
            G_Signal_Food.Instance.eF2Step = G_Signal_Food.FOOD2_STEP.F2S_FILL_CEREAL;

            G_Signal_Common.Instance.nSelectIndex = -1;            
        }
    }

    protected void ProcessFillCereal()
    {
        if ( !bStepEndFlag)
        {
            ImgSelCereal.transform.position = G_Signal_Common.Instance.vTmPos;

            BowlPosByObjectAction(ImgSelCereal);
            switch ( nSubStep )
            {
                case 0:
                    break;
                case 1:
                {
                    TimeSpan tmGap = DateTime.Now - dtCtrTime;             
                    // While the box is tilted over the bowl, a new piece spawns every 200 ms,
                    // about five a second.
                    if ( tmGap.TotalMilliseconds >= 200 )
                    {                                                                                    
                        MakeCerealPice();
                        dtCtrTime = DateTime.Now;
                    }
                }
                    break;
            }      
        }
        else    
        {
            // After the cap, the box hides, and the step ends either when no pieces remain or 5000
            // ms after the cap, in which case any leftover pieces are destroyed.
            bool    bStepExitFlag   = false; 

            ImgSelCereal.gameObject.SetActive( false );

            Image[] imgList = goGroupCerealPice.GetComponentsInChildren<Image>();
            if ( imgList.Length <= 0 )
            {
                bStepExitFlag = true;
            }

            TimeSpan tmGap = DateTime.Now - dtCtrTime;                          
            if ( tmGap.TotalMilliseconds >= 5000 )
            {
                foreach ( Image tImg in imgList )
                {
                    DestroyObject( tImg.gameObject );    
                }

                bStepExitFlag = true;
            }
            
            if ( bStepExitFlag )
            {
                nSubStep = 0;
                G_Signal_Food.Instance.eF2Step = G_Signal_Food.FOOD2_STEP.F2S_SELECT_MILK;
                ImgMilkBox.gameObject.SetActive( true );

                ImgMilkBox.transform.rotation = Quaternion.Euler( new Vector3( 0, 0, 0 ) );

                // Sets nMosueState to 0 and moves vTmPos to (145, -30), so the milk box starts
                // there instead of at the last cereal box position.
                G_Signal_Common.Instance.nMosueState = 0;
                G_Signal_Common.Instance.vTmPos = new Vector3( 145, -30, 0);

                bStepEndFlag    = false;                
            }
            
        }

        // Runs in both branches, so pieces already falling keep moving and landing after the cap.
        ProcessPice();
    }

    /// <summary>
    /// The milk step begins as soon as BowlPosByObjectAction reports the box over the bowl; the box
    /// then snaps to a fixed pour position at (130, 110).
    /// </summary>
    protected void ProcessSelectMilk()
    {
        BowlPosByObjectAction(ImgMilkBox);      
        if ( nSubStep == 1 )
        {        
            ImgMilkBox.transform.position  =  new Vector3( 130, 110, 0 ); 
            nSubStep = 0;                            
            G_Signal_Food.Instance.eF2Step = G_Signal_Food.FOOD2_STEP.F2S_FILL_MILK;
        }             
    }

    /// <summary>
    /// Sub-state 0 starts the pour with a zero-height milk image and the sound, 1 grows the image,
    /// and 2 counts milk levels every 600 ms.
    /// </summary>
    protected void ProcessFillMilk()
    {
        switch ( nSubStep ) 
        {
            case 0:          
            {
                dtCtrTime = DateTime.Now;

                ImgMilk.gameObject.SetActive( true );

                Vector2 size = ImgMilk.GetComponent<RectTransform>().sizeDelta;
                size.Set(70,0);
                ImgMilk.GetComponent<RectTransform>().sizeDelta = size;

                Audio_WaterDown.Play();
                nSubStep = 1;
                break;
            }
            case 1:
            {
                TimeSpan tmGap = DateTime.Now - dtCtrTime;                          
                // Height rises linearly to 152 over 400 ms; at 200 ms it is 76.
                float fHigh = ((152f) * ((float)tmGap.TotalMilliseconds / 400.0f)); 
                if ( fHigh >= 152f )
                {
                    fHigh = 152f;  
                    // At full height, the falling-milk animation starts and the timer restarts for
                    // level counting.
                    Ani_MilkDown.GetComponent<Transform>().position = new Vector3( 0f, -50f, 0 );                 
                    Ani_MilkDown.gameObject.SetActive( true );                    
                    Ani_MilkDown.Play( "Milk_Down" );

                    dtCtrTime = DateTime.Now;
                    nSubStep = 2;
                }

                Vector2 size = ImgMilk.GetComponent<RectTransform>().sizeDelta;
                size.Set(70,fHigh);
                ImgMilk.GetComponent<RectTransform>().sizeDelta = size;
                break;                    
            }                                    
            case 2 :    
            {
                TimeSpan tmGap = DateTime.Now - dtCtrTime;                          
                if ( tmGap.TotalMilliseconds >= 600 )
                {
                    dtCtrTime = DateTime.Now;
                    G_Signal_Food.Instance.nFood2_MilkLevel ++;
                    // Three level ticks, about 1800 ms, finish the pour. The milk visuals are
                    // hidden, vTmPos becomes (200, 0), and the spoon appears 50 left of it.
                    if ( G_Signal_Food.Instance.nFood2_MilkLevel >= 3 )
                    {
                        nSubStep = 0;
                        Ani_MilkDown.gameObject.SetActive( false );   
                        ImgMilk.gameObject.SetActive( false );                                
                        ImgMilkBox.gameObject.SetActive( false );

                        ImgSpoon.gameObject.SetActive( true );

                        G_Signal_Common.Instance.vTmPos = new Vector3( 200, 000, 0 );
                        Vector3 vTmPos = G_Signal_Common.Instance.vTmPos;    
                        vTmPos.x -= 50;
                        ImgSpoon.transform.position = vTmPos;        
                        ImgSpoon.transform.rotation = Quaternion.Euler( new Vector3( 0, 0, 0 ) );
                        ImgSpoon.sprite = Resources.Load<Sprite>( "1_Food/spoon_cereal" );

                        Audio_WaterDown.Stop();

                        G_Signal_Food.Instance.eF2Step = G_Signal_Food.FOOD2_STEP.F2S_EAT;
                    }    
                }                                            
                break;                                                                                                    
            }
        }                        
    }

    /// <summary>
    /// Sub-state 0 moves the spoon with the pointer until it enters a region over the bowl.
    /// Sub-state 1 waits 200 ms, then loads a filled spoon and lowers both the cereal and milk
    /// levels. Sub-state 2 carries the spoon to a target area around (0, 37), where nMosueState 3
    /// completes a bite.
    /// </summary>
    protected void ProcessEat()
    {                             
        switch ( nSubStep ) 
        {
            case 0:
            {            
                Vector3 vTmPos = G_Signal_Common.Instance.vTmPos;    
                    vTmPos.x -= 50;
                    ImgSpoon.transform.position = vTmPos;

                if ( nSubStep == 0 )
                {
                // The spoon region is x from bowl-20 to bowl+80 and y from bowl+20 to bowl+80,
                // smaller than the pouring region.
                if ( ImgSpoon.transform.position.x <= ( goBowl.transform.position.x + 80) )  
                if ( ImgSpoon.transform.position.x >= ( goBowl.transform.position.x - 20) )  
                if ( ImgSpoon.transform.position.y <= ( goBowl.transform.position.y + 80) ) 
                if ( ImgSpoon.transform.position.y >= ( goBowl.transform.position.y + 20) )  
                {
                    ImgSpoon.transform.rotation = Quaternion.Euler( new Vector3( 0, 0, 30 ) );
                    dtCtrTime = DateTime.Now;
                    nSubStep = 1;
                }                                                                                        
                }            
            }
            break;
            case 1:
                TimeSpan tmGap = DateTime.Now - dtCtrTime;                          
                if ( tmGap.TotalMilliseconds >= 200 )
                {
                    string strImgPath = "1_food/";
                    switch ( G_Signal_Food.Instance.nFood2_SelCereal )
                    {
                        case 0:
                            strImgPath += "spoon_corn";
                            break;
                        case 1:
                            strImgPath += "spoon_choco";
                            break;
                        case 2:
                            strImgPath += "spoon_marshmallow";
                            break;
                        case 3:
                            strImgPath += "spoon_rainbow";
                            break;
                        case 4:
                            strImgPath += "spoon_heart";
                            break;
                    }
                    ImgSpoon.sprite  = Resources.Load<Sprite>( strImgPath ); 
                    ImgSpoon.transform.rotation = Quaternion.Euler( new Vector3( 0, 0, 0 ) );

                    // Each scoop lowers the cereal level by one, so starting from 3, the third
                    // scoop reaches 0.
                    G_Signal_Food.Instance.nFood2_CerealLevel --;
                    G_Signal_Food.Instance.nFood2_MilkLevel --;
                    nSubStep =2;
                }
                break;
            case 2:  
                {   
                    Vector3 vTmPos = G_Signal_Common.Instance.vTmPos;    
                    vTmPos.x -= 50;
                    ImgSpoon.transform.position = vTmPos;
                    Vector3 vPos = ImgSpoon.transform.position;    
                    Vector3 vStdpos = new Vector3( 0f, 37.0f, 0 );  
                    float fWGap = 60;
                    float fHGap = 50;
                    
                    // Strict bounds: x between -60 and 60 and y between -13 and 87, both
                    // exclusive.
                    if ( ( (vStdpos.x - fWGap)  < vPos.x ) &&
                         ( (vStdpos.x + fWGap)  > vPos.x ) &&
                         ( (vStdpos.y - fHGap)  < vPos.y ) &&
                         ( (vStdpos.y + fHGap)  > vPos.y ) )
                    {
                        // Inside the area, any nMosueState other than 3 sets EAT_READY; a value of
                        // 3 completes the bite.
                        if ( G_Signal_Common.Instance.nMosueState != 3)
                        {
                            G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.EAT_READY;
                        }
                        else
                        {
                            // Resets to an empty spoon at (200, 0) for the next scoop.
                            nSubStep = 0;
                            ImgSpoon.sprite  = Resources.Load<Sprite>( "1_Food/spoon_cereal" ); 
                            G_Signal_Common.Instance.vTmPos = new Vector3( 200, 000, 0 );
                            ImgSpoon.transform.position = G_Signal_Common.Instance.vTmPos;

                            G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.EAT_FOOD3;    

                            // With no cereal left, the step moves to F2S_GO_ROOT and starts its
                            // 4000 ms wait; at level 2, reached after the first scoop,
                            // eBabyStateAdd is set as well.
                            if ( G_Signal_Food.Instance.nFood2_CerealLevel <= 0 )
                            {
                                dtCtrTime = DateTime.Now;
                                G_Signal_Food.Instance.eF2Step = G_Signal_Food.FOOD2_STEP.F2S_GO_ROOT;    

                            }else if ( G_Signal_Food.Instance.nFood2_CerealLevel == 2 )
                            {
                                G_Signal_Common.Instance.eBabyStateAdd =  G_Signal_Data.PLAY_TYPE.JJU_JJOO;
                            }
  
                        }
                    } 
                    else    
                    {
                        // Outside the area, the state is set back to NORMAL every frame.
                        G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.NORMAL;    
                    }      
                }                                                                                                         
                break;
        }        
    }

    /// <summary>
    /// 4000 ms after the last bite, hides the bowl and spoon and switches the food mode to FM_ROOT.
    /// </summary>
    protected void ProcessGoRoot()
    {
        TimeSpan tmGap = DateTime.Now - dtCtrTime;
        if ( tmGap.TotalMilliseconds >= 4000 )
        {
            goBowl.SetActive (false); 
            ImgSpoon.gameObject.SetActive (false);             
            G_Signal_Food.Instance.eMode = G_Signal_Food.FOOD_MODE.FM_ROOT;
        }         
    }

    // Update is called once per frame
    void Update()
    {
        // Only one step handler runs per frame; a handler that changes eF2Step hands over to the
        // next handler on the following frame.
        switch ( G_Signal_Food.Instance.eF2Step )
        {
            case G_Signal_Food.FOOD2_STEP.F2S_INIT:
		        Init();
                break;
            case G_Signal_Food.FOOD2_STEP.F2S_SELECT_CEREAL:
		        ProcessSelectCereal();
                break;
            case G_Signal_Food.FOOD2_STEP.F2S_FILL_CEREAL:
                ProcessFillCereal();
                break;
            case G_Signal_Food.FOOD2_STEP.F2S_SELECT_MILK:
                ProcessSelectMilk();
                break;
            case G_Signal_Food.FOOD2_STEP.F2S_FILL_MILK:  
                ProcessFillMilk();
                break;
            case G_Signal_Food.FOOD2_STEP.F2S_EAT:    
                ProcessEat();
                break;
            case G_Signal_Food.FOOD2_STEP.F2S_GO_ROOT:
                ProcessGoRoot();
                break;               
        }
    }
}
