/*
 * Records a signature drawn over a moving chart. While the pointer is over the collider,
 * OnMouseOver moves a pen image to it and flags bStartSign, and Update appends each new position
 * to a LineRenderer. Points are also stored relative to the chart's y so the line can follow the
 * chart. A release after at least 20 points, or filling all 1000 slots, flags bEndSign.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrSign : MonoBehaviour
{
    public GameObject goChart;

    protected LineRenderer lineRenderer;

    protected int nSignPosIdx;
    /// <summary>
    /// vSign holds the drawn positions and vRealSign keeps copies relative to the chart's y, used to
    /// re-offset the line when the chart moves.
    /// </summary>
    protected Vector3[] vSign = new Vector3[1000];
    protected Vector3[] vRealSign = new Vector3[1000];
    protected Vector3 vSignPos;
    protected Vector3 vBeforeSignPos;
    protected float fBeforeChartY;

    protected GameObject goPen;
    // Use this for initialization
    void Start()
    {
        lineRenderer = this.GetComponent<LineRenderer>();
        lineRenderer.SetColors(Color.green, Color.green);
    }

    /// <summary>
    /// Resets the shared sign flags and replaces the pen, so each enable starts a fresh signature.
    /// </summary>
    void OnEnable()
    {
        nSignPosIdx = 0;
        vSignPos = new Vector3(0, 0);
        vBeforeSignPos = vSignPos;
        G_Signal_Hospital.Instance.bEndSign = false;
        G_Signal_Hospital.Instance.bStartSign = false;
        fBeforeChartY = goChart.transform.position.y;

        // The pen of an earlier signature goes before a new one is made.
        if (goPen != null)
            DestroyObject(goPen);
        goPen = new GameObject("Pen");
        goPen.AddComponent<RectTransform>();
        goPen.AddComponent<Canvas>();
        goPen.AddComponent<Image>();
        goPen.GetComponent<RectTransform>().sizeDelta = new Vector2(37, 366);
        goPen.transform.parent = this.transform;
        goPen.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, -30);
        goPen.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0);
        goPen.transform.position = new Vector3(250, -580);
        goPen.GetComponent<Image>().sprite = Resources.Load<Sprite>("8_hospital/sign_pen");
        goPen.GetComponent<Canvas>().overrideSorting = true;
        goPen.GetComponent<Canvas>().sortingLayerName = "3";
        goPen.GetComponent<Canvas>().sortingOrder = 15;
    }

    /// <summary>
    /// Fires while the pointer is over the collider, whether or not a button is pressed.
    /// </summary>
    void OnMouseOver()
    {
        Vector3 vPos;
        vPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        vPos.z = 0;
        vSignPos = vPos;
        goPen.transform.position = vPos;
        G_Signal_Hospital.Instance.bStartSign = true;
    }

    void OnMouseUp()
    {
        if (nSignPosIdx >= 20)
        {
            G_Signal_Hospital.Instance.bEndSign = true; 
        }
    }

    // Update is called once per frame
    void Update()
    {
        if ( vSignPos != vBeforeSignPos)
        {
            // The arrays hold 1000 points; at that limit nothing more is added and the signature
            // is marked finished.
            if (nSignPosIdx < 1000)
            {
                vSign[nSignPosIdx] = new Vector3(vSignPos.x, vSignPos.y, -1);
                // Example: a point at y -50 while the chart sits at -170 is stored as 120.
                vRealSign[nSignPosIdx] = new Vector3(vSignPos.x, vSignPos.y - goChart.transform.position.y, -1);
                lineRenderer.positionCount = nSignPosIdx + 1;
                lineRenderer.SetPositions(vSign);
                nSignPosIdx++;
            }
            else
            {
                G_Signal_Hospital.Instance.bEndSign = true; 
            }
            vBeforeSignPos = vSignPos;
        }else if (fBeforeChartY != goChart.transform.position.y)
        {
            // fBeforeChartY is set only in OnEnable, so once the chart moves from that height the
            // line is rebuilt every frame even with no new point. With the stored 120, the chart
            // at -460 draws that point at y -340.
            for (int i = 0; i < nSignPosIdx ; i++)
            {
                vSign[i] = new Vector3(vRealSign[i].x, vRealSign[i].y + goChart.transform.position.y);
            }
                lineRenderer.SetPositions(vSign);
        }
    }
}
