using UnityEngine;

public class ClickPopup_No : MonoBehaviour {

    public GameObject goPopup;
	// Use this for initialization
	void Start () {
	
	}
    /// <summary>
    /// Hiding the popup is enough to close it; ProcessRoot sees it inactive and turns the gauge
    /// buttons back on.
    /// </summary>
    public void OnMouseDown()
    {
        goPopup.active = false;
    }
	// Update is called once per frame
	void Update () {
	
	}
}
