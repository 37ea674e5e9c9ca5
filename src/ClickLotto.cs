using UnityEngine;

public class ClickLotto : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Scene index 8 in the build list is the lottery scene; reordering the build list breaks this
    /// jump.
    /// </summary>
    void OnMouseUp()
    {
        // lotto scene
        Application.LoadLevel(8);
    }
}
