/*
 * Lets the player drag one bone piece with the mouse and drop it on its matching target. It shares
 * nBoneClickIdx, bBoneTrigger and vPosBoneTrigger on G_Signal_Hospital with CtrBoneTargetPos,
 * which raises the trigger flag while the dragged piece overlaps the target with the same index.
 */
using UnityEngine;
public  class CtrBonePice : MonoBehaviour
{
	public int nIndex;

	protected Vector3 vStdPos;

	/// <summary>
	/// CtrBroken sets the piece's shuffled slot before this Start runs, so vStdPos is that slot and
	/// a failed drop returns there.
	/// </summary>
	void Start () {
		vStdPos = gameObject.transform.position;
	}

	public void OnMouseDown(){
		// z is forced to 10 so the piece stays on the same depth plane whatever the camera
		// conversion yields.
		Vector3 mousePosition = Camera.main.ScreenToWorldPoint ( Input.mousePosition);
		mousePosition.z = 10;
		transform.position = mousePosition;		
		GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);	
		G_Signal_Hospital.Instance.nBoneClickIdx = nIndex;
	}

	public void OnMouseDrag(){
		Vector3 mousePosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		mousePosition.z = 10;
		transform.position = mousePosition;
		G_Signal_Hospital.Instance.nBoneClickIdx = nIndex;
	}

	public void OnMouseUp(){
		if (G_Signal_Hospital.Instance.bBoneTrigger) {
			transform.position = G_Signal_Hospital.Instance.vPosBoneTrigger;
			GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);
			// Disabling the collider stops further mouse events, so a placed piece stays fixed and
			// is counted only once.
			GetComponent<CircleCollider2D> ().enabled = false;
			G_Signal_Hospital.Instance.nBoneSucessCount++;
			G_Signal_Hospital.Instance.bBoneTrigger = false;
		} else {
			transform.position = vStdPos;
			GetComponent<RectTransform> ().localScale = new Vector3 (0.8f, 0.8f, 1f);
		}
	}

	void Update () {
	
	}
}
