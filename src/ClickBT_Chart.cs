using UnityEngine;

/// <summary>
/// Chart button: a click only records its id in the shared signal; Process_Prescription reads and
/// clears it.
/// </summary>
public class ClickBT_Chart : MonoBehaviour
{
    public G_Signal_Hospital.BT_CHART eBT;
    // Use this for initialization
    void Start()
    {
    }

    void OnMouseDown()
    {
        G_Signal_Hospital.Instance.eBT_Chart = eBT;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
