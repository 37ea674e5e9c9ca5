/*
 * Shows one newly made prize item and records it. On enable it gets an item from
 * G_ItemDef.MakeItem, sets its sprite and size, marks its type enabled in G_Signal_Data and saves.
 * Items that G_Function.CheckFixItem reports as fixed get a count of exactly 1 and no counter
 * text, while others add a random count. Update pops the image in, then keeps it pulsing as nStep
 * alternates between 1 and 2 while enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MakeItem : MonoBehaviour
{
    public Text txCount;
    public Animator Ani_EffectFixItem;

    //----------------------------------------------
    protected G_ItemDef.ItemData tItem;
    protected int nCount;
    protected System.DateTime dtCtrTime;
    protected int nStep;
    protected bool bFixItem;
    /// <summary>
    /// Weighted table for random counts: of the ten slots, seven give 1, two give 2 and one gives
    /// 3. OnEnable refills it each time.
    /// </summary>
    protected int[] nMakecount = new int[10];

    //----------------------------------------------
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        nMakecount[0] = 1;
        nMakecount[1] = 1;
        nMakecount[2] = 1;
        nMakecount[3] = 1;
        nMakecount[4] = 1;
        nMakecount[5] = 1;
        nMakecount[6] = 1;
        nMakecount[7] = 2;
        nMakecount[8] = 2;
        nMakecount[9] = 3;
        //---------------------------------------
        tItem = G_ItemDef.Instance.MakeItem();

        GetComponent<Image>().sprite    = Resources.Load<Sprite>(tItem.strPath);
        GetComponent<RectTransform>().sizeDelta = tItem.vecImgSize;

        G_Signal_Data.Instance.tItem[(int)tItem.eType].bEnable = true;

        if (G_Function.Instance.CheckFixItem(tItem.eType))
        {
            txCount.gameObject.active = false;
            txCount.text = string.Empty;
            // A fixed item's count is set to 1, not added to, so getting it again still leaves 1.
            G_Signal_Data.Instance.tItem[(int)tItem.eType].nCount[tItem.nSubindex] = 1;
            bFixItem = true;
        }
        else
        {
            txCount.gameObject.active = true;
            // Range(0, 10) with ints gives 0 to 9, one table slot each. So a count of 1 has a 70%
            // chance, 2 has 20% and 3 has 10%.
            int nRng = UnityEngine.Random.Range(0, 10);
            nCount  = nMakecount[nRng];
            txCount.text = nCount.ToString();

            // The draw is added to the stored count for that type and sub-index, but the text
            // shows only this draw.
            G_Signal_Data.Instance.tItem[(int)tItem.eType].nCount[tItem.nSubindex] += nCount;
            bFixItem = false;
        }

        nStep = 0;
        dtCtrTime = System.DateTime.Now;
        // The first frame's scale is measured from the clock just reset, so it starts near 0. From
        // the next frame Update's step 0 takes over with its own end of 1.05 over 300.
        float fCalc = G_Function.Instance.ScaleObj(dtCtrTime, 0f, 1.1f, 400);
        GetComponent<RectTransform>().localScale = new Vector3(fCalc, fCalc, 0);

        G_SaveCtr.Instance.Save_ItemData();
    }

    // Update is called once per frame
    void Update()
    {
        switch (nStep)
        {
            case 0:
                float fCalc = G_Function.Instance.ScaleObj(dtCtrTime, 0f, 1.05f, 300);
                GetComponent<RectTransform>().localScale = new Vector3(fCalc, fCalc, 0);
                // Each step ends only when ScaleObj returns a value at or past its end scale. The
                // firework plays once, at the end of the pop, and only for a fixed item.
                if (fCalc >= 1.05f)
                {
                    if (bFixItem)
                    {
                        Ani_EffectFixItem.Play("effect_firework");
                    }
                    dtCtrTime = System.DateTime.Now;
                    nStep = 1;
                }
                break;

            case 1:
                float fCalc2 = G_Function.Instance.ScaleObj(dtCtrTime, 1.05f, 0.9f, 700);
                GetComponent<RectTransform>().localScale = new Vector3(fCalc2, fCalc2, 0);
                if (fCalc2 <= 0.9f)
                {
                    dtCtrTime = System.DateTime.Now;
                    nStep = 2;
                }
                break;

            case 2:
                float fCalc3 = G_Function.Instance.ScaleObj(dtCtrTime, 0.9f, 1.05f, 700);
                GetComponent<RectTransform>().localScale = new Vector3(fCalc3, fCalc3, 0);
                if (fCalc3 >= 1.05f)
                {
                    dtCtrTime = System.DateTime.Now;
                    // Back to step 1, so the pulse 1.05 to 0.9 to 1.05 repeats, each half using
                    // the 700 passed to ScaleObj.
                    nStep = 1;
                }
                break;
        }
    }
}
