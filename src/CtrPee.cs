/*
 * Fades this image out as tissues wipe it: each Wettissue or Tissue collider that enters lowers
 * alpha by 0.1. Enabling the object sets fAlpha back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrPee : MonoBehaviour {

	protected float fAlpha;
	// Use this for initialization

	public CtrPee () {
		
	}

	void Start () {
		fAlpha = 1;
	}

	void OnEnable() {
		fAlpha = 1;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D( Collider2D other ) {
		if( other.tag.CompareTo("Wettissue") == 0 ||  other.tag.CompareTo("Tissue") == 0) {
			fAlpha -= 0.1f;
			// The clamp yields an exact 0, which an equality check on the colour's alpha can rely
			// on; repeated 0.1f steps alone may not land on 0.
			if( fAlpha < 0 ) {
				fAlpha = 0;
			}
			GetComponent<Image>().color = new Color(1,1,1,fAlpha);
		}
	}
}
