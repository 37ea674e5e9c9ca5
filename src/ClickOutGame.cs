/*
 * Sets the shared bOutGame flag in G_Signal_Hospital when the collider gets a mouse release, or
 * when Escape is pressed twice within one second.
 */
using UnityEngine;
using System;

public class ClickOutGame : MonoBehaviour
{
    protected DateTime dExitClickTime;

    // Use this for initialization
    void Start()
    {
    }

    protected void CheckExit()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TimeSpan timeDif = DateTime.Now - dExitClickTime;
            dExitClickTime = DateTime.Now;
            // dExitClickTime starts at DateTime.MinValue, so the first Escape press only arms the
            // timer and a second press within 1000 ms exits.
            if (timeDif.TotalMilliseconds <= 1000)
            {
                G_Signal_Hospital.Instance.bOutGame = true;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        CheckExit();
    }

    void OnMouseUp()
    {
        G_Signal_Hospital.Instance.bOutGame = true;
    }
}
