/*
 * Runs the lottery screen from the shared G_Signal_Lotto.eStepLotto, which ClickBody and the balls
 * also change. READY waits for a tap. BALL_SHAKE plays the shake sound until a 2000 timeout, then
 * BALL_ACTIVE releases one ball per 500 with a lever flick until all five are out. BALL_SELECT
 * shows the item for each ball ActionBall reports as opened, and 1500 ms after all five are shown
 * it returns to READY. A tap's bSkip jumps to BALL_SELECT with every ball active, and the back and
 * coin buttons follow bLottoPlay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProcessLotto : MonoBehaviour
{
    protected const int MAX_BALL = 5;
    //--------------------------------------------------
    public Text txCoin;
    public Image ImgLever;
    /// <summary>
    /// goItem is indexed by the nIndex an ActionBall reports. Every element of both arrays must be
    /// set, since OnEnable deactivates each one.
    /// </summary>
    public GameObject[] goBall  = new GameObject[MAX_BALL];
    public GameObject[] goItem  = new GameObject[MAX_BALL];
    public Button BT_Back;
    public BoxCollider2D BT_Coin;

    public AudioSource Audio_Shake;

    //--------------------------------------------------
    protected System.DateTime dtCtrTime;
    /// <summary>
    /// Makes BALL_SHAKE clear the balls and items and start its timer only once per round.
    /// </summary>
    protected bool bFirst;
    protected int nidxBall;
    /// <summary>
    /// True while the lever is rotated down after a release. BALL_ACTIVE ends only after the lever
    /// is back up.
    /// </summary>
    protected bool bLeverAction;
    /// <summary>
    /// Last bLottoPlay value seen, so the buttons are set only on a change.
    /// </summary>
    protected bool bBeforeLottoPlay;

    //--------------------------------------------------
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        bFirst = true;
        nidxBall = 0;
        foreach (GameObject tBall in goBall)
        {
            tBall.active = false;
        }

        foreach (GameObject tItem in goItem)
        {
            tItem.active = false;
        }

        // Entering the screen always restarts at READY with skip cleared, whatever step the last
        // visit stopped in.
        G_Signal_Lotto.Instance.eStepLotto = G_Signal_Lotto.STEP_LOTTO.READY;
        G_Signal_Lotto.Instance.bSkip = false;
        bBeforeLottoPlay = false;
        Audio_Shake.Stop();
    }

    // Update is called once per frame
    void Update()
    {
        if (G_Signal_Data.Instance.bInfinityMode)
        {
            txCoin.text = "9999";
        }
        else
        {
            txCoin.text = G_Signal_Data.Instance.nCoin.ToString();
        }

        //--------------------------------------------
        switch (G_Signal_Lotto.Instance.eStepLotto)
        {
            case G_Signal_Lotto.STEP_LOTTO.READY:
                break;

            case G_Signal_Lotto.STEP_LOTTO.BALL_SHAKE:
                if (bFirst)
                {
                    nidxBall = 0;
                    foreach (GameObject tBall in goBall)
                    {
                        tBall.active = false;
                    }

                    foreach (GameObject tItem in goItem)
                    {
                        tItem.active = false;
                    }

                    dtCtrTime = System.DateTime.Now;
                    bFirst = false;
                }

                if (Audio_Shake.isPlaying == false)
                {
                    Audio_Shake.Play();
                }

                if (G_Function.Instance.CheckTimeOver(dtCtrTime, 2000))
                {
                    bFirst = true;
                    dtCtrTime = System.DateTime.Now;
                    bLeverAction = false;
                    G_Signal_Lotto.Instance.eStepLotto = G_Signal_Lotto.STEP_LOTTO.BALL_ACTIVE;
                }

                // Skip is checked after the timeout, so in a frame where both hold, skip wins and
                // the step becomes BALL_SELECT.
                if (G_Signal_Lotto.Instance.bSkip)
                {
                    // Turning every ball on at once runs each ActionBall's OnEnable from the start
                    // point. Its MoveBall then sees bSkip and snaps to its slot.
                    foreach (GameObject tBall in goBall)
                    {
                        tBall.active = true;
                    }
                    G_Signal_Lotto.Instance.eStepLotto = G_Signal_Lotto.STEP_LOTTO.BALL_SELECT;
                }
                break;

            case G_Signal_Lotto.STEP_LOTTO.BALL_ACTIVE:
                // Release trace: 500 after entry, ball 0 appears and the lever drops; 300 later
                // the lever returns; 500 after that release, ball 1 appears. After five releases
                // nidxBall is 5.
                if (nidxBall < MAX_BALL)
                {
                    if (G_Function.Instance.CheckTimeOver(dtCtrTime, 500))
                    {
                        ImgLever.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -50.0f));
                        bLeverAction = true;
                        dtCtrTime = System.DateTime.Now;
                        goBall[nidxBall].active = true;
                        nidxBall++;
                    }
                }

                if (bLeverAction)
                {
                    if (G_Function.Instance.CheckTimeOver(dtCtrTime, 300))
                    {
                        ImgLever.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                        bLeverAction = false;
                    }
                }
                else
                {
                    // BALL_SELECT is entered only when the lever is back up after the fifth ball.
                    if (nidxBall >= MAX_BALL)
                    {
                        G_Signal_Lotto.Instance.eStepLotto = G_Signal_Lotto.STEP_LOTTO.BALL_SELECT;
                    }
                }

                if (G_Signal_Lotto.Instance.bSkip)
                {
                    foreach (GameObject tBall in goBall)
                    {
                        tBall.active = true;
                    }
                    G_Signal_Lotto.Instance.eStepLotto = G_Signal_Lotto.STEP_LOTTO.BALL_SELECT;
                }
                break;

            case G_Signal_Lotto.STEP_LOTTO.BALL_SELECT:

                if (Audio_Shake.isPlaying)
                {
                    Audio_Shake.Stop();
                }

                // -1 marks no opening pending. Resetting it after use makes each opening handled
                // once.
                if (G_Signal_Lotto.Instance.nIdxGetItem != -1)
                {
                    // The clock restarts only for a newly shown item, so the wait below counts
                    // from the last prize revealed.
                    if (goItem[G_Signal_Lotto.Instance.nIdxGetItem].active == false)
                    {
                        dtCtrTime = System.DateTime.Now;
                        goItem[G_Signal_Lotto.Instance.nIdxGetItem].active = true;
                    }
                    G_Signal_Lotto.Instance.nIdxGetItem = -1;
                }

                // All five items must be active; one hidden item keeps the round in BALL_SELECT.
                bool bEnable = true;
                for (int nCtr = 0; nCtr < MAX_BALL; nCtr++)
                {
                    if (goItem[nCtr].active == false)
                    {
                        bEnable = false;
                        break;
                    }
                }

                if (bEnable)
                {
                    G_SaveCtr.Instance.Save_CoinData();
                    // Example: if the fifth item shows at time t, then at t+1500 ms the round
                    // returns to READY with bLottoPlay false, and the code below re-enables the
                    // buttons.
                    if ((System.DateTime.Now - dtCtrTime).TotalMilliseconds >= 1500)
                    {
                        G_Signal_Lotto.Instance.bLottoPlay = false;
                        // bFirst is true again so the next BALL_SHAKE clears the balls and items.
                        bFirst = true;
                        G_Signal_Lotto.Instance.eStepLotto = G_Signal_Lotto.STEP_LOTTO.READY;
                        G_Signal_Lotto.Instance.bSkip = false;
                    }
                }
                break;
        }

        // The buttons are set only when bLottoPlay changes, so what Process sets for payment and
        // the shop stays.
        if (bBeforeLottoPlay == G_Signal_Lotto.Instance.bLottoPlay)
        {
            return;
        }
        bBeforeLottoPlay = G_Signal_Lotto.Instance.bLottoPlay;

        // While a round plays, the back button is hidden and the coin collider is disabled, so
        // taps on them do nothing.
        if (G_Signal_Lotto.Instance.bLottoPlay)
        {
            BT_Back.gameObject.active = false;
            BT_Coin.enabled = false;
        }
        else
        {
            BT_Back.gameObject.active = true;
            BT_Coin.enabled = true;
        }
    }


}
