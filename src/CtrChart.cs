/*
 * Slides a chart panel between a parked position and a visible height while showing one of eleven
 * sub images. OpenChart picks the image, whether goCtrSign is shown and the target y; CloseChart
 * targets the parked position. Update moves the panel with G_Function.MoveObj over 700 ms from the
 * recorded start time. Callers poll GetActionState until the move ends before taking their next
 * step.
 */
using UnityEngine;
using System;

public class CtrChart : MonoBehaviour
{
    protected enum CHART_IMG { TICK = 0, OINTMENT, GROUP_PRESCRIPTION, FACE_HAPPY, FLU, PAD, INDIGESTION, SPAY, BROKEN, BROKEN_SUCESS, FACE_NORMAL , MAX = 11};
    /// <summary>
    /// Exposes two image indices as ints for callers: TMM is 4 and PAD_SELECT is 5.
    /// </summary>
    public static class CHART_TYPE { public const int TMM = (int)CHART_IMG.FLU, PAD_SELECT = (int)CHART_IMG.PAD; }

    /// <summary>
    /// Indexed by CHART_IMG. All eleven slots must be assigned, because SetSubImg touches each one.
    /// </summary>
    public GameObject[] goSubImg = new GameObject[(int)CHART_IMG.MAX];

    public GameObject goCtrSign;

    protected DateTime dtCtrTime;
    protected bool bAction;
    protected Vector3 vStart;
    protected Vector3 vEnd;

    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        // Parked position, the same point CloseChart returns to.
        vStart = new Vector3(245, -460);
        this.transform.position = vStart;
        bAction = false;
        goCtrSign.active = false;
    }

    public void OpenChart(int nSubImg)
    {
        bAction = true;
        dtCtrTime = DateTime.Now;
        // Starts from the current position, so a call made during a move restarts the timing from
        // that point.
        vStart = this.transform.position;
        // Default target. An index outside the enum keeps this target and leaves the sub images
        // unchanged.
        vEnd = new Vector3(245, -170);

        switch ((CHART_IMG)nSubImg)
        {
            case CHART_IMG.TICK:
                SetSubImg(CHART_IMG.TICK);
                goCtrSign.active = false;
                vEnd = new Vector3(245, -170);
                break;
            case CHART_IMG.OINTMENT:
                SetSubImg(CHART_IMG.OINTMENT);
                goCtrSign.active = false;
                vEnd = new Vector3(245, -170);
                break;
            case CHART_IMG.GROUP_PRESCRIPTION:
                SetSubImg(CHART_IMG.GROUP_PRESCRIPTION);
                goCtrSign.active = false;
                vEnd = new Vector3(245, -100);
                break;
            // The two face images show goCtrSign and raise the panel highest, to y 0.
            case CHART_IMG.FACE_HAPPY:
                SetSubImg(CHART_IMG.FACE_HAPPY);
                goCtrSign.active = true;
                vEnd = new Vector3(245, 0);
                break;
            case CHART_IMG.FLU:
                SetSubImg(CHART_IMG.FLU);
                goCtrSign.active = false;
                vEnd = new Vector3(245, -170);
                break;
            case CHART_IMG.PAD:
                SetSubImg(CHART_IMG.PAD);
                goCtrSign.active = false;
                vEnd = new Vector3(245, -170);
                break;
            case CHART_IMG.INDIGESTION:
                SetSubImg(CHART_IMG.INDIGESTION);
                goCtrSign.active = false;
                vEnd = new Vector3(245, -150);
                break;
            case CHART_IMG.SPAY:
                SetSubImg(CHART_IMG.SPAY);
                goCtrSign.active = false;
                vEnd = new Vector3(245, -130);
                break;
            case CHART_IMG.BROKEN:
                SetSubImg(CHART_IMG.BROKEN);
                goCtrSign.active = false;
                vEnd = new Vector3(245, -170);
                break;
            case CHART_IMG.BROKEN_SUCESS:
                SetSubImg(CHART_IMG.BROKEN_SUCESS);
                goCtrSign.active = false;
                vEnd = new Vector3(245, -170);
                break;

            case CHART_IMG.FACE_NORMAL:
                SetSubImg(CHART_IMG.FACE_NORMAL);
                goCtrSign.active = true;
                vEnd = new Vector3(245, 0);
                break;
        }
    }

    public void CloseChart()
    {
        bAction = true;
        dtCtrTime = DateTime.Now;
        vStart = this.transform.position;
        vEnd = new Vector3(245, -460);
    }

    public bool GetActionState()
    {
        if (bAction == true)
            return true;
        return false;
    }

    protected void SetSubImg( CHART_IMG eMode)
    {
        for( int i=0; i<(int)CHART_IMG.MAX; i++)
        {
            goSubImg[i].active = false;
        }
        goSubImg[(int)eMode].active = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (bAction == true)
        {
            this.transform.position = G_Function.Instance.MoveObj(dtCtrTime, vStart, vEnd, 700);
            // The move ends only on exact equality with vEnd, so MoveObj must return vEnd itself
            // once 700 ms pass; until then GetActionState stays true.
            if (this.transform.position == vEnd)
            {
                bAction = false;
            }
        }
    }
}
