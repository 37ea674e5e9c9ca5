/*
 * Handles the confirm press on the hospital popup. With fewer than 5 coins it asks for payment and
 * leaves the popup open. Otherwise it charges 5 coins, plays the buy sound, flags the baby for the
 * hospital as angry, saves the data and closes the popup.
 */
using UnityEngine;

// Popup Yes button 
public class ClickPopup_Yes : MonoBehaviour {

    public GameObject goPopup;
    public GameObject goView;
    public GameObject goBuy;

    // audios on playing sound 
    protected AudioSource Audio_BuyItem = new AudioSource();
    protected AudioSource Audio_BT = new AudioSource();

	// Use this for initialization
	void Start () 
    {    
        // Load : audio 
        Audio_BuyItem = gameObject.AddComponent<AudioSource>();
        Audio_BuyItem.playOnAwake = false;
        Audio_BuyItem.loop = false;
        Audio_BuyItem.clip = (AudioClip)Resources.Load("0_sound/5_cloth/BuyItem");

        Audio_BT = gameObject.AddComponent<AudioSource>();
        Audio_BT.playOnAwake = false;
        Audio_BT.loop = false;
        Audio_BT.clip = (AudioClip)Resources.Load("0_sound/Button/BUTTON1");
	}

    // coin consumption , change baby state , save Data 
    void OnMouseDown()
    {
        if(5 > G_Signal_Data.Instance.nCoin)
        {
            // CtrHospitalPopUp's step 0 waits for a nonzero nCoinin before it switches to the
            // payment view.
            G_Signal_Lotto.Instance.nCoinin = 1000;
        }
        else
        {
            // No charge in infinity mode or at 9999 coins or more. For example, 9999 coins stays
            // 9999, while 9998 becomes 9993.
            if(false == G_Signal_Data.Instance.bInfinityMode &&
               9999 > G_Signal_Data.Instance.nCoin)
                G_Signal_Data.Instance.nCoin -= 5;

            Audio_BuyItem.Play();
            G_Signal_Common.Instance.bBabyState_Hospital = true;
            G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.ANGRY;
            G_SaveCtr.Instance.Save_ItemData();
            G_SaveCtr.Instance.Save_CoinData();
            G_SaveCtr.Instance.Save_Avatar();
            goPopup.active = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
