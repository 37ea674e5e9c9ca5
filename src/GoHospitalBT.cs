using UnityEngine;

// hospital sign button : go to hospital scene 
public class GoHospitalBT : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
    void OnMouseDown()
    {
        // Scene 9 is the hospital scene.
        Application.LoadLevel(9);
        // Clearing the sick flag here means the home screen restarts its random sick checks on
        // return.
        G_Signal_Common.Instance.bBabyState_Hospital= false;

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
