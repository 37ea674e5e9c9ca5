/*
 * Shows a red stethoscope image that grows from a minimum to a maximum scale while fading out,
 * then destroys itself. SetData supplies the scales and duration and arms Update. Both curves come
 * from G_Function.ScaleObj, measured from the enable time.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CtrRedPoint : MonoBehaviour
{
    protected DateTime dtCtrTime;

    protected bool bSetData;
    /// <summary>
    /// These defaults are always replaced by SetData before use, since Update waits for bSetData.
    /// </summary>
    protected float fMaxScale = 1.5f;
    protected float fMinScale = 1f;
    protected int nPlayTime = 800;


    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        // The animation clock starts here, not in SetData, so any time before SetData counts
        // toward nPlayTime.
        dtCtrTime = DateTime.Now;

        this.gameObject.AddComponent<RectTransform>();
        this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(108, 108);

        bSetData = false;
    }

    public void SetData(float fMax, float fMin, int nPlay)
    {
        fMaxScale = fMax;
        fMinScale = fMin;
        nPlayTime = nPlay;

        this.gameObject.transform.localScale = new Vector3(fMinScale, fMinScale, 1);

        Image img = this.gameObject.GetComponent<Image>();
        if( img == null)
        {
            img = this.gameObject.AddComponent<Image>();
            img.sprite = Resources.Load<Sprite>("8_hospital/stethoscope_red");
        }

        bSetData = true;
    }
    // Update is called once per frame
    void Update()
    {
        if( bSetData == true)
        {
            float fScale = G_Function.Instance.ScaleObj(dtCtrTime, fMinScale, fMaxScale, nPlayTime);
            float fTrans = G_Function.Instance.ScaleObj(dtCtrTime, 1, 0, nPlayTime);

            this.GetComponent<Image>().color = new Color(1f, 1f, 1f, fTrans);
            this.transform.localScale = new Vector3(fScale, fScale, 1);

            // Exact comparison: removal needs ScaleObj to return the end value itself.
            if (fScale == fMaxScale || fTrans == 0)
            {
                DestroyObject(this.gameObject);
            }
        }
    }
}
