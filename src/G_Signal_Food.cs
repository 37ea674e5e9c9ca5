using UnityEngine;

/* G_Signal_Food.class
 * 
 * food mode , ProcessFood2 step, ProcessFood1 step transition event controll center 
 * set event and signal after event complete Signal controll by each mono gameobject 
*/

public class G_Signal_Food {

    /// <summary>
    /// Plain lazy singleton, not a MonoBehaviour, so its state lasts across scene loads for the
    /// whole run.
    /// </summary>
    private static G_Signal_Food me = null;

    // event for menu button 
    public FOOD_PLAY_UI eUI;
    
    #region ProcessFood1, 2, 3 setting event  
    
    // main setting event 
    public FOOD_MODE eMode;
    
    // FOOD3 member for transition event 
    public int nFood3_Idx;
    public bool bBtLeft;
    public bool bBtRight;
    public int nFood3_EatLevel;

    // FOOD1 step setting , for transition event 
    public FOOD1_STEP eF1Step;
    public int nFood1_Item;

    // FOOD2 step setting , for transition event 
    public FOOD2_STEP eF2Step;
    // FOOD2 status : fill cereal - eF2S_FILL_CEREAL 
    public int nFood2_MilkLevel;
    public int nFood2_CerealLevel;
    public int nFood2_SelCereal;

    #endregion

    // ProcessFood2 step  enum 
    // ProcessFood1 step enum 
    // 1, each food mode 
    // CONTROLLER UI enum 
    public enum FOOD2_STEP
	{
        F2S_INIT = 0,
        F2S_SELECT_CEREAL,
        F2S_FILL_CEREAL,
        F2S_SELECT_MILK,
        F2S_FILL_MILK,
        F2S_EAT,
        F2S_GO_ROOT,
	}
    public enum FOOD1_STEP
	{
        F1S_READY = 0,
        F1S_CLICK_MP,
        F1S_IN_MP,
        F1S_CLICK_KETTLE,
        F1S_IN_WATER,
        F1S_CAP_OFF,
        F1S_EAT_READY,
        F1S_EAT,
        F1S_HAPPY,
        F1S_GO_ROOT,
	}
    public enum FOOD_MODE
    {
        FM_ROOT = 0,
        FM_FOOD_1,
        FM_FOOD_2,
        FM_FOOD_3,
        FM_NONE = -1,
    }
    // ProcessFood1 items (ClickFood1_Item.nIndex); NORMAL: no powder picked
    public enum FOOD1_OBJ
    {
        NORMAL = -1,
        YELLOW_MP = 0,
        BLUE_MP,
        RED_MP,
        KETTLE,
        CAP,
        BADBABY,
    }
    public enum FOOD_PLAY_UI
    {
        NONE = 0,
        MENU_FOOD_1,
        MENU_FOOD_2,
        MENU_FOOD_3,
        BT_LEFT,
        BT_RIGHT
    }

    // init 
    private G_Signal_Food()
    {
        eUI = FOOD_PLAY_UI.NONE;
        eMode = FOOD_MODE.FM_ROOT;
        nFood3_Idx = 0;
        nFood3_EatLevel = 0;

        eF1Step = FOOD1_STEP.F1S_READY;
        // -1 means no feeding item is picked.
        nFood1_Item = -1;

        eF2Step = FOOD2_STEP.F2S_INIT;
        nFood2_MilkLevel     = 0;
        nFood2_CerealLevel   = 0;
        // -1 means no cereal is chosen; BowlCtr starts at -1 too, so no sprites load until a
        // choice.
        nFood2_SelCereal     = -1;

        bBtLeft = false;
        bBtRight = false;
    }
    public static G_Signal_Food Instance
    {        
        get
        {
            // Created on first access with no locking; meant for use from Unity's main thread.
            if (me == null)    
                me = new G_Signal_Food();
            return me;
        } 
    }          	
}
