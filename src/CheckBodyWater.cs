/*
 * Shows or hides a water patch on a UI image by counting 2D trigger entries. Enough ShowerWater
 * hits make it white and tag it BodyWater; enough Towel or Soap hits make it transparent and
 * Untagged. The threshold is random per instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CheckBodyWater : MonoBehaviour 
{

    private int nCount = 0;
    private int nDelCount = 0;
    private int MinViewCount = 0;

	// Use this for initialization
	void Start ()
    {
        nCount = 0;
        nDelCount = 0;
        // Range excludes its upper bound, so the threshold is 2 to 9 hits.
        MinViewCount = UnityEngine.Random.Range(2, 10);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}


    void OnTriggerEnter2D(Collider2D other)
    {                
        if (other.tag == "ShowerWater")
        {
            nCount++;
            if (nCount >= MinViewCount)
            {
                GetComponent<Image>().color = Color.white;
                tag = "BodyWater";
                nCount = 0;
            }
        }
        else if (other.tag == "Towel" || other.tag == "Soap")
        {
            if (other.tag == "Towel")
                nDelCount += 2;
            else
                nDelCount++;
            if (nDelCount >= MinViewCount)
            {
                tag = "Untagged";
                GetComponent<Image>().color = new Color(0, 0, 0, 0);
                nDelCount = 0;
            }
        }
    }
}
