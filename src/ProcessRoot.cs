using UnityEngine;
using UnityEngine.UI;
using System;

public class ProcessRoot : MonoBehaviour 
{
    public AudioSource Audio_BGM;

    // Objects Etc
    public Button[] btBabyState = new Button[5];
    public Text txCoin;
    public FadeInOutCtr scFadeInOut;

    public GameObject goHospitalPopUp;
    public Canvas cvs_GoHospital;

    // variable for exit event on BT_BACK 
    protected DateTime dExitClickTime;
    // switch for popup close
    protected bool bBeforePopupActive;
    // switch for baby state is hospital 
    protected bool bStateHospital;

    // variable for state check time period 
    protected DateTime dtHospital_Check;
    protected int nHSNextCheckTime;

    // Before state of each state. compare before state 
    protected int[] TypeByState_Before = new int[5];

	// Use this for initialization
	void Start () 
    {
        // -1 never matches a real gauge value, so the first CheckBabyState loads every gauge
        // sprite.
        for(int i = 0; i < 5; i ++)
            TypeByState_Before[i] = -1;

        // check baby state - CheckBabyState() 
        CheckBabyState();
	}

    void OnEnable()
    {
        G_Signal_Data.Instance.ePlayType = G_Signal_Data.PLAY_TYPE.MAX_PLAY;
        // renew the date for calculationg baby state 
        G_Function.Instance.CheckBabyState();
        goHospitalPopUp.active = false;
        // Set to the opposite of the popup state so the first Update runs the popup-closed branch
        // and re-enables the buttons.
        bBeforePopupActive = !goHospitalPopUp.active;
        EnableBTs();
        bStateHospital = false;
        // Each return to the home screen restarts the sick-check timer.
        Make_HSCheck_NextTime();
    }

    // Setting date for hospital state check time period
    protected void Make_HSCheck_NextTime()
    {
        dtHospital_Check = DateTime.Now;
        // The sick check waits a random 6000 to 9999, the upper bound being exclusive, passed to
        // CheckTimeOver with the start time.
        nHSNextCheckTime = UnityEngine.Random.Range( 6000 , 10000 );
    }
	
    protected bool CheckHospitalState()
    {
        // Checks only when no hospital sign is shown yet and the wait has run out.
        if((false == bStateHospital) &&
           (true == G_Function.Instance.CheckTimeOver(dtHospital_Check, nHSNextCheckTime)))
        {
            int nRandVal = UnityEngine.Random.Range(0,100);
            // Gives a 3 in 100 chance on each expired wait; on a miss a fresh wait is drawn.
            if(3 > nRandVal)
            {
                G_Signal_Common.Instance.bBabyState_Hospital = true;
                G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.ANGRY;
                return true;
            }
            // next time calculation data  
            else
                Make_HSCheck_NextTime();
        }
        return false;
    }

