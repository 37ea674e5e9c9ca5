/*
 * Sets the shared hospital flag bChecking to true on every frame the pointer rests over this
 * object's collider; Start and Update do nothing.
 */
using UnityEngine;

public class CheckPoint_TMM : MonoBehaviour
{
	//==================================================================
	// : Start
	//==================================================================
	void Start ()
	{
	
	}

	void OnMouseOver()
	{
		G_Signal_Hospital.Instance.bChecking = true;
	}
	
	//==================================================================
	// : Update
	//==================================================================
	void Update ()
	{

	}
}
