/*
 * Sends the player to scene index 1 and calls G_CtrAdmom.Instance.ShowAD, either when this
 * object's collider gets a mouse-up or when Escape is pressed twice within one second.
 */
using UnityEngine;
using System;

public class ClickReturnBT : MonoBehaviour
{
    protected DateTime dExitClickTime;
	// Use this for initialization
	void Start () 
    {
	
	}

    protected void CheckExit ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TimeSpan tsDuring = DateTime.Now - dExitClickTime;
            // Stamped before the test, so each press is timed against the one before it; a default
            // DateTime makes the first press's gap huge.
            dExitClickTime = DateTime.Now;
            if (tsDuring.TotalMilliseconds <= 1000)
            {
                Application.LoadLevel(1);
                G_CtrAdmom.Instance.ShowAD();
            }
        }
    }
	// Update is called once per frame
	void Update () 
    {
        CheckExit();
	}
    void OnMouseUp()
    {
        Application.LoadLevel(1);
        G_CtrAdmom.Instance.ShowAD();
    }
}
