/*
 * Holds one randomly placed injury marker on the x-ray background and reports contact with it
 * through G_Signal_Hospital. Start gives the bare object an Image, RectTransform and
 * BoxCollider2D, then picks one of six spots, each with its own sprite, size, position and
 * collider. In its first phase the marker blinks and, while an "Xray"-tagged collider overlaps it,
 * raises bHurtTrigger and publishes its position in vPosHurt. Once Process_X_Ray sets bSecondPresc
 * and the marker is re-enabled, it turns transparent, waits for bSetBandTime and then spawns red
 * points every 800 ms until a "Band"-tagged collider touches it.
 */
using UnityEngine;
using System;

public class CtrXray_Hurt : MonoBehaviour
{
    /// <summary>
    /// Start resets this to false, so it only takes effect when set after Start has run;
    /// Process_X_Ray sets it once the second chart has closed.
    /// </summary>
    public bool bSecondPresc;

    /// <summary>
    /// Values 1 to 6 are what GetHurtPos returns; Process_X_Ray maps 1 and 4 to bandage position 0,
    /// 2 and 5 to 1, 3 to 2 and 6 to 3.
    /// </summary>
    protected enum HURT_POS
    {
        NONE = 0,
        L_HEAD,
        L_BODY,
        L_LEG,
        R_HEAD,
        R_BODY,
        R_LEG
    };
    /// <summary>
    /// One timer serves both phases: the blink interval first, then the red-point interval.
    /// </summary>
    protected DateTime dtCtrTime;
    /// <summary>
    /// True while red is showing, so the next blink switches to the pink tint.
    /// </summary>
    protected bool bRedColor;
    protected HURT_POS ePosHurt;
	// Use this for initialization
	void Start () 
    {
        // The object is created empty by Process_X_Ray.MakeHurt, so every component it needs is
        // added here; Start runs before the marker's first Update, not inside AddComponent.
        gameObject.AddComponent<UnityEngine.UI.Image>();
        gameObject.AddComponent<RectTransform>();
        gameObject.AddComponent<BoxCollider2D>();
        dtCtrTime = DateTime.Now;
        bRedColor = true;
        GetComponent<UnityEngine.UI.Image>().color = Color.red;

        // The int overload of Random.Range excludes its upper bound, so the result is 1 to 6 and
        // never NONE.
        ePosHurt = (HURT_POS)UnityEngine.Random.Range(1, 7);

        switch (ePosHurt) 
        {
            case HURT_POS.L_HEAD:
                gameObject.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("8_hospital/xray_head");
                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(46, 45);
                // Left-side spots mirror the sprite with an x scale of -1, and their x positions
                // are the right side's negated, e.g. the head is at -60 on the left and 60 on the
                // right.
                gameObject.GetComponent<RectTransform>().localScale = new Vector3(-1f, 1f);
                gameObject.GetComponent<RectTransform>().position = new Vector3(-60,124,90);
                // The collider is a little larger than the drawn sprite (50x50 against 46x45
                // here), so overlap is detected slightly beyond the visible edge.
                gameObject.GetComponent<BoxCollider2D>().size = new Vector2(50, 50);
                break;
            case HURT_POS.L_BODY:
                gameObject.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("8_hospital/xray_body");
                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(35, 47);
                gameObject.GetComponent<RectTransform>().localScale = new Vector3(-1f, 1f);
                gameObject.GetComponent<RectTransform>().position = new Vector3(-40,-101,90);
                gameObject.GetComponent<BoxCollider2D>().size = new Vector2(40, 50);
                break;
            case HURT_POS.L_LEG:
                gameObject.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("8_hospital/xray_leg");
                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(19, 16);
                gameObject.GetComponent<RectTransform>().localScale = new Vector3(-1f, 1f);
                gameObject.GetComponent<RectTransform>().position = new Vector3(-46, -161, 90);
                gameObject.GetComponent<BoxCollider2D>().size = new Vector2(20, 20);
                break;
            case HURT_POS.R_HEAD:
                gameObject.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("8_hospital/xray_head");
                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(46, 45);
                gameObject.GetComponent<RectTransform>().position = new Vector3(60, 124, 90);
                gameObject.GetComponent<BoxCollider2D>().size = new Vector2(50, 50);
                break;
            case HURT_POS.R_BODY:
                gameObject.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("8_hospital/xray_body");
                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(35, 47);
                gameObject.GetComponent<RectTransform>().position = new Vector3(40, -101, 90);
                gameObject.GetComponent<BoxCollider2D>().size = new Vector2(40, 50);
                break;
            case HURT_POS.R_LEG:
                gameObject.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("8_hospital/xray_leg");
                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(19, 16);
                gameObject.GetComponent<RectTransform>().position = new Vector3(43, -161, 90);
                gameObject.GetComponent<BoxCollider2D>().size = new Vector2(20, 20);
                break;
        }
        // Cleared here so the marker always starts in the blinking phase, whatever was set before
        // Start.
        bSecondPresc = false;
    }

