using UnityEngine;

// Hospital popup Controller 
public class CtrHospitalPopUp: MonoBehaviour {

    public GameObject goView;
    public GameObject goBuy;
    public GameObject goPayment;

    protected int nStep;

	void Start () {
	}

    /// <summary>
    /// Each time the popup opens it starts on the info view at step 0, whatever view it closed on.
    /// </summary>
    void OnEnable()
    {     
        goView.active = true;
        goBuy.active = false;
        goPayment.active = false;
        nStep = 0;
    }
	
	// step - 
    // 0 : hospital popup view, open payment popup when coins are short 
    // 1 : wait for payment popup close . this object deactivation 
    void Update () {
        switch(nStep)
        {
            case 0:
                // A nonzero nCoinin is the signal from the Yes button that coins ran short.
                if(0 != G_Signal_Lotto.Instance.nCoinin)
                {
                    // popup paycheck
                    goPayment.active = true;
                    goBuy.active = false;
                    goView.active = false;
                    nStep = 1;
                }
            break;
            case 1:
            // Once the payment popup is closed, the hospital popup closes itself too; ProcessRoot
            // then re-enables the buttons.
            if(false == goPayment.active)
            {
                gameObject.active = false;
            }
            break;
        }
    }



}
