using UnityEngine;

public class ClickPlayButton : MonoBehaviour {

    public G_Signal_Data.PLAY_TYPE eType;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseUp()
    {
        // Setting a play type other than MAX_PLAY makes ProcessRoot fade out and load scene (type
        // + 2).
        G_Signal_Data.Instance.ePlayType = eType;
    }
}