    /// <summary>
    /// Clears bHurtTrigger so a stale overlap from an earlier run cannot count. It also resets the
    /// second-phase counters, so each enable begins by waiting for bSetBandTime again.
    /// </summary>
    void OnEnable()
    {
        G_Signal_Hospital.Instance.bHurtTrigger = false;
        // The first enable comes before Start adds the Image, and Start colours it red.
        if (GetComponent<UnityEngine.UI.Image>() != null)
        if (!bSecondPresc)
        {
            GetComponent<UnityEngine.UI.Image>().color = Color.red;
        }
        else
        {
            // In the second phase the marker is fully transparent (alpha 0), so only the spawned
            // red points show where it is.
            GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0f);
        }
        nSecondStep = 0;
        bBanding = false;
    }

    public int GetHurtPos()
    {
        return (int)ePosHurt;
    }

    /// <summary>
    /// "Xray" contact feeds the release check in Process_X_Ray. "Band" contact publishes this
    /// transform and position for the bandage and sets bBanding, which stops the red points. Unity
    /// only calls these trigger callbacks when one of the two objects has a Rigidbody2D, and none
    /// is added here.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Xray")
        {
            G_Signal_Hospital.Instance.bHurtTrigger = true;
            G_Signal_Hospital.Instance.vPosHurt = transform.position;
        }
        else if (other.tag == "Band")
        {
            G_Signal_Common.Instance.vTmPos = transform.position;
            G_Signal_Hospital.Instance.tpBandTrigger = transform;
            bBanding = true;
        }
    }

    /// <summary>
    /// Re-raises the flag on every physics step of the overlap, so vPosHurt stays current even if
    /// OnEnable cleared the flag mid-overlap.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Xray")
        {
            G_Signal_Hospital.Instance.bHurtTrigger = true;
            G_Signal_Hospital.Instance.vPosHurt = transform.position;
        }
    }

    /// <summary>
    /// Clearing on exit means a mouse release away from the marker does not count as a hit in
    /// Process_X_Ray.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Xray")
        {
            G_Signal_Hospital.Instance.bHurtTrigger = false;
        }
    }

    /// <summary>
    /// 0 waits for the band signal and 1 spawns red points; there is no further step.
    /// </summary>
    protected int nSecondStep;
    protected bool bBanding;
    /// <summary>
    /// The child is parented first and then given a world position, so it sits exactly on the
    /// marker whatever the parent's transform. SetData's three values are passed through unchanged,
    /// and Update does not use the returned object.
    /// </summary>
    protected GameObject MakeRedPoint()
    {
        GameObject tpObjCtrRedPoint = new GameObject("RedPoint");
        tpObjCtrRedPoint.AddComponent<CtrRedPoint>();
        tpObjCtrRedPoint.GetComponent<CtrRedPoint>().SetData(0.6f, 0.2f, 1000);
        tpObjCtrRedPoint.transform.parent = this.transform;
        tpObjCtrRedPoint.transform.position = transform.position;
        return tpObjCtrRedPoint;
    }

	// Update is called once per frame
	void Update () 
    {
        // Each time CheckTimeOver(dtCtrTime, 700) passes, the colour swaps and the timer restarts,
        // giving red, pink, red and so on for as long as bSecondPresc stays false.
        if (!bSecondPresc)
        {
            if (G_Function.Instance.CheckTimeOver(dtCtrTime, 700))
            {
                if (bRedColor)
                {
                    GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 0.7f, 1f);
                }
                else
                {
                    GetComponent<UnityEngine.UI.Image>().color = Color.red;
                }

                dtCtrTime = DateTime.Now;
                bRedColor = !bRedColor;

            }
        }
        else
        {
            switch (nSecondStep)
            {
                case 0:
                    // The shared flag is cleared as soon as it is seen, so the signal is consumed
                    // once and the collider is enabled for the bandage.
                    if (G_Signal_Hospital.Instance.bSetBandTime)
                    {
                        GetComponent<BoxCollider2D>().enabled = true;
                        nSecondStep = 1;
                        G_Signal_Hospital.Instance.bSetBandTime = false;
                    }
                    break;
                case 1:
                    // Once a bandage has touched, no more points appear until OnEnable resets
                    // bBanding.
                    if (!bBanding)
                    {
                        if (G_Function.Instance.CheckTimeOver(dtCtrTime, 800))
                        {
                            MakeRedPoint();
                            dtCtrTime = DateTime.Now;
                        }
                    }
                    break;
            }
        }
    }
}
