using UnityEngine;

/// <summary>
/// Root menu button: a click records its id in the shared eBTClick signal.
/// </summary>
public class ClickHospitalBT : MonoBehaviour
{
    public G_Signal_Hospital.BT_HOSPITAL eBT;
    // Use this for initialization
    void Start()
    {

    }

    void OnMouseDown()
    {
        G_Signal_Hospital.Instance.eBTClick = eBT;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
