using UnityEngine;

// food playUI change : menu food1,2,3 
public class ClickPlayUI_Food : MonoBehaviour {

    public G_Signal_Food.FOOD_PLAY_UI eUI;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnMouseUp()
    {
        // Only queued here; ProcessFood reads it and resets it to NONE in its next Update.
        G_Signal_Food.Instance.eUI = eUI;
    }
}
