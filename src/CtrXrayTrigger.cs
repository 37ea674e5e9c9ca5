using UnityEngine;

/// <summary>
/// Sets bXrayCheck when a click is released on this collider. Process_X_Ray polls and clears it.
/// </summary>
public class CtrXrayTrigger : MonoBehaviour
{
	// Use this for initialization
	void Start () 
    {
	
	}

    void OnEnable()
    {
        G_Signal_Hospital.Instance.bXrayCheck = false;
    }

    void OnMouseUp()
    {
        G_Signal_Hospital.Instance.bXrayCheck = true;
    }

	// Update is called once per frame
	void Update () 
    {
	
	}
}
