/*
 * Animates a UI image that grows and fades in from nothing while drifting up one unit per frame
 * and sideways at a random rate, then destroys its own object at full size.
 */
using UnityEngine;

public class CtrBadFace : MonoBehaviour {

    protected float fAlpha;
	protected float fScale;
	protected float fPosY;
	protected float fPosX;
	
	protected float fAddX;

	// Use this for initialization
	void Start () {
	    
	}

	void OnEnable()
	{
		fAlpha = 0.0f;
		fScale = 0.0f;
		fPosY = 0.0f;
		fPosX = 0.0f;
		
		// Sideways drift is chosen once per enable from -2 to 0, so the face only moves toward
		// negative x or not at all.
		fAddX = Random.Range(-2.0f, 0.0f);
		
		transform.localScale = new Vector3(fScale, fScale, 1.0f);
		transform.localPosition = new Vector3(fPosY, fPosY, 0.0f);
		GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
	}

	// Update is called once per frame
	void Update () {
	    fPosY += 1.0f;
		fPosX += fAddX;
		
		fAlpha += 0.007f;
		fScale += 0.007f;
		
		// At 0.007 per frame the scale passes 1 after about 143 frames.
		if(fScale >= 1.0f)
		{
			fScale = 1.0f;
			fAlpha = 1.0f;
			
			DestroyObject(gameObject);
		}
		
		transform.localScale = new Vector3(fScale, fScale, 1.0f);
		transform.localPosition = new Vector3(fPosX, fPosY, 0.0f);
		GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
	}
}
