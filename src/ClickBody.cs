/*
 * Handles taps on the lottery machine body and swaps its idle image for the shake animation. In
 * READY a tap spends one coin (none in infinity mode), starts the shake, sets bLottoPlay and moves
 * G_Signal_Lotto to BALL_SHAKE. During BALL_SHAKE or BALL_ACTIVE a tap sets bSkip, and Update
 * restores the idle image once the round reaches BALL_SELECT.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickBody : MonoBehaviour
{
    public Image ImgIdelBall;
    public Animator Ani_Ball_Shake;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        ImgIdelBall.gameObject.active = true;
        Ani_Ball_Shake.gameObject.active = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (G_Signal_Lotto.Instance.eStepLotto == G_Signal_Lotto.STEP_LOTTO.BALL_SELECT)
        {
            ImgIdelBall.gameObject.active = true;
            Ani_Ball_Shake.gameObject.active = false;
        }
    }

    private void OnMouseUp()
    {
        if (G_Signal_Lotto.Instance.eStepLotto == G_Signal_Lotto.STEP_LOTTO.READY)
        {
            if (G_Signal_Data.Instance.nCoin >= 1 || G_Signal_Data.Instance.bInfinityMode)
            {
                if (false == G_Signal_Data.Instance.bInfinityMode)
                {
                    G_Signal_Data.Instance.nCoin -= 1;
                }

                ImgIdelBall.gameObject.active = false;
                Ani_Ball_Shake.gameObject.active = true;

                Ani_Ball_Shake.Play("Ani_Ball_Shake");
                G_Signal_Lotto.Instance.bLottoPlay = true;
                G_Signal_Lotto.Instance.eStepLotto = G_Signal_Lotto.STEP_LOTTO.BALL_SHAKE;
            }
            else
            {
                // With no coins, the only effect is queuing 1000 in nCoinin. Nothing is spent and
                // the step stays READY.
                G_Signal_Lotto.Instance.nCoinin = 1000;
            }
        }
        else if (G_Signal_Lotto.Instance.eStepLotto == G_Signal_Lotto.STEP_LOTTO.BALL_SHAKE ||
                    G_Signal_Lotto.Instance.eStepLotto == G_Signal_Lotto.STEP_LOTTO.BALL_ACTIVE)
        {
            G_Signal_Lotto.Instance.bSkip = true;
        }

    }

}
