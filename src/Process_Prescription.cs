/*
 * Runs the prescription round as a state machine polled from Update. SELECT opens the chart on its
 * prescription image, shows a touch guide and waits for one of four prescription buttons. It then
 * judges the choice against the root game type, closes the chart and spawns the matching sub-game
 * object. SUB_PROCESS waits for that object to go away. APPROVAL opens the chart with a happy or
 * normal face, waits for a signature, closes the chart and flags leaving the game three seconds
 * later; every chart move is awaited through GetActionState.
 */
using UnityEngine;
using System;

public class Process_Prescription : MonoBehaviour
{
    protected enum STEP { NONE = 0, SELECT, SUB_PROCESS, APPROVAL };

    public Animator Ani_Check;
    public CtrChart scCtrChart;
    public GameObject goSelectBox;
    public GameObject goHead;
    public Process_Guide_Hospital CtrGuid;

    /// <summary>
    /// eStep picks the phase and nSubStep the step inside it; each phase expects nSubStep to start
    /// at 0.
    /// </summary>
    protected STEP eStep;
    protected int nSubStep;
    protected DateTime dtCtrTime;

    protected int nPrescript;                           // 0: Band, 1:주사, 2:약(알약), 3: 붕대
    protected int nBandCount;
    protected int nMaxBandCount;
    protected GameObject goSelBand;
    protected int nRootGameType;
    protected int nBandagePos;

    protected bool bResultFaseHappy;
    protected GameObject goSubGame;

    // 붕대 감기
    public GameObject goBabyHead;
    public GameObject goBabyDiaper;
    public GameObject goBabyLeg_L;
    public GameObject goBabyLeg_R;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Also resets nRootGameType to -1, so SetGameType must be called after enabling. With -1, no
    /// choice counts as happy.
    /// </summary>
    void OnEnable()
    {
        eStep = STEP.NONE;
        nSubStep = 0;
        nPrescript = -1;
        nRootGameType = -1;
        nMaxBandCount = 0;
        bResultFaseHappy = false;
    }

    public void SetGameType(int nGameType)
    {
        nRootGameType = nGameType;
    }

    /// <summary>
    /// nBandagePos is not reset on enable and is passed only to the bandage sub-game.
    /// </summary>
    public void SetBandagePos(int nPos)
    {
        nBandagePos = nPos;
    }

    protected void Process_Select()
    {
        switch (nSubStep)
        {
            case 0:
                Ani_Check.gameObject.active = false;
                dtCtrTime = DateTime.Now;
                nSubStep = 1;
                break;
            case 1:
                // Index 2 is the prescription group image, which the chart raises to y -100.
                scCtrChart.OpenChart(2);
                nSubStep = 2;
                break;
            case 2:
                if (scCtrChart.GetActionState() == false)
                {
                    Vector3[] vTouchPos = new Vector3[4]
                    {
                        new Vector3(220, -70), new Vector3(340, -70), new Vector3(220, -190), new Vector3(340, -190)
                    };
                    CtrGuid.SetActiveAni(vTouchPos, 4);

                    // Clearing here drops any chart click made while the chart was moving.
                    G_Signal_Hospital.Instance.eBT_Chart = G_Signal_Hospital.BT_CHART.NONE;
                    nSubStep = 3;
                }
                break;
            case 3:
                bool bSelect = false;
                switch (G_Signal_Hospital.Instance.eBT_Chart)
                {
                    case G_Signal_Hospital.BT_CHART.PRESCRIT_BAND:
                        nPrescript = 0;
                        bSelect = true;
                        break;
                    case G_Signal_Hospital.BT_CHART.PRESCRIT_SYRINGE:
                        nPrescript = 1;       
                        bSelect = true;
                        break;
                    case G_Signal_Hospital.BT_CHART.PRESCRIT_PILL:
                        nPrescript = 2;
                        bSelect = true;
                        break;
                    case G_Signal_Hospital.BT_CHART.PRESCRIT_BANDAGE:
                        nPrescript = 3;
                        bSelect = true;
                        break;
                }
                G_Signal_Hospital.Instance.eBT_Chart = G_Signal_Hospital.BT_CHART.NONE;

                bResultFaseHappy = false;
                // Decides whether the choice fits the game type: types 0 and 1 accept syringe or
                // pill, type 2 accepts band or pill, and type 3 accepts syringe, pill or bandage.
                // Example: type 2 with the bandage gives false, so approval later shows the normal
                // face.
                switch( nRootGameType)
                {
                    case 0:
                        if(nPrescript == 1 || nPrescript == 2)
                        {
                            bResultFaseHappy = true;
                        }
                        break;
                    case 1:
                        if(nPrescript == 1 || nPrescript == 2)
                        {
                            bResultFaseHappy = true;
                        }
                        break;
                    case 2:
                        if(nPrescript == 0 || nPrescript == 2)
                        {
                            bResultFaseHappy = true;
                        }
                        break;
                    case 3:
                        if (nPrescript == 1 || nPrescript == 2 || nPrescript == 3)
                        {
                            bResultFaseHappy = true;
                        }
                        break;
                }
                
                // Without a valid button this step repeats on the next frame; nPrescript stays -1
                // and the result stays false.
                if (bSelect)
                {
                    CtrGuid.SetUnActive();
                    dtCtrTime = DateTime.Now;
                    nSubStep = 4;
                }
                break;
            case 4:
                // The chart must finish moving down before the sub-game is created in step 6.
                scCtrChart.CloseChart();
                nSubStep = 5;
                break;
            case 5:
                if (scCtrChart.GetActionState() == false)
                {
                    nSubStep = 6;
                }
                break;
            case 6:
                // Each sub-game receives its settings through field assignment right after
                // AddComponent; band and bandage also share goSelectBox.
                switch( nPrescript)
                {
                    case 0:
                        goSubGame = new GameObject("CtrBand");
                        CtrBandStep scCtrBand = goSubGame.AddComponent<CtrBandStep>();
                        scCtrBand.nRootGameType = nRootGameType;
                        scCtrBand.goSelectBox = goSelectBox;
                        break;
                    case 1:
                        goSubGame = new GameObject("CtrSyringe");
                        goSubGame.AddComponent<CtrSyrine>();
                        break;
                    case 2:
                        goSubGame = new GameObject("CtrPill");
                        goSubGame.AddComponent<CtrPillStep>();
                        break;
                    case 3:
                        goSubGame = new GameObject("CtrBandage");
                        CtrBandage scCtrBandage = goSubGame.AddComponent<CtrBandage>();
                        scCtrBandage.nRootGameType = nRootGameType;
                        scCtrBandage.nBandagePos = nBandagePos;

                        scCtrBandage.goBabyHead = goBabyHead;
                        scCtrBandage.goBabyDiaper = goBabyDiaper;
                        scCtrBandage.goBabyLeg_L = goBabyLeg_L;
                        scCtrBandage.goBabyLeg_R = goBabyLeg_R;

                        scCtrBandage.goSelectBox = goSelectBox;
                        break;
                }
                // Parenting keeps the sub-game under this object; SUB_PROCESS then polls
                // goSubGame.
                goSubGame.transform.parent = this.transform;

                eStep = STEP.SUB_PROCESS;
                nSubStep = 0;
                break;
        }
    }

