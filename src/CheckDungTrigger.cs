/*
 * Hides this object once a collider tagged Tissue touches it.
 */
using UnityEngine;

public class CheckDungTrigger: MonoBehaviour {
	
	void Start () {

	}

	void OnTriggerEnter2D( Collider2D other ) {
		if( other.tag.CompareTo("Tissue") == 0) {
			gameObject.active = false;
		}
	}

	void Update () {

	}


}
