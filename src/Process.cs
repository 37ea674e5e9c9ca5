/*
 * Runs a three-state page flow each frame for a lotto screen: the lotto board, a buy popup and a
 * payment panel. Update polls the shared G_Signal_Lotto instance: a nonzero nCoinin opens payment,
 * and a set bPopupOpen opens the popup. A state returns to the board once its panel object is
 * deactivated. While a panel is open, the board's 2D colliders are disabled.
 */
using UnityEngine;

public class Process : MonoBehaviour {

	protected enum STEP_PAGE{
		LOTTO,
		POPUP,
		PAYMENT,
	};

	public GameObject goGameLotto;
	public GameObject goGameBuy;
	public GameObject goPayment;

	public AudioSource Audio_BGM;
	
	public GameObject goBackBT;

	/// <summary>
	/// Trails eStepPage, so a state change is detected on the next Update, which then clears
	/// bPopupOpen.
	/// </summary>
	protected STEP_PAGE eStepPage;
	protected STEP_PAGE eBeforeStepPage;

	// Use this for initialization

	void Start () {

	}

	void OnEnable()
	{
		eStepPage = STEP_PAGE.LOTTO;
		eBeforeStepPage = STEP_PAGE.LOTTO;
		goGameBuy.active = false;
		goPayment.active = false;
		goBackBT.active = true;
	}

	protected void InitChangePage()
	{
		G_Signal_Lotto.Instance.bPopupOpen = false;
	}

	protected void OpenPopup()
	{
		BoxCollider2D[] Colliders = goGameLotto.GetComponentsInChildren<BoxCollider2D>();
		foreach (BoxCollider2D Col in Colliders)
		{
			Col.enabled = false;
		}
	} 

	protected void ClosePopup()
	{
		BoxCollider2D[] Colliders = goGameLotto.GetComponentsInChildren<BoxCollider2D>();
		foreach (BoxCollider2D Col in Colliders)
		{
			Col.enabled = true;
		}
	}


	
	// Update is called once per frame
	void Update () {
		// Loads and starts the looping clip only while no clip is assigned.
		if (Audio_BGM.clip == null)
		{
			Audio_BGM.clip = Resources.Load<AudioClip>("0_sound/BGM/bgm_lotto");
			Audio_BGM.loop = true;
			Audio_BGM.Play();
		}
		if (eBeforeStepPage != eStepPage)
		{
			InitChangePage();
			eBeforeStepPage = eStepPage;
		}

		switch (eStepPage)
		{
			case STEP_PAGE.LOTTO:
			{
				if (G_Signal_Lotto.Instance.nCoinin != 0)
				{
					goPayment.active = true;
					goBackBT.active = false;
					OpenPopup();
	
					eStepPage = STEP_PAGE.PAYMENT;
				}
				else if (G_Signal_Lotto.Instance.bPopupOpen)
				{
					goGameBuy.active = true;
					OpenPopup();

					eStepPage = STEP_PAGE.POPUP;
				}
			}
			break;

			case STEP_PAGE.POPUP:
			{
				if (G_Signal_Lotto.Instance.nCoinin != 0)
				{
					// Colliders stay disabled here because OpenPopup already ran when entering
					// POPUP.
					goPayment.active = true;
					goGameBuy.active = false;
					goBackBT.active = false;

					eStepPage = STEP_PAGE.PAYMENT;
				}
				else if (!goGameBuy.active)
				{
					// Coin input is checked first, so a deactivated popup only returns to the
					// board when no coin is pending.
					ClosePopup();
					eStepPage = STEP_PAGE.LOTTO;
				}
			}
			break;

			case STEP_PAGE.PAYMENT:
			{
				if (!goPayment.active)
				{
					goBackBT.active = true;

					ClosePopup();

					eStepPage = STEP_PAGE.LOTTO;
				}
			}
			break;
		}
	}
}
