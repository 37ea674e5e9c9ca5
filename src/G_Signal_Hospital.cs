/*
 * Holds the state that hospital components share: click signals, bite counters, the ointment lock,
 * sign progress and other step flags. It is a plain class, created on first access to Instance and
 * kept in a static field. Its values therefore last until the process ends unless components reset
 * them.
 */
using UnityEngine;

public class G_Signal_Hospital
{
    private static G_Signal_Hospital me = null;
    public static G_Signal_Hospital Instance
    {
        get
        {
            if( me == null)
            {
                me = new G_Signal_Hospital();
            }
            return me;
        }
    }

    public enum BT_HOSPITAL { None = 0, ROOT_MENU_0, ROOT_MENU_1, ROOT_MENU_2, ROOT_MENU_3 };
    public BT_HOSPITAL eBTClick;

    /// <summary>
    /// Set by chart button clicks; Process_Prescription clears it to NONE before and after reading
    /// a choice.
    /// </summary>
    public enum BT_CHART { NONE = 0, CHART, PRESCRIT_BAND, PRESCRIT_SYRINGE, PRESCRIT_PILL, PRESCRIT_BANDAGE  };
    public BT_CHART eBT_Chart;

    public int nViewBitten;
    public int nViewOintment;

    /// <summary>
    /// Held by the one bite mark whose ointment is growing; other marks skip ApplyOintment while it
    /// is true.
    /// </summary>
    public bool bActionOintment;
    public Vector3 vecPosActionOintment;

    // 밴드
    public int nSelectBox;
    // 밴드 붙일 수 있는 트리거
    public Transform tpBandTrigger;

    public bool bChecking;

    // 싸인
    public bool bStartSign;
    public bool bEndSign;

    // 해열
    public bool bSetPad;
    public bool bEndFever;
    public bool bPadBinInput;

    // X-Ray
    public bool bXrayCheck;

    // 아픈배
    public bool bHurtTrigger;
    public Vector3 vPosHurt;

    // 뼈사진
    public int nBoneClickIdx;
    public bool bBoneTrigger;
    public Vector3 vPosBoneTrigger;
    public int nBoneSucessCount;

    // 붕대 감을 수 있는 시간대
    public bool bSetBandTime;

    // 알약 선택
    public int nClickPillBox;

    public bool bOutGame;

    private G_Signal_Hospital()
    {
        eBTClick = BT_HOSPITAL.None;
        eBT_Chart = G_Signal_Hospital.BT_CHART.NONE;
        nViewBitten = 0;
        nViewOintment = 0;
        bActionOintment = false;
        tpBandTrigger = null;
        vecPosActionOintment = new Vector3();
        // Here and in the bone and pill indices, -1 means nothing has been chosen yet.
        nSelectBox = -1;
        bChecking = false;
        bEndSign = false;
        bStartSign = false;
        bSetPad = false;
        bEndFever = false;
        bPadBinInput = false;
        bSetBandTime = false;
        bXrayCheck = false;
        bHurtTrigger = false;
        vPosHurt = new Vector3();
        nBoneClickIdx = -1;
        bBoneTrigger = false;
        vPosBoneTrigger = new Vector3();
        nBoneSucessCount = 0;
        nClickPillBox = -1;
        bOutGame = false;
    }
}