    protected void Process_Sub_Game()
    {
        // Unity objects compare equal to null after destruction, so this fires once the sub-game
        // object is destroyed.
        if(goSubGame == null)
        {
            eStep = STEP.APPROVAL;
        }
    }
    protected void Process_Sub_Pill()
    {
        
    }

    protected void Process_Approval()
    {
        switch (nSubStep)
        {
            case 0:
                dtCtrTime = DateTime.Now;
                nSubStep = 1;
                break;
            case 1:
                // Index 3 is the happy face and 10 the normal face; both show the sign area and
                // raise the chart to y 0.
                if(bResultFaseHappy)
                    scCtrChart.OpenChart(3);
                else
                    scCtrChart.OpenChart(10);
                nSubStep = 2;
                break;
            case 2:
                if (scCtrChart.GetActionState() == false)
                {
                    Vector3[] vTouchPos = new Vector3[4]
                    {
                        new Vector3(250, -140), new Vector3(310, -120), new Vector3(270, -160), new Vector3(330, -150)
                    };
                    CtrGuid.SetActiveImg(vTouchPos, 4);

                    nSubStep = 3;
                }
                break;
            case 3:
                // The guide goes away as soon as the pointer reaches the sign area, before the
                // signature is complete.
                if (G_Signal_Hospital.Instance.bStartSign == true)
                {
                    CtrGuid.SetUnActive();
                }
                // CtrSign sets bEndSign after at least 20 points and a release, or when its buffer
                // is full.
                if (G_Signal_Hospital.Instance.bEndSign == true)
                {
                    CtrGuid.SetUnActive();
                    dtCtrTime = DateTime.Now;
                    nSubStep = 4;
                }
                break;
            case 4:
                // Closing returns the chart to its parked y of -460 before the timed exit.
                scCtrChart.CloseChart();
                nSubStep = 5;
                break;
            case 5:
                if (scCtrChart.GetActionState() == false)
                {
                    dtCtrTime = DateTime.Now;
                    nSubStep = 6;
                }
                break;
            case 6:
                // Waits until CheckTimeOver reports 3000 ms past the close, then flags bOutGame,
                // which is set again on every frame after that.
                if (G_Function.Instance.CheckTimeOver(dtCtrTime, 3000) == true)
                {
                    G_Signal_Hospital.Instance.bOutGame = true;
                }
                break;
        }
    }


    // Update is called once per frame
    void Update()
    {
        switch (eStep)
        {
            // The first frame after enable moves into SELECT with a cleared choice.
            case STEP.NONE:
                eStep = STEP.SELECT;
                nSubStep = 0;
                nPrescript = -1;
                break;
            case STEP.SELECT:
                Process_Select();
                break;
            case STEP.SUB_PROCESS:
                Process_Sub_Game( );
                break;
            case STEP.APPROVAL:
                Process_Approval();
                break;
        }
    }
}
