using UnityEngine;

public class ClickPlayUI : MonoBehaviour
{
	public G_Signal_Bed.BED_PLAY_UI eUI;

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Passes this button's id to the bed controller, which handles the rest.
	/// </summary>
	void OnMouseUp()
	{
		G_Signal_Bed.Instance.eUI = eUI;
	}
}
