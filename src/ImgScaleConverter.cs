/*
 * Pulses an object's x and y scale between fConvertMinSize and fConvertMaxSize, changing it by
 * fSpeed each frame, so the rate follows the frame rate.
 */
using UnityEngine;

public class ImgScaleConverter : MonoBehaviour {
	public float fSpeed;
	public float fConvertMaxSize;
	public float fConvertMinSize;
	
	protected float fScale;
	protected bool bState;

	void Start () {
	
	}
	
	void OnEnable()
	{
		// Enabling restarts the pulse growing from the minimum.
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		fScale = fConvertMinSize;
		bState = true;
	}
	
	void Update () {
		if(bState == true)
		{
			fScale += fSpeed;
			if(fScale >= fConvertMaxSize)
			{
				fScale = fConvertMaxSize;
				bState = false;
			}
		}
		else
		{
			fScale -= fSpeed;
			if(fScale <= fConvertMinSize)
			{
				fScale = fConvertMinSize;
				bState = true;
			}
		}
		
		transform.localScale = new Vector3(fScale, fScale, 1.0f);
	}
}
