using UnityEngine;

public class ClickHospital : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseUp()
    {
        // Only raises a flag; ProcessRoot reads and clears it in its Update, and ignores it while
        // the hospital sign is shown.
        G_Signal_Common.Instance.bClickHospital = true;
    }
}
