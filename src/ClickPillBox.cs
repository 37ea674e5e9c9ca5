using UnityEngine;
using UnityEngine.UI;

public class ClickPillBox : MonoBehaviour
{
    public int nIndex;

    // Use this for initialization

    void Start()
    {

    }

    private void OnMouseDown()
    {
        // This only stores which box was tapped. Whatever reads nClickPillBox reacts to it.
        G_Signal_Hospital.Instance.nClickPillBox = nIndex;
    }

    // Update is called once per frame
    void Update()
    {

    }

}
