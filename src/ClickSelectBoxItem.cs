/*
 * Publishes nIndex to G_Signal_Hospital.nSelectBox when a press that began on this item's collider
 * ends, either by a release or by the pointer leaving it.
 */
using UnityEngine;

public class ClickSelectBoxItem : MonoBehaviour
{
    public int nIndex;

    protected bool bClick;
    // Use this for initialization
    void Start()
    {
    }

    void OnMouseDown()
    {
        bClick = true; 
    }

    void OnMouseExit()
    {
        if (bClick == true)
        {
            G_Signal_Hospital.Instance.nSelectBox = nIndex;
        }
        // Cleared on both paths, so one press reports only once.
        bClick = false;
    }
    void OnMouseUp()
    {
        if (bClick == true)
        {
            G_Signal_Hospital.Instance.nSelectBox = nIndex;
        }
        bClick = false;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
