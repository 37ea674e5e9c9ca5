/*
 * Drives one bite mark through a timed sequence coordinated with G_Signal_Hospital. Once bEnable
 * is set, touching an object tagged MG makes the mark blink red and white, after which the bite is
 * counted in nViewBitten. An Ointment contact places an ointment image on the mark, which grows
 * and is then faded out by Cottonswab contacts. A Band contact publishes the mark's transform for
 * the band step. The shared bActionOintment flag lets only one mark run its ointment growth at a
 * time.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CtrBitten : MonoBehaviour
{
    // 모기가 계속 문저찍는 것을 활성화 시킴
    public bool bEnable;

    /// <summary>
    /// bActive records that the blink has been triggered; after that, only Ointment and Band
    /// contacts are handled.
    /// </summary>
    protected bool bActive;
    /// <summary>
    /// nStep: 0 idle, 1 and 2 blink, 3 count the bite, 4 grow the ointment, 5 wait for the fade, 6
    /// done.
    /// </summary>
    protected int nStep;
    protected DateTime dtCtrTime;
    protected int nCovertCount;
    protected bool bApplyOintment;

    protected GameObject tmOintment;


    protected bool bBand;
    // Use this for initialization
    void Start()
    {
    }
    /// <summary>
    /// Also clears the shared ointment flag, so enabling any mark frees the ointment step for every
    /// mark.
    /// </summary>
    void OnEnable()
    {
        bEnable = false;
        bActive = false;
        bApplyOintment = false;
        bBand = false;
        G_Signal_Hospital.Instance.bActionOintment = false;

        nCovertCount = 0;
        // The radius stays small until ointment is applied, which widens it to 55 and gives the
        // cotton swab a larger area to touch.
        this.GetComponent<CircleCollider2D>().radius = 20;
    }

    protected void ApplyOintment()
    {
        // Skipped while another mark holds the shared flag; bApplyOintment then stays false, so a
        // later Ointment contact can try again.
        if( G_Signal_Hospital.Instance.bActionOintment == false)
        {
            tmOintment = new GameObject("ApplyOintment");
            tmOintment.AddComponent<Image>();
            tmOintment.GetComponent<Image>().sprite = Resources.Load<Sprite>("8_hospital/ointment");
            tmOintment.GetComponent<RectTransform>().sizeDelta = new Vector2(69, 64);
            tmOintment.transform.parent = this.transform;
            tmOintment.transform.position = this.transform.position;
            tmOintment.transform.localScale = new Vector3(0.3f, 0.3f , 1);
            tmOintment.GetComponent<Image>().color = Color.white;

            this.GetComponent<CircleCollider2D>().radius = 55;

            // Resets the timer that step 4 uses to grow the image from scale 0.3 to 1.5.
            dtCtrTime = DateTime.Now;
            G_Signal_Hospital.Instance.vecPosActionOintment = this.transform.position;
            G_Signal_Hospital.Instance.bActionOintment = true;
            bApplyOintment = true;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if( bEnable == true)
        {
            if (bActive == false)
            {
                if( other.tag == "MG")
                {
                    this.GetComponent<Image>().color = Color.red;
                    nCovertCount = 0;
                    dtCtrTime = DateTime.Now;
                    nStep = 1;
                    bActive = true;
                }
            }
            else
            {
                if (bApplyOintment == false && other.tag == "Ointment")
                {
                    ApplyOintment();
                }
                // Recorded once per enable; bBand blocks repeats.
                if( bBand == false && other.tag == "Band")
                {
                    G_Signal_Common.Instance.vTmPos = this.transform.position;
                    G_Signal_Hospital.Instance.tpBandTrigger = this.transform;
                    bBand = true;
                }
            }
        }
    }

    /// <summary>
    /// Runs even when bEnable is false, but only after ointment is applied. Each physics contact
    /// with a swab lowers alpha by 0.01, so starting from full alpha about 100 contacts clear the
    /// image.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if ( other.tag == "Cottonswab" && bApplyOintment == true)
        {
            float fAlpha = tmOintment.GetComponent<Image>().color.a;
            fAlpha -= 0.01f;
            if (fAlpha <= 0)
            {
                fAlpha = 0;
                nStep = 6;
            }
            tmOintment.GetComponent<Image>().color = new Color(1, 1, 1, fAlpha);

            G_Signal_Common.Instance.vTmPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if( bEnable == true)
        {
            switch (nStep)
            {
                case 0:
                    break;
                case 1:
                    // Blink trace: red at the trigger, white at 300 ms, red at 600, white at 900,
                    // red at 1200, and white at 1500, when the count reaches 3.
                    if ((DateTime.Now - dtCtrTime).TotalMilliseconds >= 300)
                    {
                        this.GetComponent<Image>().color = Color.white;
                        dtCtrTime = DateTime.Now;
                        nCovertCount++;
                        if (nCovertCount >= 3)
                        {
                            nStep = 3;
                        }
                        else
                        {
                            nStep = 2;
                        }
                    }
                    break;
                case 2:
                    if ((DateTime.Now - dtCtrTime).TotalMilliseconds >= 300)
                    {
                        this.GetComponent<Image>().color = Color.red;
                        dtCtrTime = DateTime.Now;
                        nStep = 1;
                    }
                    break;
                case 3:
                    G_Signal_Hospital.Instance.nViewBitten++;
                    nStep = 4;
                    break;
                case 4:
                    // Waits for the ointment image. Growth ends when ScaleObj reports 1.5, and the
                    // shared flag is then released for other marks.
                    if (G_Signal_Hospital.Instance.bActionOintment == true && tmOintment != null)
                    {
                        float fScale;
                        fScale = G_Function.Instance.ScaleObj(dtCtrTime, 0.3f, 1.5f, 300);
                        tmOintment.transform.localScale = new Vector3(fScale, fScale, 1);
                        if (fScale >= 1.5f)
                        {
                            G_Signal_Hospital.Instance.nViewOintment++;
                            nStep = 5;
                            G_Signal_Hospital.Instance.bActionOintment = false;
                        }
                    }
                    break;
                case 5:
                    // Step 5 only watches the alpha that OnTriggerStay2D lowers.
                    float fAlpha = tmOintment.GetComponent<Image>().color.a;
                    if (fAlpha <= 0)
                    {
                        fAlpha = 0;
                        nStep = 6;
                    }
                    break;
            }
        }
    }
}
