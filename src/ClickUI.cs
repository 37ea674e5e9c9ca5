using UnityEngine;
using UnityEngine.UI;

public class ClickUI : MonoBehaviour {
	public G_Signal_Diaper.UI_TYPE eType;
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Publishes which door was tapped; readers of eUIType poll it rather than being called.
	/// </summary>
	public void OnMouseUp() {
		G_Signal_Diaper.Instance.eUIType = eType;
	}
}
