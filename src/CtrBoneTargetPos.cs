/*
 * Marks one drop target for the bone puzzle. While a Bone-tagged collider overlaps it and the
 * currently dragged piece has this target's index, it publishes its position and raises the shared
 * trigger flag that CtrBonePice reads on release, and it shows itself at 0.6 alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrBoneTargetPos : MonoBehaviour {

	public int nIndex;

	protected bool bTrigger;

	void Start () {
		bTrigger = false;
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Bone" && G_Signal_Hospital.Instance.nBoneClickIdx == nIndex ) {
			bTrigger = true;
			G_Signal_Hospital.Instance.vPosBoneTrigger = transform.position;
			G_Signal_Hospital.Instance.bBoneTrigger = true;
		}
	}

	void OnTriggerExit2D(Collider2D other){
		// The index check keeps another piece passing over this target from clearing a flag that
		// the right piece set.
		if (other.tag == "Bone" && G_Signal_Hospital.Instance.nBoneClickIdx == nIndex ) {
			bTrigger = false;
			G_Signal_Hospital.Instance.bBoneTrigger = false;
		}
	}

	void Update () {
		if( bTrigger ){
			GetComponent<Image>().color = new Color(1f,1f,1f,0.6f);
		}else{
			GetComponent<Image>().color = new Color(1f,1f,1f,0f);
		}
	}
}
