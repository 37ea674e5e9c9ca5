/*
 * Turns mouse press, drag and release on a food-1 item into shared signals: the item index in
 * G_Signal_Food, and a world-space pointer position and state code in G_Signal_Common. All three
 * handlers ignore input while the step is F1S_IN_MP or F1S_IN_WATER.
 */
using UnityEngine;

// food 1 - item click : select item, pass mouse position and mouse state 
public class ClickFood1_Item : MonoBehaviour {

    public int nIndex;
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
    void OnMouseDown()
    {
        if((G_Signal_Food.FOOD1_STEP.F1S_IN_MP != G_Signal_Food.Instance.eF1Step) && 
           (G_Signal_Food.FOOD1_STEP.F1S_IN_WATER != G_Signal_Food.Instance.eF1Step))
        {
            // Only the press sets the item, and drag and release then move the pointer for that
            // item.
            G_Signal_Food.Instance.nFood1_Item = nIndex;
            G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The converted point takes its depth from the camera, so z is always overwritten with
            // a fixed -8.
            G_Signal_Common.Instance.vTmPos.z = -8f;
            // State codes: 1 for press, 2 for drag, 3 for release.
            G_Signal_Common.Instance.nMosueState = 1;
        }
    }

    void OnMouseDrag()
    {
        if((G_Signal_Food.FOOD1_STEP.F1S_IN_MP != G_Signal_Food.Instance.eF1Step) && 
           (G_Signal_Food.FOOD1_STEP.F1S_IN_WATER != G_Signal_Food.Instance.eF1Step))
        {
            G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            G_Signal_Common.Instance.vTmPos.z = -8f;
            G_Signal_Common.Instance.nMosueState = 2;
        }
    }

    void OnMouseUp()
    {
        if((G_Signal_Food.FOOD1_STEP.F1S_IN_MP != G_Signal_Food.Instance.eF1Step) && 
           (G_Signal_Food.FOOD1_STEP.F1S_IN_WATER != G_Signal_Food.Instance.eF1Step))
        {
            G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            G_Signal_Common.Instance.vTmPos.z = -8f;
            G_Signal_Common.Instance.nMosueState = 3;
        }
    }
}
