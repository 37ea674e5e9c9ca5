/*
 * Credits pending coins behind the payment popup. OnEnable takes nCoinin from G_Signal_Lotto and
 * clears it. Once 1500 ms have passed, Update adds it to G_Signal_Data.nCoin, caps the total at
 * 9999, saves, and hides goPayment.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProcessPayment : MonoBehaviour
{
    public GameObject goPayment;
    public Image ImgPaymentBack;

    protected int nAddCoin;
    protected int nStepCoinIn;
    protected System.DateTime dtCtrTime;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        nAddCoin = G_Signal_Lotto.Instance.nCoinin;
        G_Signal_Lotto.Instance.nCoinin = 0;
        dtCtrTime = System.DateTime.Now;
        nStepCoinIn = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if ((System.DateTime.Now - dtCtrTime).TotalMilliseconds >= 1500)
        {
            if (false == G_Signal_Data.Instance.bInfinityMode)
            {
                // An amount of 9999 or more turns on infinity mode. Once infinity mode is on,
                // nothing is added.
                if (nAddCoin >= 9999)
                {
                    G_Signal_Data.Instance.bInfinityMode = true;
                }

                G_Signal_Data.Instance.nCoin += nAddCoin;
                if (G_Signal_Data.Instance.nCoin > 9999)
                {
                    G_Signal_Data.Instance.nCoin = 9999;
                }

                G_SaveCtr.Instance.Save_CoinData();
            }

            goPayment.active = false;
        }
    }
}
