/*
 * Runs the hospital scene's menu of four sub-games. OnEnable stores the first two baby-avatar
 * values, zeroes them in G_Signal_Data, sets the baby to ANGRY and shows the root menu. Update
 * starts the background music once, turns a clicked menu button into an open sub-game, and ends
 * the scene when that sub-game deactivates its root or bOutGame is raised. EndGame puts the stored
 * avatar values back, loads scene index 1 and shows an ad.
 */
using UnityEngine;


public class Process_Hospital : MonoBehaviour {

    public GameObject goRootMenu;

    public AudioSource Audio_BGM;

    protected int nProcessGame;
	public GameObject[]	goGameGroup = new GameObject[4];

	/// <summary>
	/// Holds the two avatar values removed in OnEnable, so that EndGame can restore them.
	/// </summary>
	protected int[]	BabyAvatar = new int[(int)G_Signal_Data.BABY_AVATAR.MAX];

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable()
	{
        BabyAvatar[0] = G_Signal_Data.Instance.BabyAvatar[0];
        BabyAvatar[1] = G_Signal_Data.Instance.BabyAvatar[1];

        G_Signal_Data.Instance.BabyAvatar[0]=0;
        G_Signal_Data.Instance.BabyAvatar[1]=0;

        // -1 means no sub-game is open, which stops the deactivation check in Update.
        nProcessGame = -1;

        G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.ANGRY;
        G_Signal_Hospital.Instance.bSetBandTime = false;

        goRootMenu.active = true;

        G_Signal_Hospital.Instance.bOutGame = false;
	}

    /// <summary>
    /// nindex must be 0 to 3 to match the four-slot goGameGroup array.
    /// </summary>
    protected void OpenGame (int nindex)
    {
        goRootMenu.active = false;
        goGameGroup[nindex].active = true;
        nProcessGame = nindex;
    }

    protected void EndGame ()
    {
        G_Signal_Data.Instance.BabyAvatar[0] = BabyAvatar[0];
        G_Signal_Data.Instance.BabyAvatar[1] = BabyAvatar[1];
        // Both ways out are cleared, so one leave is not taken twice in a frame.
        nProcessGame = -1;
        G_Signal_Hospital.Instance.bOutGame = false;

        Application.LoadLevel(1);
        G_CtrAdmom.Instance.ShowAD();
    }

	
	// Update is called once per frame
	void Update () {


        // The clip stays assigned after the first load, so the music is set up and started only
        // once.
        if (Audio_BGM.clip == null)
        {
            Audio_BGM.clip = Resources.Load<AudioClip>("0_sound/BGM/bgm_main");
            Audio_BGM.volume = 0.5f;
            Audio_BGM.loop = true;
            Audio_BGM.Play();
        }

        if (G_Signal_Hospital.Instance.eBTClick != G_Signal_Hospital.BT_HOSPITAL.None)
        {
            switch (G_Signal_Hospital.Instance.eBTClick)
            {
                case G_Signal_Hospital.BT_HOSPITAL.ROOT_MENU_0:
                    OpenGame(0);
                    break;
                case G_Signal_Hospital.BT_HOSPITAL.ROOT_MENU_1:
                    OpenGame(1);
                    break;
                case G_Signal_Hospital.BT_HOSPITAL.ROOT_MENU_2:
                    OpenGame(2);
                    break;
                case G_Signal_Hospital.BT_HOSPITAL.ROOT_MENU_3:
                    OpenGame(3);
                    break;
            }
            // The click is consumed even when it is not one of the four menu buttons.
            G_Signal_Hospital.Instance.eBTClick = G_Signal_Hospital.BT_HOSPITAL.None;
        }

        if (nProcessGame != -1)
        {
            // A sub-game reports that it has finished by deactivating its own root object.
            if (goGameGroup[nProcessGame].active == false)
            {
                EndGame();
            }
        }

        if (G_Signal_Hospital.Instance.bOutGame)
        {
            G_Signal_Hospital.Instance.bOutGame = false;
            EndGame();
        }
    }
}
