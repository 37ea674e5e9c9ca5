/*
 * Sends the player back to a scene chosen by the current play type when this object is clicked, or
 * when Escape is pressed twice within one second, then shows an ad.
 */
using UnityEngine;

public class ClickBackBT : MonoBehaviour
{
	protected System.DateTime dExitClickTime;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		CheckExit();
	}

	void OnMouseUp()
	{
		switch(G_Signal_Data.Instance.ePlayType)
		{
		case G_Signal_Data.PLAY_TYPE.JJU_JJOO:
			Application.LoadLevel(2);
			break;
		case G_Signal_Data.PLAY_TYPE.BATH:
			Application.LoadLevel(3);
			break;
		case G_Signal_Data.PLAY_TYPE.DIAPER:
			Application.LoadLevel(4);
			break;
		case G_Signal_Data.PLAY_TYPE.SLEEPING:
			Application.LoadLevel(5);
			break;
		case G_Signal_Data.PLAY_TYPE.DRESS:
			Application.LoadLevel(6);
			break;
		case G_Signal_Data.PLAY_TYPE.MAX_PLAY:
			Application.LoadLevel(1);
			break;
		default:
			break;
		}

		G_CtrAdmom.Instance.ShowAD();
	}

	protected void CheckExit()
	{
		if (Input.GetKeyDown(KeyCode.Escape) == true)
		{
			// The gap is measured from the previous Escape press. The first press measures from
			// the default DateTime, so it never triggers.
			System.TimeSpan tsDiff = System.DateTime.Now - dExitClickTime;
			dExitClickTime = System.DateTime.Now;

			if (tsDiff.TotalMilliseconds <= 1000)
			{
				OnMouseUp();
			}
		}
	}
}
