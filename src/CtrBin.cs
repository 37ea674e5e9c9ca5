/*
 * Swaps the bin sprite to bin_b when a Garbage or Wettissue collider enters. It shows the result
 * in the shared bOnBin flag, which other controllers poll to decide whether a drop landed on the
 * bin. When a controller sets bDropGarbage, the next Update restores bin_a and clears both flags.
 * Leaving the trigger restores bin_a and clears bOnBin.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrBin : MonoBehaviour {

	protected bool bOpen;

	// Use this for initialization
	void Start () {
		G_Signal_Diaper.Instance.bOnBin = false;
		GetComponent<Image>().sprite = Resources.Load<Sprite>("3_diaper/" + "bin_a");
	}
	
	// Update is called once per frame
	void Update () {
		if( G_Signal_Diaper.Instance.bDropGarbage ) {
			GetComponent<Image>().sprite = Resources.Load<Sprite>("3_diaper/" + "bin_a");
			G_Signal_Diaper.Instance.bOnBin = false;
			G_Signal_Diaper.Instance.bDropGarbage = false;
		}
	}

	void OnTriggerExit2D( Collider2D other ){
		if( G_Signal_Diaper.Instance.bOnBin ) {
			GetComponent<Image>().sprite = Resources.Load<Sprite>("3_diaper/" + "bin_a");
			G_Signal_Diaper.Instance.bOnBin = false;
		}
	}

	void OnTriggerEnter2D( Collider2D other ) {
		if( other.tag.CompareTo("Garbage") == 0 ||  other.tag.CompareTo("Wettissue") == 0 ) {
			if( G_Signal_Diaper.Instance.bOnBin == false ) {
				GetComponent<Image>().sprite = Resources.Load<Sprite>("3_diaper/" + "bin_b");
				G_Signal_Diaper.Instance.bOnBin = true;
			}
		}
	}
}
