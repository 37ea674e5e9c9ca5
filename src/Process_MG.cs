/*
 * Runs one treatment round as a step machine that advances once per Update. First a medical
 * instrument follows a shared position until three bite marks have been found. Then a chart opens
 * and closes twice around user button presses, and an ointment is shown until it has been viewed
 * three times. Next a cotton swab follows the mouse until the three chosen bites fade, a result
 * chart plays, and the second prescription game starts. OnEnable resets the round and picks three
 * of eleven bite images at random, and later steps reach them through ImgActiveBitten. Progress
 * comes from counters and flags on G_Signal_Hospital and G_Signal_Common, some of which this class
 * resets before waiting on them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Process_MG : MonoBehaviour {

    /// <summary>
    /// Steps run in declared order; SECOND_PRESC is the last, and Update does nothing in it.
    /// </summary>
    protected enum STEP
    {
        NONE = 0,                    //게임시작....
        MG_VIEW,                         //의료장비(체온기, 혈압기, 엑스레이) 마우스 추종 및 확대
	    CHART_VIEW,			        //아이에게 무슨 병이 발생했는지 차트 확인
        OINTMENT,				    //약(연고) 출력
        OINTMENT_APPLY,         //솜씨로 상처에 약을 바른다
        OINTMENT_RESULT,        //병원진단서
        SECOND_PRESC            //두번째 처방전 제공
    };

    public GameObject RootObj;
    public GameObject goMG;
    /// <summary>
    /// OnEnable hides all eleven bite images and enables three of them.
    /// </summary>
    public Image[] ImgGroup_Bitten = new Image[11];
    /// <summary>
    /// Indexed in step with the first five ImgGroup_Bitten entries; Start keeps all five, so a
    /// bitten picked on a replay has its place too.
    /// </summary>
    protected Vector2[] vecStdPosBitten = new Vector2[5];
    public CtrChart scCtrChart;
    protected STEP eStep;
    protected int nBeforeHeadState;         //idle이 끝날 때 Head의 state 상태를 기억
    protected System.DateTime dtCtrTime;
    protected int nPrescript;
    public GameObject goSelectBox;
    protected GameObject goSelBand;
    protected GameObject goCottonswab;
    /// <summary>
    /// The three bites chosen in OnEnable, in pick order; the ointment, apply and result steps work
    /// only on these.
    /// </summary>
    protected Image[] ImgActiveBitten = new Image[3];
    public Animator Ani_Check;
    public GameObject goOintment;
    protected int nBandCount;
    public GameObject goSecondPresc;

    public Process_Guide_Hospital CtrGuid;

    /// <summary>
    /// Counts sub-phases inside the chart, ointment and result steps; it is set to 0 each time one
    /// of those steps begins.
    /// </summary>
    protected int nSubStep;

    // Use this for initialization
	void Start () {
        //각각의 bitten들의 기준좌표를 저장한다.
        for(int i=0; i < 5; i ++)
        {
            // Start runs once, before any head tracking has moved a bitten, so every position is
            // saved, not only those the first random pick enabled.
            vecStdPosBitten[i] = ImgGroup_Bitten[i].transform.position;
        }
	}

    void OnEnable()
    {
        // Alpha 0, scale 0.6 and a disabled CtrBitten leave every bite hidden and inactive before
        // the pick.
        foreach (Image imgT in ImgGroup_Bitten)
	    {
            imgT.color = new Color(1, 1, 1, 0);
            imgT.GetComponent<CtrBitten>().enabled = false;
            imgT.GetComponent<CtrBitten>().bEnable = false;
            imgT.transform.localScale = new Vector3(0.6f, 0.6f, 1);
	    }
        //모든 bitten들중에 랜덤하게 3개를 선택한다.
        int nTotal = 11;
        // nAry holds the indices not yet chosen; each pass takes a random slot among the first
        // 11-i and shifts the rest left to remove it, so the three picks always differ. Example:
        // picking slot 4 gives bite 4 and leaves 0,1,2,3,5,…; picking slot 4 again then gives bite
        // 5.
        int[] nAry = new int[nTotal];
        for (int i = 0; i < 11; i++)
        {
            nAry[i] = i;
        }
        int nAryCount = 0;
        for (int i = 0; i < 3; i++)
        {
            int nTmp = Random.Range(0, nTotal - i);
            ImgGroup_Bitten[nAry[nTmp]].GetComponent<CtrBitten>().enabled = true;
            ImgGroup_Bitten[nAry[nTmp]].GetComponent<CtrBitten>().bEnable = true;
            ImgActiveBitten[nAryCount] = ImgGroup_Bitten[nAry[nTmp]];
            nAryCount++;

            for (int j = nTmp; j < nTotal -i-1; j++)
            {
                nAry[j] = nAry[j + 1];
            }
        }

        // Closes the chart, hides the check mark and ointment, and zeroes the shared counters, so
        // a re-enabled round starts again from STEP.NONE.
        scCtrChart.CloseChart();
        Ani_Check.gameObject.active = false;
        goOintment.active = false;
        goSelectBox.transform.position = new Vector3(550.0f, 0.0f);
        nBandCount = 0;
        nBeforeHeadState = 0;

        G_Signal_Hospital.Instance.nViewBitten = 0;
        G_Signal_Hospital.Instance.nViewOintment = 0;

        eStep = STEP.NONE;
        nSubStep = 0;
    }
    
    /// <summary>
    /// 체온기의 head와 위치를 동기화 시킨다
    /// </summary>
    protected void SetPosBitten()
    {
        // Offsets apply only while a head state is set. nBeforeHeadState remembers the last state
        // so the bites are put back once, on the first frame the state returns to 0. A state
        // outside 1–4 leaves both offsets at 0, which keeps the bites at their saved places.
        if (0 != G_Signal_Common.Instance.nHeadState)       //head가 위치한 곳이 있을때
        {
            nBeforeHeadState = G_Signal_Common.Instance.nHeadState;
            float fX = 0;
            float fY = 0;
            switch (G_Signal_Common.Instance.nHeadState)
            {
                case 1:
                    fX = 0.0f;
                    fY = -9.0f;
                    break;
                case 2:
                    fX = 10.0f;
                    fY = 0;
                    break;
                case 3:
                    fX = -20.0f;
                    fY = 0;
                    break;
                case 4:
                    fX = 0;
                    fY = 9.0f;
                    break;
            }
            // Only indices 0–4 are moved; an enabled bite at index 5 or above keeps its place.
            for (int i = 0; i < 5; i++)
            {
                if (ImgGroup_Bitten[i].GetComponent<CtrBitten>().bEnable)
                {
                    // X takes fY and Y takes fX, so head state 1 shifts by -9 on X and state 2 by
                    // 10 on Y, as ProcessBaby.SetHeadNodePos moves the eyes.
                    ImgGroup_Bitten[i].transform.position = new Vector2(vecStdPosBitten[i].x + fY, vecStdPosBitten[i].y + fX);
                }
            }
        }
        else
        {
            if (0 != nBeforeHeadState)        //state이 초기화 되었으면 원래 위치로 이동
            {
                for (int i = 0; i < 5; i++)
                {
                    if (ImgGroup_Bitten[i].GetComponent<CtrBitten>().bEnable)
                    {
                        ImgGroup_Bitten[i].transform.position = new Vector2(vecStdPosBitten[i].x, vecStdPosBitten[i].y);
                    }
                }
                nBeforeHeadState = 0;
            }
        }
    }
    
    /// <summary>
    /// 약바르기용 면봉 만들기
    /// </summary>
    protected void MakeCottonSwab()
    {
        // The 30° rotation and the collider's 60-unit offset place the 25-radius hit circle toward
        // one end of the swab. The kinematic body lets the swab move by transform while still
        // raising trigger events. Process_Apply moves the swab each frame and destroys it when
        // done.
        goCottonswab = new GameObject("Cottonswab");
        goCottonswab.AddComponent<RectTransform>();
        goCottonswab.AddComponent<Image>();
        goCottonswab.AddComponent<CircleCollider2D>();
        goCottonswab.AddComponent<Rigidbody2D>();

        goCottonswab.transform.parent = this.transform;
        goCottonswab.tag = "Cottonswab";
        goCottonswab.GetComponent<RectTransform>().sizeDelta = new Vector2(38, 193);
        goCottonswab.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0.0f, 0.0f, 30.0f);
        goCottonswab.GetComponent<Image>().sprite = Resources.Load<Sprite>("8_hospital/ointment_c");
        goCottonswab.GetComponent<CircleCollider2D>().radius = 25.0f;
        goCottonswab.GetComponent<CircleCollider2D>().offset = new Vector2(0.0f, 60.0f);
        goCottonswab.GetComponent<CircleCollider2D>().isTrigger = true;
        goCottonswab.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
    }

    protected void Process_MG_View()
    {
        // The instrument copies the shared vTmPos every frame, so whatever writes vTmPos steers
        // it.
        goMG.transform.position = G_Signal_Common.Instance.vTmPos;
        SetPosBitten();
        
        // nViewBitten is zeroed in OnEnable; at 3 the instrument hides and the chart sequence
        // starts from sub-step 0.
        if(3 <= G_Signal_Hospital.Instance.nViewBitten)
        {
            goMG.gameObject.active = false;
            eStep = STEP.CHART_VIEW;
            nSubStep = 0;
            dtCtrTime = System.DateTime.Now;
        }
    }
    
    protected void Process_Chart_View()
    {
        // Runs two rounds of: open the chart, wait until it is idle, show the guide at (270,
        // -150), wait for the CHART button, then close. Only the first round also plays the check
        // animation for 1200 ms before closing.
        switch( nSubStep)
        {
            case 0:
                scCtrChart.OpenChart(0);
                nSubStep = 1;
                break;

            case 1:
                if(scCtrChart.GetActionState() == false)
                {
                    // Clearing eBT_Chart once the chart is idle means a press made while it was
                    // still opening does not count.
                    G_Signal_Hospital.Instance.eBT_Chart = G_Signal_Hospital.BT_CHART.NONE;
                    dtCtrTime = System.DateTime.Now;
                    CtrGuid.SetActiveAni(new Vector3(270, -150));
                    nSubStep = 2;
                }
                break;
            case 2:
                if (G_Signal_Hospital.Instance.eBT_Chart == G_Signal_Hospital.BT_CHART.CHART)
                {
                    CtrGuid.SetUnActive();
                    Ani_Check.gameObject.active = true;
                    Ani_Check.Play("AniCheck");
                    G_Signal_Hospital.Instance.eBT_Chart = G_Signal_Hospital.BT_CHART.NONE;
                    dtCtrTime = System.DateTime.Now;
                    nSubStep = 3;
                }
                break;

            case 3:
                if (1200 <= (System.DateTime.Now - dtCtrTime).TotalMilliseconds)
                {
                    dtCtrTime = System.DateTime.Now;
                    nSubStep = 4;
                }
                break;
            case 4:
                scCtrChart.CloseChart();
                nSubStep = 5;
                break;
            case 5:
                if (scCtrChart.GetActionState() == false)
                {
                    Ani_Check.gameObject.active = false;
                    dtCtrTime = System.DateTime.Now;
                    nSubStep = 6;
                }
                break;
            case 6:
                // The second round opens the chart with 1 and shows no check mark.
                scCtrChart.OpenChart(1);
                nSubStep = 7;
                break;

            case 7:
                if (scCtrChart.GetActionState() == false)
                {

                    CtrGuid.SetActiveAni(new Vector3(270, -150));
                    G_Signal_Hospital.Instance.eBT_Chart = G_Signal_Hospital.BT_CHART.NONE;
                    dtCtrTime = System.DateTime.Now;
                    nSubStep = 8;
                }
                break;

            case 8:
                if ( G_Signal_Hospital.Instance.eBT_Chart == G_Signal_Hospital.BT_CHART.CHART)
                {
                    CtrGuid.SetUnActive();
                    dtCtrTime = System.DateTime.Now;
                    nSubStep = 9;
                    G_Signal_Hospital.Instance.eBT_Chart = G_Signal_Hospital.BT_CHART.NONE;
                }
                break;
            case 9:
                scCtrChart.CloseChart();
                nSubStep = 10;
                break;
            case 10:
                if (scCtrChart.GetActionState() == false)
                {
                    eStep = STEP.OINTMENT;
                    nSubStep = 0;
                }
                break;
        }
    }

    protected void Process_Ointment()
    {
        switch( nSubStep)
        {
            case 0:
                // Seeds vTmPos with the ointment's start point (200, 150); the ointment follows
                // vTmPos afterwards, so anything that writes vTmPos moves it too.
                G_Signal_Common.Instance.vTmPos = new Vector3(200.0f, 150);
                goOintment.transform.position = G_Signal_Common.Instance.vTmPos;
                goOintment.active = true;
                nSubStep = 1;
                break;
            case 1:
                // While bActionOintment is set, the ointment sits 60 right and 60 up of
                // vecPosActionOintment: an action at (100, 0) puts it at (160, 60).
                if (G_Signal_Hospital.Instance.bActionOintment)
                {
                    Vector3 vecTmp = G_Signal_Hospital.Instance.vecPosActionOintment;
                    vecTmp.x += 60.0f;
                    vecTmp.y += 60.0f;
                    G_Signal_Common.Instance.vTmPos = vecTmp;
                }
                goOintment.transform.position = G_Signal_Common.Instance.vTmPos;
                // After three views, the three bite positions go to the spin guide, the ointment
                // hides and the swab replaces it.
                if (3 <= G_Signal_Hospital.Instance.nViewOintment)
                {

                    Vector3[] vAry = new Vector3[3];
                    for (int i = 0; i < 3; i++)
                    {
                        vAry[i] = ImgActiveBitten[i].transform.position;
                    }
                    CtrGuid.SetActiveSpin(vAry, 3);
                    goOintment.active = false;
                    MakeCottonSwab();
                    eStep = STEP.OINTMENT_APPLY;
                }
                break;
        }
    }

    protected void Process_Apply()
    {
        // GetComponentsInChildren lists the bite's own Image first, so index 1 is a child overlay.
        // This method only reads that overlay's alpha: a bite counts as treated below 0.5, and the
        // step ends when all three are.
        Vector3 vP = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        vP.z = 0;
        goCottonswab.transform.position = vP;
        bool bComplt = true;
        for (int i = 0; i < 3; i++)
        {
            Image imgT = ImgActiveBitten[i].GetComponentsInChildren<Image>()[1];
            if (0.5f <= imgT.color.a)
            {
                bComplt = false;
            }
            else
            {
                // The guide hides as soon as any one bite is below 0.5, and is hidden again every
                // frame after that.
                CtrGuid.SetUnActive();
            }
        }
        if (true == bComplt)
        {
            // On completion the swab is removed, the overlays are made fully clear, the bites
            // shrink to 0.3 and the baby state becomes SLEEPY before the result step.
            Object.DestroyObject(goCottonswab);
            for (int i = 0; i < 3; i++)
            {
                Image imgT = ImgActiveBitten[i].GetComponentsInChildren<Image>()[1];
                imgT.color = new Color(0, 0, 0, 0);
                ImgActiveBitten[i].transform.localScale = new Vector3(0.3f, 0.3f, 1);
            }
            G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.SLEEPY;
            eStep = STEP.OINTMENT_RESULT;
            nSubStep = 0;
            dtCtrTime = System.DateTime.Now;
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                Image imgT = ImgActiveBitten[i].GetComponentsInChildren<Image>()[1];
                float fAlpha = imgT.color.a;
                // Scale follows the overlay alpha clamped to 0.3–0.6, and the collider grows as
                // the bite shrinks. Alpha 0.6 gives scale 0.6 and radius 55, alpha 0.45 gives 0.45
                // and about 68.75, and alpha 0.3 gives 0.3 and about 82.5.
                if( 0.3f > fAlpha)
                {
                    fAlpha = 0.3f;
                }
                if( 0.6f < fAlpha)
                {
                    fAlpha = 0.6f;
                }
                ImgActiveBitten[i].transform.localScale = new Vector3(fAlpha, fAlpha, 1);
                ImgActiveBitten[i].GetComponent<CircleCollider2D>().radius = 55 + ( (0.6f - fAlpha) * 91.666f);
            }
        }
    }
    
    protected void Process_Ointment_Result()
    {
        // Opens the chart with 1 and plays the check until CheckTimeOver passes at 1000, then
        // closes the chart. Once the chart is idle it hides the check, shows goSecondPresc and
        // calls SetGameType(2) on its Process_Prescription.
        switch( nSubStep)
        {
            case 0:
                scCtrChart.OpenChart(1);
                nSubStep = 1;
                break;
            case 1:
                if (scCtrChart.GetActionState() == false)
                {
                    Ani_Check.gameObject.active = true;
                    Ani_Check.Play("AniCheck");
                    dtCtrTime = System.DateTime.Now;
                    nSubStep = 2;
                }
                break;
            case 2:
                if (G_Function.Instance.CheckTimeOver(dtCtrTime, 1000))
                {
                    dtCtrTime = System.DateTime.Now;
                    nSubStep = 3;
                }
                break;
            case 3:
                scCtrChart.CloseChart();
                nSubStep = 4;
                break;
            case 4:
                if (scCtrChart.GetActionState() == false)
                {
                    Ani_Check.gameObject.active = false;
                    dtCtrTime = System.DateTime.Now;
                    nSubStep = 0;
                    eStep = STEP.SECOND_PRESC;
                    goSecondPresc.active = true;
                    goSecondPresc.GetComponentInChildren<Process_Prescription>().SetGameType(2);     //처방전 게임 이동을 하고
                }
                break;
        }
    }

    // Update is called once per frame
	void Update () {
        // NONE shows the instrument and moves on, so MG_VIEW first runs on the next frame;
        // SECOND_PRESC stays idle.
        switch(eStep)
        {
            case STEP.NONE:
                goMG.gameObject.active = true;
                eStep = STEP.MG_VIEW;
                break;
            case STEP.MG_VIEW:
                Process_MG_View();
                break;
            case STEP.CHART_VIEW:
                Process_Chart_View();
                break;
            case STEP.OINTMENT:
                Process_Ointment();
                break;
            case STEP.OINTMENT_APPLY:
                Process_Apply();
                break;
            case STEP.OINTMENT_RESULT:
                Process_Ointment_Result();
                break;
            case STEP.SECOND_PRESC:
                break;
        }
    }
}
