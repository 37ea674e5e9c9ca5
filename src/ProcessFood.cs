using UnityEngine;
using UnityEngine.UI;

public class ProcessFood : MonoBehaviour 
{
    // Pin on the Game canvas, BT menu click 
    public GameObject goGameFood1;
    public GameObject goGameFood2;
    public GameObject goSelectBoxFood2;
    public GameObject goSelectBoxViewBox;
    public GameObject goScrollFood3;
    public GameObject goGameFood3;
    public Image ImgFood3;
    public AudioSource Audio_BGM;

    // switch for init, first time op this game each food mode 
    protected bool bFirst;
    // switch for use - eat completed state toggle  
    protected int nBeforeEatLevel;

	// Use this for initialization
	void Start () {
        Init();
	}
    void Init()
    {
        // Entering the food scene sets the play type so the home screen's fade logic is not
        // triggered by MAX_PLAY.
        G_Signal_Data.Instance.ePlayType = G_Signal_Data.PLAY_TYPE.JJU_JJOO;
        G_Signal_Food.Instance.eMode = G_Signal_Food.FOOD_MODE.FM_ROOT;
        // bFirst makes the next mode handler set up its objects once; a menu switch sets it again.
        bFirst = true;
        goGameFood1.active = false;
        goGameFood2.active = false;
        goSelectBoxFood2.active = false;
        goScrollFood3.active = false;
        goGameFood3.active = false;
        nBeforeEatLevel = 0;
        // Clears any item picked in an earlier visit, since the singleton keeps its values.
        G_Signal_Food.Instance.nFood1_Item = -1 ;
    }
    void OnEnable()
    {
        Init();
    }    
    // ProcessFood1 
    protected void Process_Food1()
    {
        if(true == bFirst)
        {
            goGameFood1.active = true;
            goGameFood3.active = false;
            goGameFood2.active = false;
            goSelectBoxFood2.active = false;
            goScrollFood3.active = false;

            // Refreshes baby state on entering each mini-game.
            G_Function.Instance.CheckBabyState();   
            G_Signal_Food.Instance.eF1Step = G_Signal_Food.FOOD1_STEP.F1S_READY;
            bFirst = false;
        }

        // ProcessFood1 end : root food mode
        // root, UI , 1,2,3 
        if(G_Signal_Food.FOOD1_STEP.F1S_GO_ROOT == G_Signal_Food.Instance.eF1Step)
        {              
            goGameFood1.active = false;
            G_Signal_Food.Instance.eMode = G_Signal_Food.FOOD_MODE.FM_ROOT; 
        }
    }
    // ProcessFood2 
    protected void Process_Food2()
    {
        if(true == bFirst)
        {
            goGameFood1.active = false;
            goGameFood2.active = true;
            goSelectBoxFood2.active = true;
            // 셀렉트 박스 위치 초기화 
            goSelectBoxViewBox.transform.localPosition = new Vector3(0f, -146f);
            goGameFood3.active = false;
            goScrollFood3.active = false;

            // baby state input 
            G_Function.Instance.CheckBabyState();

            // step process setInit 
            G_Signal_Food.Instance.eF2Step = G_Signal_Food.FOOD2_STEP.F2S_INIT;
            bFirst = false;
        }
    }
    // ProcessFood3  - ProcessFood3 class, ProcessFood3 image button Change and control 
    protected void Process_Food3()
    {
        if(true == bFirst)
        {
            goGameFood1.active = false;
            goGameFood2.active = false;
            goSelectBoxFood2.active = false;
            goGameFood3.active = false;
            goScrollFood3.active = true;
            // Opening the menu is no feeding: level and before level match, so only the pick
            // below counts.
            nBeforeEatLevel = 1;

            // FOOD3 game processing controller - baby, eat level 
            G_Signal_Food.Instance.nFood3_EatLevel = 1;

            G_Function.Instance.CheckBabyState();
            bFirst = false;
        }

        // child item setting event 
        // selectd index, mouse action state EAT READY - mouse up outFocus 
        // mouse up (MOUSE_UP) : first eating image, baby state board  
        if(-1 != G_Signal_Common.Instance.nSelectIndex)
        {
            if(3 == G_Signal_Common.Instance.nMosueState)
            {
                goGameFood3.active = true;
                goScrollFood3.active = false;
                nBeforeEatLevel = 0;

                // FOOD3 game processing controller - baby, eat level 
                G_Signal_Food.Instance.nFood3_EatLevel = 1;

                G_Signal_Food.Instance.nFood3_Idx = G_Signal_Common.Instance.nSelectIndex;            
            }          
            // The pick is consumed every frame so it is handled once.
            G_Signal_Common.Instance.nSelectIndex = -1;
        }

        // ProcessFood3 state event change 
        if(G_Signal_Food.Instance.nFood3_EatLevel != nBeforeEatLevel)
        {
            // eat food 3 - eat first, add play level , sub state level
            if( 1 == G_Signal_Food.Instance.nFood3_EatLevel)
                G_Signal_Common.Instance.eBabyStateAdd = G_Signal_Data.PLAY_TYPE.JJU_JJOO;

            // Level 4 means the fruit is gone: three bites, images _0001 to _0003, then the game
            // closes.
            if( 4 <= G_Signal_Food.Instance.nFood3_EatLevel)
            {
                // event about eating food 3, off game object eat object
                goGameFood3.active = false;
                // root, UI , 1,2,3 
                // when food3_EatEnd 
                G_Signal_Food.Instance.eMode = G_Signal_Food.FOOD_MODE.FM_ROOT; 
            }
            else
            {
                string strImgPath = string.Empty;
                switch(G_Signal_Food.Instance.nFood3_Idx)
                {
                    case 0:
                        strImgPath = "1_food/apple_000";
                    break;
                    case 1:
                        strImgPath = "1_food/banana_000";
                    break;
                    case 2:
                        strImgPath = "1_food/blueberry_000";
                    break;
                    case 3:
                        strImgPath = "1_food/strawberry_000";
                    break;
                }
                // Level n picks sprite "_000n", for example "apple_0002" at level 2.
                strImgPath += G_Signal_Food.Instance.nFood3_EatLevel.ToString();
                ImgFood3.sprite = (Sprite)Resources.Load(strImgPath, typeof(Sprite));
            }
            // Remembering the level makes this block run only when a bite changes it.
            nBeforeEatLevel = G_Signal_Food.Instance.nFood3_EatLevel;
        }
    }