    // checks twice on BT_BACK input, 
    // check time of ending given input (1 secs) to twice processing. 
    protected void CheckExit()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Time since the previous Escape press; the first press compares against the default
            // DateTime, so it never exits.
            TimeSpan tsDifference = DateTime.Now - dExitClickTime;
            dExitClickTime = DateTime.Now;
            // Two presses within one second go to scene 0.
            if(1000 >= tsDifference.TotalMilliseconds)
                Application.LoadLevel(0);
        }
    }

    // BT activation
    protected void EnableBTs()
    {
        for(int i = 0; i < 5; i ++)
        {
            btBabyState[i].GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    // BT deactivation
    protected void DisableBTs()
    {
        for(int i = 0; i < 5; i ++)
        {
            btBabyState[i].GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    // baby state UI 변환
    protected void CheckBabyState()
    {
        // Only gauges whose value changed reload their sprite, which avoids a Resources.Load every
        // frame.
        for(int nIdx = 0; 5 > nIdx ; nIdx ++)
        {
            if(G_Signal_Data.Instance.TypeByState[nIdx] != TypeByState_Before[nIdx])
            {
                string strImgPath = "gage/gage_";
                // Sprite names are 1-based and padded to two digits: value 4 gives "gage_05",
                // value 9 gives "gage_10".
                int nImgNumber = G_Signal_Data.Instance.TypeByState[nIdx] + 1;
                if( 1 <= nImgNumber / 10)
                    strImgPath += nImgNumber.ToString();
                else
                {
                    strImgPath = strImgPath + "0" + nImgNumber.ToString();
                }
                btBabyState[nIdx].GetComponent<Image>().sprite = (Sprite)Resources.Load(strImgPath, typeof(Sprite));                                
                TypeByState_Before[nIdx] = G_Signal_Data.Instance.TypeByState[nIdx];
            }
        }
    }

    // play room change Process 
    protected void Process_FadeInOut()
    {
        if(G_Signal_Data.PLAY_TYPE.MAX_PLAY != G_Signal_Data.Instance.ePlayType)
        {
            // bgm off
            if(Audio_BGM.isPlaying)
                Audio_BGM.Stop();

            scFadeInOut.SetFadeOut();    
            // The scene loads only after the fade-out reports it has finished, so SetFadeOut is
            // called every frame until then.
            if(true == scFadeInOut.GetFadeOutEnd())
            {
                // play type -> play room scene
                Application.LoadLevel((int)G_Signal_Data.Instance.ePlayType + 2 );
            }
        }
    }

	// Update is called once per frame
	void Update () 
    {
        // The BGM loads on the first Update; after that the clip is set and this is skipped.
        if(null == Audio_BGM.clip )
        {
            // load : bgm
            Audio_BGM.clip = (AudioClip)Resources.Load("0_sound/BGM/bgm_main");
            Audio_BGM.loop = true;
            Audio_BGM.Play();
        }

        Process_FadeInOut();
        txCoin.text = G_Signal_Data.Instance.nCoin.ToString();
        // hospital popup event 
        if(false == goHospitalPopUp.active)
        {
            // popup closed : buttons back on 

            if(true == bBeforePopupActive)
            {
                EnableBTs();
                bBeforePopupActive = false;
            }

            // open hospital popup : event 
            if(true == G_Signal_Common.Instance.bClickHospital)
            {
                if(false == bStateHospital)
                {
                    DisableBTs();
                    goHospitalPopUp.active = true;
                    bBeforePopupActive = true;
                }
                // The click is consumed even when ignored, so a stale click cannot open the popup
                // later.
                G_Signal_Common.Instance.bClickHospital = false;
            }

            // check hospital state when play time counts 
            if(false == G_Signal_Common.Instance.bBabyState_Hospital)
            {
                // Gauges are refreshed only on frames where the baby did not just get sick.
                if(false == CheckHospitalState())
                    CheckBabyState();
            }
            // in hospital : make hospital sign 
            // hospital sign makes only one time (bStateHospital)
            else 
            {
                if(false == bStateHospital)
                {
                    // dynamic object create 
                    GameObject goMakeHospitalSign = new GameObject("GoHospital");
                    goMakeHospitalSign.AddComponent<RectTransform>();
                    goMakeHospitalSign.AddComponent<Image>();
                    goMakeHospitalSign.AddComponent<BoxCollider2D>();
                    goMakeHospitalSign.AddComponent<GoHospitalBT>();
                    goMakeHospitalSign.AddComponent<Button>();
                    goMakeHospitalSign.transform.parent = cvs_GoHospital.gameObject.transform;
                    RectTransform rtGoHospital = goMakeHospitalSign.GetComponent<RectTransform>();
                    rtGoHospital.sizeDelta = new Vector2(151f, 115f);
                    rtGoHospital.transform.position = new Vector3(60f, 153f);
                    goMakeHospitalSign.GetComponent<Image>().sprite = (Sprite)Resources.Load("8_hospital/hospital_bubble", typeof(Sprite));
                    // The collider matches the 151 x 115 visual size so the whole bubble is
                    // clickable.
                    goMakeHospitalSign.GetComponent<BoxCollider2D>().size = new Vector2(151f, 115f);

                    // Stops a second sign being made while the sick state lasts.
                    bStateHospital = true;
                }
            }

            // input - back BT 
            CheckExit();
        }        

	}
}
