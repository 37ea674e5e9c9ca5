using UnityEngine;

/// <summary>
/// Puts this button's type into the shared signal; ProcessCloth reads it and clears it each frame.
/// </summary>
public class Click_UI : MonoBehaviour 
{
	public G_Signal_Cloth.CLICK_UI eType;

	// Use this for initialization
	void Start () 
	{
	}

	void OnMouseDown()
	{
		G_Signal_Cloth.Instance.eUI = eType;
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
