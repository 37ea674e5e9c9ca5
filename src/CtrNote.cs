using UnityEngine;

public class CtrNote : MonoBehaviour
{
	public int nIndex;

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnMouseDown()
	{
		// The note hides itself and reports its index to the bed controller.
		gameObject.active = false;
		G_Signal_Bed.Instance.nTmIndex = nIndex;
	}
}
