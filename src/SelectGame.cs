/*
 * Shows the two room doors. When the shared UI type reports a door click, it plays a door sound
 * and fades a black sprite in. At full black it hides the doors, shows the baby canvas, switches
 * the background and activates the chosen room. It then fades back out and deactivates itself.
 * OnEnable resets the fade and selection so each visit starts at the door choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectGame : MonoBehaviour
{
	public Image                ImgBG;
	public Image                ImgDoorDiaper;
	public Image                ImgDoorToilet;
	public Canvas               cvs_Baby;

	public GameObject           goGameDiaper;
	public GameObject           goGameToilet;
	public SpriteRenderer       spFadeInOut;

	public AudioSource          Audio_Door;

	protected float             fFadeAlpha;
	protected int               nSelect;
	protected int               nStep;

	// Use this for initialization
	void Start()
	{
		ImgBG.sprite = Resources.Load<Sprite>("3_diaper/bg_diaper_0001");

		goGameDiaper.gameObject.active = false;
		goGameToilet.gameObject.active = false;

		ImgDoorDiaper.gameObject.active = true;
		ImgDoorToilet.gameObject.active = true;
		cvs_Baby.gameObject.active = false;

	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{		
		G_Signal_Data.Instance.ePlayType = G_Signal_Data.PLAY_TYPE.DIAPER;

		spFadeInOut.enabled = true;
		spFadeInOut.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		// At 0.03 per frame, alpha takes about 64 frames to climb from -0.9 to 1.0, and about 30
		// of those frames are below zero.
		fFadeAlpha = -0.9f;
		nSelect = -1;
		nStep = 0;

        Audio_Door.Stop();
		// Start runs only once, so a later visit shows the doors and hides the rooms here.
		Start();
	}

	// Update is called once per frame
	void Update()
	{
		switch (nStep)
		{
			//! 선택 검색
			case 0:
				if (nSelect == -1)
				{
					switch (G_Signal_Diaper.Instance.eUIType)
					{
						case G_Signal_Diaper.UI_TYPE.DOOR_DIAPER:
							nSelect = 0;
							Audio_Door.Play();
						break;

						case G_Signal_Diaper.UI_TYPE.DOOR_TOILET:
							nSelect = 1;
							Audio_Door.Play();
						break;
					}
				}

				if (nSelect != -1)
				{
					fFadeAlpha += 0.03f;
					spFadeInOut.color = new Color(0.0f, 0.0f, 0.0f, fFadeAlpha);
				}

				if (spFadeInOut.color.a >= 1.0f)
				{
					ImgDoorDiaper.gameObject.active = false;
					ImgDoorToilet.gameObject.active = false;
					cvs_Baby.gameObject.active = true;

					switch (nSelect)
					{
						case 0:
							ImgBG.sprite = Resources.Load<Sprite>("3_diaper/bg_diaper_0002");
							goGameDiaper.gameObject.active = true;
						break;

						case 1:
							ImgBG.sprite = Resources.Load<Sprite>("3_diaper/bg_diaper_0003");
							goGameToilet.gameObject.active = true;
						break;
					}

					nStep = 1;
				}

				// The UI type is cleared every frame in this step, so only a click that arrives
				// while nSelect is -1 selects a door, and later clicks are dropped.
				G_Signal_Diaper.Instance.eUIType = G_Signal_Diaper.UI_TYPE.NONE;
			break;

			//! fade in
			case 1:
				// Fading from alpha 1 at 0.03 per frame takes about 34 frames. The selector then
				// turns itself off, leaving the chosen room active.
				fFadeAlpha -= 0.03f;
				spFadeInOut.color = new Color(0.0f, 0.0f, 0.0f, fFadeAlpha);

				//! 자신의 오브젝트를 비활성화
				if (spFadeInOut.color.a <= 0.0f)
				{
					spFadeInOut.enabled = false;
					gameObject.active = false;
				}
			break;
		}
	}
}