    // event for menu button 
    protected void ProcessUI()
    {
        switch(G_Signal_Food.Instance.eUI)
        {
            case G_Signal_Food.FOOD_PLAY_UI.MENU_FOOD_1:
                if(G_Signal_Food.FOOD_MODE.FM_FOOD_1 != G_Signal_Food.Instance.eMode)
                {
                    // Choosing a different game sets bFirst so its handler sets up its objects;
                    // choosing the current game does nothing.
                    bFirst = true;
                    G_Signal_Food.Instance.eMode = G_Signal_Food.FOOD_MODE.FM_FOOD_1;
                }                
            break;
            case G_Signal_Food.FOOD_PLAY_UI.MENU_FOOD_2:
                if(G_Signal_Food.FOOD_MODE.FM_FOOD_2 != G_Signal_Food.Instance.eMode)
                {
                    bFirst = true;
                    G_Signal_Food.Instance.eMode = G_Signal_Food.FOOD_MODE.FM_FOOD_2;
                }
            break;
            case G_Signal_Food.FOOD_PLAY_UI.MENU_FOOD_3:
                if(G_Signal_Food.FOOD_MODE.FM_FOOD_3 != G_Signal_Food.Instance.eMode)
                {
                    bFirst = true;
                    G_Signal_Food.Instance.eMode = G_Signal_Food.FOOD_MODE.FM_FOOD_3;
                }
            break;
            case G_Signal_Food.FOOD_PLAY_UI.BT_LEFT:
                G_Signal_Food.Instance.bBtLeft = true;
            break;
            case G_Signal_Food.FOOD_PLAY_UI.BT_RIGHT:
                G_Signal_Food.Instance.bBtRight = true;
            break;
        }
        // The button event is cleared each frame so each click acts once.
        G_Signal_Food.Instance.eUI = G_Signal_Food.FOOD_PLAY_UI.NONE;
    }

	// Update is called once per frame
	void Update () 
    {
        ProcessUI();// event about menu button
        switch(G_Signal_Food.Instance.eMode)
        {
            case G_Signal_Food.FOOD_MODE.FM_ROOT:
                // The food BGM starts once when the menu root first shows; its clip stays set
                // afterwards.
                if(null == Audio_BGM.clip )
                {
                    // load : bgm
                    Audio_BGM.clip = (AudioClip)Resources.Load("0_sound/BGM/bgm_food");
                    Audio_BGM.loop = true;
                    Audio_BGM.Play();
                }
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
	}
}
