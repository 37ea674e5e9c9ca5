using UnityEngine;

public class ClickClose : MonoBehaviour
{
    public GameObject goPopup;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseUp()
    {
        // This only hides the popup. It changes no game state.
        goPopup.active = false;
    }
}
