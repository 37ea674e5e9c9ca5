/*
 * Drives a Unity baby-feeding minigame as a per-frame state machine: the player picks one of
 * COUNT_MP milk powders with a spoon, pours water from a kettle into a bottle in either order,
 * opens the cap, drags the bottle to the baby and watches it drink. Update dispatches on the
 * shared G_Signal_Food.Instance.eF1Step, and each Process method moves its sprites, then sets the
 * next step itself. Clicks arrive through G_Signal_Food.Instance.nFood1_Item, and the drag
 * position comes from G_Signal_Common.Instance.vTmPos. Within a step, bFirst gates one-time setup,
 * nSubStep sequences the phases, and dtTempCtr times the animations against wall-clock time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ProcessFood1 : MonoBehaviour {

    protected const int COUNT_MP = 3;

    public Image ImgSpoon;
    public Image ImgSelectMP;
    public Image ImgInMP;
    public Image ImgKettle;
    public Image ImgWater;
    public Animator Ani_WaterDown;
    public Image ImgBottleWater;
    public Image ImgBottleWater_Sub;
    public Image ImgBottleWater_temp;
    public Image ImgBottleCap;
    public Image ImgBottleDown;
    public GameObject goBottleGroup;
    public Animator AniBottleAction;
    public AudioSource Audio_WaterDown;
    public GameObject[] goMilkPowder = new GameObject[COUNT_MP];

    /// <summary>
    /// Set true by every transition into a step that needs setup, and cleared by that step's
    /// handler after its one-time setup. Any new transition into ProcessReady, ProcessInMP or
    /// ProcessInWater must set it, or their positions and timers are not reinitialised.
    /// </summary>
    protected bool bFirst;
    /// <summary>
    /// Index of the powder on the spoon, from 0 to COUNT_MP-1, or -1 for none. It survives ResetMP,
    /// so powder dropped into an empty bottle is still remembered when the water is poured later.
    /// </summary>
    protected int nSelectMP;
    /// <summary>
    /// Colour code of the liquid in the bottle, or -1 while the bottle is still empty. From the
    /// sprite switch in ProcessInMP: 0 normal, 1 yellow, 2 blue, 3 red, 4 green, 5 pink, 6 purple.
    /// </summary>
    protected int nWaterColor;

    /// <summary>
    /// Start time of the current timed phase. Phases that measure from it reset it when they
    /// advance, so each phase counts from zero.
    /// </summary>
    protected DateTime dtTempCtr;
    /// <summary>
    /// Phase counter inside the current step, shared by all steps. ProcessEatReady and ProcessEat
    /// rely on the previous step leaving it at 0.
    /// </summary>
    protected int nSubStep;
    protected int nSubStep2;


    // Use this for initialization
    void Start () {
        // Unity calls OnEnable before Start on the first activation, so Init runs twice then.
        // Later re-enables run it once through OnEnable.
        Init();
    }
	
    /// <summary>
    /// Hides the moving parts and clears the local state. It also forces the shared step back to
    /// F1S_READY, so re-enabling the object always restarts the minigame from the beginning.
    /// </summary>
    private void Init()
    {
        ImgSpoon.gameObject.active = false;
        ImgSelectMP.gameObject.active = false;
        ImgInMP.gameObject.active = false;
        ImgWater.gameObject.active = false;
        Ani_WaterDown.gameObject.active = false;
        ImgBottleWater.gameObject.active = false;
        AniBottleAction.gameObject.active = false;

        nSelectMP = -1;
        nWaterColor = -1;
        bFirst = true;
        G_Signal_Food.Instance.eF1Step = G_Signal_Food.FOOD1_STEP.F1S_READY;
        nSubStep = 0;
        nSubStep2 = 0;

        Audio_WaterDown.Stop();
    }

    void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Straightens and hides the spoon, restores full alpha on the carried powder, and sets all
    /// COUNT_MP jar sprites back to their "a" variant. With i = 0 the path is
    /// "1_food/milkpowder_0001a".
    /// </summary>
    protected void ResetMP()
    {
        ImgSpoon.transform.rotation = Quaternion.Euler(0, 0, 0);
        ImgSpoon.gameObject.active = false;
        ImgSelectMP.color = new Color(1f, 1f, 1f, 1f);
        ImgSelectMP.gameObject.active = false;

        string strLoadName = string.Empty;
        for (int i = 0; i < COUNT_MP; i++)
        {
            strLoadName = "1_food/milkpowder_000";
            strLoadName = strLoadName + (i + 1) + "a";
            goMilkPowder[i].GetComponent<Image>().sprite = Resources.Load<Sprite>(strLoadName);
        }        
    }

    /// <summary>
    /// Puts the kettle upright at its home position (280, 20) and hides the pouring stream and the
    /// splash animation.
    /// </summary>
    protected void ResetKettle()
    {
        ImgKettle.transform.rotation = Quaternion.Euler(0, 0, 0);
        ImgKettle.transform.position = new Vector3(280, 20);
        ImgWater.gameObject.active = false;
        Ani_WaterDown.gameObject.active = false;
    }


    /// <summary>
    /// Runs only when the clicked item is one of the three powders. The item value is used directly
    /// as nSelectMP, and the loop below compares it against jar indices 0 to COUNT_MP-1.
    /// </summary>
    protected void CheckClickMP()
    {
        if (G_Signal_Food.Instance.nFood1_Item == (int)G_Signal_Food.FOOD1_OBJ.RED_MP || G_Signal_Food.Instance.nFood1_Item == (int)G_Signal_Food.FOOD1_OBJ.YELLOW_MP
            || G_Signal_Food.Instance.nFood1_Item == (int)G_Signal_Food.FOOD1_OBJ.BLUE_MP)
        {
            // The kettle is reset first, so a half-dragged kettle snaps home when a powder is
            // chosen instead.
            ResetKettle();

            nSelectMP = G_Signal_Food.Instance.nFood1_Item;
            ImgSpoon.gameObject.active = true;
            ImgSelectMP.gameObject.active = true;
            ImgSelectMP.color = new Color(1f, 1f, 1f, 1f);
            ImgSpoon.transform.position = G_Signal_Common.Instance.vTmPos;

            // The powder sprite sits 31 units left of and 13 units above the spoon, so it looks
            // like it rests in the bowl of the spoon. The same offset is reused in ProcessClickMP
            // and ProcessInMP.
            Vector3 vPos = G_Signal_Common.Instance.vTmPos;
            vPos.x += -31;
            vPos.y += 13;
            ImgSelectMP.transform.position = vPos;

            string strLoadName = string.Empty;
            for (int i = 0; i < COUNT_MP; i++)
            {
                strLoadName = "1_food/milkpowder_000";
                // The selected jar shows its "c" sprite and the others show "a". For example, with
                // nSelectMP = 1 the jars load ...0001a, ...0002c and ...0003a.
                if (i == nSelectMP)
                {
                    strLoadName = strLoadName + (i + 1) + "c";
                }
                else
                {
                    strLoadName = strLoadName + (i + 1) + "a";
                }
                goMilkPowder[i].GetComponent<Image>().sprite = Resources.Load<Sprite>(strLoadName);
            }


            // The carried powder uses the jar name with no suffix, for example
            // "1_food/milkpowder_0002" for index 1.
            strLoadName = "1_food/milkpowder_000";
            strLoadName += (nSelectMP + 1);
            ImgSelectMP.sprite = Resources.Load<Sprite>(strLoadName);

            G_Signal_Common.Instance.nGuideStep = 2;

            G_Signal_Food.Instance.eF1Step = G_Signal_Food.FOOD1_STEP.F1S_CLICK_MP;
        }
    }

    /// <summary>
    /// Selecting the kettle puts any spoon away. The kettle is not moved here; ProcessClickKettle
    /// starts dragging it on the next frame.
    /// </summary>
    protected void CheckClickKettle()
    {
        if (G_Signal_Food.Instance.nFood1_Item == (int)G_Signal_Food.FOOD1_OBJ.KETTLE)
        {
            ResetMP();

            G_Signal_Common.Instance.nGuideStep = 2;

            G_Signal_Food.Instance.eF1Step = G_Signal_Food.FOOD1_STEP.F1S_CLICK_KETTLE;
        }
    }

    /// <summary>
    /// The cap can only be opened once the bottle holds water (nWaterColor is not -1). Until then
    /// the guide stays at step 1 or 2.
    /// </summary>
    protected void CheckClickCap()
    {
        if (nWaterColor != -1)
        {
            // With water in the bottle, the guide advances to 3 even when no cap was clicked this
            // frame.
            G_Signal_Common.Instance.nGuideStep = 3;

            if (G_Signal_Food.Instance.nFood1_Item == (int)G_Signal_Food.FOOD1_OBJ.CAP)
            {
                ResetMP();
                ResetKettle();

                G_Signal_Common.Instance.nGuideStep = 4;
                bFirst = true;
                G_Signal_Food.Instance.eF1Step = G_Signal_Food.FOOD1_STEP.F1S_CAP_OFF;
            }
        }
    }

    /// <summary>
    /// Mixes the powder on the spoon into the liquid already in the bottle. Row nWaterColor and
    /// column nSelectMP give the new colour code. For example, yellow water (1) with powder 1 gives
    /// 4 (green). Any pair outside the table, including an empty bottle or no powder, falls through
    /// to -1.
    /// </summary>
    protected int MakeBottleWaterColor()
    {
        switch (nWaterColor)
        {    
            // Normal
            case 0:
                // Plain water plus powder n becomes colour n + 1, so powder 0, 1 or 2 gives 1, 2
                // or 3.
                return nSelectMP + 1;

            case 1:
                switch(nSelectMP)
                {
                    case 0:
                        return 1;
                    case 1:
                        return 4;
                    case 2:
                        return 5;
                }
                break;

            case 2:
                switch(nSelectMP)
                {
                    case 0:
                        return 4;
                    case 1:
                        return 2;
                    case 2:
                        return 6;
                }
                break;

            case 3:
                switch(nSelectMP)
                {
                    case 0:
                        return 5;
                    case 1:
                        return 6;
                    case 2:
                        return 3;
                }
                break;

            case 4:
                switch(nSelectMP)
                {
                    case 0:
                        return 1;
                    case 1:
                        return 2;
                    case 2:
                        return 0;
                }
                break;

            case 5:
                switch(nSelectMP)
                {
                    case 0:
                        return 1;
                    case 1:
                        return 0;
                    case 2:
                        return 3;
                }
                break;

            case 6:
                switch(nSelectMP)
                {
                    case 0:
                        return 0;
                    case 1:
                        return 2;
                    case 2:
                        return 3;
                }
                break;
        }

        return -1;
    }


    /// <summary>
    /// Idle step. On entry it resets the bottle, cap, spoon and kettle, and then it checks each
    /// frame for clicks on a powder, the kettle or the cap.
    /// </summary>
    protected void ProcessReady()
    {
        if(bFirst)
        {
            ImgBottleWater.transform.localPosition = new Vector3(0, -72, 0);
            ImgBottleCap.transform.position = new Vector3(103, -115, 0);
            ImgBottleCap.gameObject.active = true;
            ImgBottleDown.gameObject.active = true;
            AniBottleAction.gameObject.active = false;
            goBottleGroup.GetComponent<Canvas>().sortingOrder = 9;

            ResetMP();
            ResetKettle();

            // Drops any click recorded before this step was entered, so a stale item cannot
            // trigger a transition on the first frame.
            G_Signal_Food.Instance.nFood1_Item = -1;

            G_Signal_Common.Instance.nGuideStep = 1;
            bFirst = false;
        }

        CheckClickMP();
        CheckClickKettle();
        CheckClickCap();

        // Consumes the click after the checks, so each click is handled in exactly one frame.
        G_Signal_Food.Instance.nFood1_Item = -1;
        G_Signal_Common.Instance.nMosueState = 0;
    }


    /// <summary>
    /// Drag step for a powder. CheckClickMP runs again each frame, so the current item still
    /// applies, and then the spoon follows the pointer offset 50 units to the left.
    /// </summary>
    protected void ProcessClickMP()
    {
        CheckClickMP();

        if (ImgSpoon.gameObject.active)
        {
            Vector3 vOrgPos = G_Signal_Common.Instance.vTmPos;
            vOrgPos.x -= 50f;

            ImgSpoon.transform.position = vOrgPos;
            Vector3 vPos = vOrgPos;
            vPos.x += -31;
            vPos.y += 13;
            ImgSelectMP.transform.position = vPos;

            Vector3 pos1 = ImgSpoon.transform.position;
            Vector3 pos2 = new Vector3(0f, -35f, 0f);
            float fDistX = 60f, fDistY = 80f;

            // The drop zone is the open box x in (-60, 60), y in (-115, 45) around the bottle. For
            // example, a pointer at x = 100 puts the spoon at x = 50, which is inside the box.
            if ((pos2.x - fDistX) < pos1.x && (pos2.x + fDistX) > pos1.x && (pos2.y - fDistY) < pos1.y && (pos2.y + fDistY) > pos1.y)
            {
                bFirst = true;
                G_Signal_Food.Instance.eF1Step = G_Signal_Food.FOOD1_STEP.F1S_IN_MP;
            }
        }
    }


    /// <summary>
    /// Animates tipping the spoon over the bottle. Then it either mixes the powder into existing
    /// water or leaves the powder lying in the empty bottle.
    /// </summary>
    protected void ProcessInMP()
    {
        if (bFirst)
        {
            // The spoon jumps to a fixed spot above the bottle, and the powder takes the usual
            // offset from it.
            ImgSpoon.transform.position = new Vector3(30.0f, 50f, 0f);
            Vector3 vPos = ImgSpoon.transform.position;
            vPos.x += -31;
            vPos.y += 13;
            ImgSelectMP.transform.position = vPos;

            dtTempCtr = System.DateTime.Now;
            nSubStep = 0;
            nSubStep2 = 0;

            bFirst = false;
        }

        switch (nSubStep)
        {
            case 0:
                System.TimeSpan tsTmp = System.DateTime.Now - dtTempCtr;
                // The spoon tilts 60 degrees per second and is capped at 60 degrees. For example,
                // at 250 ms the angle is 15 degrees.
                float fAngle = 60f * ((float)tsTmp.TotalMilliseconds / (1 * 1000));
                if (fAngle > 60f) fAngle = 60f;
                ImgSpoon.transform.rotation = Quaternion.Euler(0, 0, fAngle);
                switch (nSubStep2)
                {
                    case 0:
                        // For the first 15 degrees (250 ms), the powder creeps down 0.2 units per
                        // frame. After that it is centred at x = 0 and drops 3 units per frame
                        // until it reaches y = -85. Both speeds are per frame, not per second.
                        if (fAngle >= 15f)
                        {
                            nSubStep2 = 1;
                        }
                        else
                        {
                            Vector3 vPosTmp = ImgSelectMP.transform.position;
                            vPosTmp.y -= 0.2f;
                            ImgSelectMP.transform.position = vPosTmp;
                        }
                        break;
                    case 1:
                        Vector3 vPos = ImgSelectMP.transform.position;
                        vPos.x = 0;
                        vPos.y -= 3;
                        if (vPos.y <= -85f)
                        {
                            vPos.y = -85f;

                            // If the bottle already has water, the mixing and crossfade run next.
                            // If it is empty, the step skips straight to the 500 ms wait at
                            // nSubStep -1.
                            if (nWaterColor != -1)
                            {
                                nSubStep = 1;
                            }
                            else
                            {
                                nSubStep = -1;
                                dtTempCtr = System.DateTime.Now;
                            }
                        }
                        ImgSelectMP.transform.position = vPos;
                        break;
                }
                break;

            case 1:
                // Mixing consumes the powder: nSelectMP becomes -1, so a later kettle pour starts
                // from no powder.
                nWaterColor = MakeBottleWaterColor();
                nSelectMP = -1;

                // If MakeBottleWaterColor returned -1, no case matches and the bare prefix
                // "1_food/bottle_" is loaded.
                string strWaterColor = "1_food/bottle_";        //Image               
                switch (nWaterColor)
                {
                    case 0:
                        strWaterColor += "normal";
                        break;
                    case 1:
                        strWaterColor += "yellow";
                        break;
                    case 2:
                        strWaterColor += "blue";
                        break;
                    case 3:
                        strWaterColor += "red";
                        break;
                    case 4:
                        strWaterColor += "green";
                        break;
                    case 5:
                        strWaterColor += "pink";
                        break;
                    case 6:
                        strWaterColor += "purple";
                        break;
                }

                ImgBottleWater_temp.gameObject.active = true;
                ImgBottleWater_temp.sprite = Resources.Load<Sprite>(strWaterColor);
                // The new bottle sprite starts fully transparent on the temporary layer and is
                // faded in over the current one.
                ImgBottleWater_temp.color = new Color(1f, 1f, 1f, 0f);

                dtTempCtr = System.DateTime.Now;
                nSubStep = 2;
                break;

            case 2:
                System.TimeSpan tsTmp1 = System.DateTime.Now - dtTempCtr;
                // Milliseconds is the 0–999 component of the elapsed time, so 250 ms gives alpha
                // 0.5. The new colour rises as the old one and the carried powder fade out over
                // 500 ms.
                float fAlpha = 1f * (float)(tsTmp1.Milliseconds / 500d);
                ImgBottleWater_temp.color = new Color(1f, 1f, 1f, fAlpha);
                ImgBottleWater_Sub.color = new Color(1f, 1f, 1f, 1f - fAlpha);
                ImgSelectMP.color = new Color(1f, 1f, 1f, 1f - fAlpha);

                if (tsTmp1.TotalMilliseconds >= 500d)
                {
                    // Once the fade is done, the new sprite is copied to the main layer at full
                    // alpha and the temporary layer is hidden.
                    ImgBottleWater_Sub.sprite = ImgBottleWater_temp.sprite;
                    ImgBottleWater_Sub.color = new Color(1f, 1f, 1f, 1f);

                    ImgBottleWater_temp.gameObject.active = false;
                    ImgSelectMP.gameObject.active = false;

                    dtTempCtr = System.DateTime.Now;
                    nSubStep = -1;
                }
                break;
        }


        // 이미지 페이드 인/아웃 끝남->초기화
        if (nSubStep == -1)
        {
            System.TimeSpan tsTmp = System.DateTime.Now - dtTempCtr;
            if (tsTmp.TotalMilliseconds >= 500d)
            {
                // Only when no water was present is the powder shown inside the bottle. ImgInMP
                // stays visible until ProcessInWater hides it after filling.
                if (nWaterColor == -1)
                {
                    ImgInMP.gameObject.active = true;
                    ImgInMP.sprite = ImgSelectMP.sprite;                    
                }
                    
                ResetMP();
                bFirst = true;
                G_Signal_Food.Instance.eF1Step = G_Signal_Food.FOOD1_STEP.F1S_READY;
            }
        }
    }

    /// <summary>
    /// Drag step for the kettle. It follows the pointer until it enters the same drop box used for
    /// the spoon: x in (-60, 60), y in (-115, 45).
    /// </summary>
    protected void ProcessClickKettle()
    {
        ImgKettle.transform.position = G_Signal_Common.Instance.vTmPos;

        Vector3 pos1 = ImgKettle.transform.position;
        Vector3 pos2 = new Vector3(0f, -35f, 0f);
        float fDistX = 60f, fDistY = 80f;

        if ((pos2.x - fDistX) < pos1.x && (pos2.x + fDistX) > pos1.x && (pos2.y - fDistY) < pos1.y && (pos2.y + fDistY) > pos1.y)
        {
            bFirst = true;
            G_Signal_Food.Instance.eF1Step = G_Signal_Food.FOOD1_STEP.F1S_IN_WATER;
        }
    }

    /// <summary>
    /// Pours water from the kettle. First the kettle tilts, then the stream grows, then the bottle
    /// fills, and finally a short pause before returning to F1S_READY.
    /// </summary>
    protected void ProcessInWater()
    {
        if (bFirst)
        {
            ImgKettle.transform.position = new Vector3(100f, 110f, 0);
            dtTempCtr = System.DateTime.Now;
            nSubStep = 0;
            bFirst = false;
        }

        switch (nSubStep)
        {
            case 0:
                System.TimeSpan tsTmp = System.DateTime.Now - dtTempCtr;
                // Tilts 60 degrees per second. The pouring sound starts after 30 degrees (500 ms),
                // and the stream appears once the tilt passes 60 degrees (1 s).
                float fAngle = 60f * ((float)tsTmp.TotalMilliseconds / 1000f);

                if (fAngle > 30f)
                {
                    if (Audio_WaterDown.isPlaying == false)
                        Audio_WaterDown.Play();
                }

                if (fAngle > 60f)
                {
                    fAngle = 60f;
                    dtTempCtr = System.DateTime.Now;
                    ImgWater.gameObject.active = true;
                    ImgBottleWater_temp.gameObject.active = false;
                    ImgWater.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 0);
                    nSubStep = 1;
                }

                ImgKettle.transform.rotation = Quaternion.Euler(0, 0, fAngle);
                break;

            case 1:
                System.TimeSpan tsTmp1 = System.DateTime.Now - dtTempCtr;
                // The stream grows to 152 units over 400 ms. For example, at 200 ms it is 76 units
                // tall.
                float fHeight1 = 152f * ((float)tsTmp1.TotalMilliseconds / 400f);
                if (fHeight1 >= 152f)
                {
                    fHeight1 = 152f;
                    // When the stream reaches the bottle, the splash animation starts at the
                    // bottom of the bottle and the bottle liquid begins at zero height.
                    Ani_WaterDown.GetComponent<Transform>().position = new Vector3(1.5f, -85f, 0);
                    Ani_WaterDown.gameObject.active = true;
                    Ani_WaterDown.Play("Water_Down");

                    ImgBottleWater.GetComponent<RectTransform>().sizeDelta = new Vector2(66, 0);
                    ImgBottleWater.gameObject.active = true;


                    string strWaterColor = "1_food/bottle_";        //Image                
                    // The liquid colour comes from any powder already dropped in: nWaterColor
                    // becomes nSelectMP + 1. With no powder (nSelectMP of -1) this gives 0.
                    switch (nSelectMP)
                    {
                        case (int)G_Signal_Food.FOOD1_OBJ.NORMAL:       //Ш 기본(물)
                            strWaterColor += "normal";
                            break;                                                         
                        case (int)G_Signal_Food.FOOD1_OBJ.YELLOW_MP:    // Ш 노
                            strWaterColor += "yellow";
                            break;
                        case (int)G_Signal_Food.FOOD1_OBJ.BLUE_MP:      // Ш 파
                            strWaterColor += "blue";
                            break;
                        case (int)G_Signal_Food.FOOD1_OBJ.RED_MP:       // Ш 빨
                            strWaterColor += "red";
                            break;
                    }
                    nWaterColor = nSelectMP+1;
                    nSelectMP = -1;
                    ImgBottleWater_Sub.sprite = Resources.Load<Sprite>(strWaterColor);

                    dtTempCtr = System.DateTime.Now;
                    nSubStep = 2;
                }

                ImgWater.GetComponent<RectTransform>().sizeDelta = new Vector2(70, fHeight1);
                break;

            case 2:
                System.TimeSpan tsTmp2 = System.DateTime.Now - dtTempCtr;
                // The bottle fills to 85 units over 1500 ms. When it completes, the height is set
                // to 143 for the full-bottle size, and the stream, splash, sound and loose powder
                // image are cleared.
                float fHeight2 = 85f * ((float)tsTmp2.TotalMilliseconds / 1500f);
                if (fHeight2 >= 85f)
                {
                    fHeight2 = 143; 
                    dtTempCtr = System.DateTime.Now;

                    ImgInMP.gameObject.active = false;

                    Ani_WaterDown.gameObject.active = false;
                    ImgWater.gameObject.active = false;

                    Audio_WaterDown.Stop();

                    nSubStep = 3;
                }

                ImgBottleWater.GetComponent<RectTransform>().sizeDelta = new Vector2(66, fHeight2);

                // Once the liquid is at least 15 units tall, the splash rides 15 units below the
                // surface. For example, a height of 50 puts it at y = -50.
                if (fHeight2 >= 15)
                {
                    float posY = -85f + fHeight2 - 15f;
                    Ani_WaterDown.GetComponent<Transform>().position = new Vector3(1.5f, posY, 0f);
                    
                }
                break;

            case 3:
                System.TimeSpan tsTmp3 = System.DateTime.Now - dtTempCtr;
                // A 500 ms pause after filling, then the kettle goes home and the game returns to
                // F1S_READY.
                if (tsTmp3.TotalMilliseconds >= 500d)
                {
                    ResetKettle();
                    bFirst = true;
                    G_Signal_Food.Instance.eF1Step = G_Signal_Food.FOOD1_STEP.F1S_READY;
                }
                break;
        }
    }

    /// <summary>
    /// Moves the cap 4 units per frame: up to y = 0, then left to x = 0, then down to y = -35. Then
    /// the bottle becomes ready to feed. All movement is per frame, not time-based.
    /// </summary>
    protected void ProcessCapOff()
    {
        if (bFirst)
        {
            nSubStep = 0;
            bFirst = false;
        }

        switch (nSubStep)
        {
            case 0:
                Vector3 vTemp = ImgBottleCap.transform.position; 
                vTemp.y += 4;
                if (vTemp.y >= 0)
                {
                    vTemp.y = 0;
                    nSubStep = 1;
                }
                ImgBottleCap.transform.position = vTemp;
                break;

            case 1:
                vTemp = ImgBottleCap.transform.position;
                vTemp.x -= 4;
                if(vTemp.x <= 0)
                {
                    vTemp.x = 0;
                    nSubStep = 2;
                }
                ImgBottleCap.transform.position = vTemp;
                break;

            case 2:
                vTemp = ImgBottleCap.transform.position;
                vTemp.y -= 4;
                if(vTemp.y <= -35)
                {
                    vTemp.y = -35;
                    nSubStep = 0;
                    // The higher sorting order (11 instead of 9) draws the bottle group above
                    // other canvases while it is carried. nSubStep is left at 0 for
                    // ProcessEatReady.
                    goBottleGroup.GetComponent<Canvas>().sortingOrder = 11;

                    G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.EAT_READY;
                    G_Signal_Food.Instance.eF1Step = G_Signal_Food.FOOD1_STEP.F1S_EAT_READY;
                }
                ImgBottleCap.transform.position = vTemp;
                break;
        }
    }

    /// <summary>
    /// Waits for a click on the cap or on BADBABY, and then lets the bottle be dragged to the baby.
    /// </summary>
    protected void ProcessEatReady()
    {
        switch (nSubStep)
        {
            case 0:                         // 아기에게 쥐어줄 수 있는 상태만든다.
                if(G_Signal_Food.Instance.nFood1_Item == (int)G_Signal_Food.FOOD1_OBJ.CAP
                    || G_Signal_Food.Instance.nFood1_Item == (int)G_Signal_Food.FOOD1_OBJ.BADBABY)
                {

                    goBottleGroup.transform.position = G_Signal_Common.Instance.vTmPos;
                    AniBottleAction.gameObject.active = false;
                    nSubStep = 1;
                }
                break;

            case 1:
                goBottleGroup.transform.position = G_Signal_Common.Instance.vTmPos;

                Vector3 pos1 = goBottleGroup.transform.position;
                Vector3 pos2 = new Vector3(0f, 50f, 0f);
                float fDistX = 50f, fDistY = 50f;

                // The drop zone is the box x in (-50, 50), y in (0, 100) at the baby. On success,
                // the bottle snaps into a feeding position, the cap and bottom sprites hide, and
                // the action animator is shown.
                if ((pos2.x - fDistX) < pos1.x && (pos2.x + fDistX) > pos1.x && (pos2.y - fDistY) < pos1.y && (pos2.y + fDistY) > pos1.y)
                {
                    goBottleGroup.transform.position = new Vector3(0f, -25f, 0f);
                    ImgBottleCap.gameObject.active = false;
                    ImgBottleDown.gameObject.active = false;
                    AniBottleAction.gameObject.active = true;

                    bFirst = true;
                    nSubStep = 0;
                    goBottleGroup.GetComponent<Canvas>().sortingOrder = 9;

                    G_Signal_Food.Instance.eF1Step = G_Signal_Food.FOOD1_STEP.F1S_EAT;
                }
                break;
        }
    }


    /// <summary>
    /// Feeding sequence. It sets the baby state, waits 500 ms, plays the drinking animation, and
    /// then drains the bottle over 6 s.
    /// </summary>
    protected void ProcessEat()
    {
        switch (nSubStep)
        {
            case 0:
                G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.EAT_FOOD1;
                G_Signal_Common.Instance.eBabyStateAdd = G_Signal_Data.PLAY_TYPE.JJU_JJOO;
                dtTempCtr = System.DateTime.Now;
                nSubStep = 1;
                break;

            case 1:
                if ((System.DateTime.Now - dtTempCtr).TotalMilliseconds >= 500d)
                {
                    AniBottleAction.Play("BottleAction");
                    dtTempCtr = System.DateTime.Now;
                    nSubStep = 2;
                }
                break;

            case 2:
                System.TimeSpan tsTmp = System.DateTime.Now - dtTempCtr;                //84 height
                // The liquid shrinks linearly from 84 to 0 over 6000 ms. For example, at 3000 ms
                // it is 42 units.
                float fHeight = 84f - 84f * (float)(tsTmp.TotalMilliseconds / 6000.0d);
                if (tsTmp.TotalMilliseconds >= 6000.0d)
                {
                    fHeight = 0;
                }

                ImgBottleWater.GetComponent<RectTransform>().sizeDelta = new Vector2(66, fHeight);

                float posY = -72.0f;
                // The liquid's vertical position steps once per whole second of elapsed time. From
                // 5 s on it stays at -20.
                switch((int)(tsTmp.TotalMilliseconds / 1000.0d))
                {
                    case 0:
                        posY = -72.0f;
                        break;
                    case 1:
                        posY = -65.0f;
                        break;
                    case 2:
                        posY = -58.0f;
                        break;
                    case 3:
                        posY = -49.0f;
                        break;
                    case 4:
                        posY = -36.0f;
                        break;
                    case 5:
                        posY = -20.0f;
                        break;
                    default:
                        posY = -20.0f;
                        break;
                }
                ImgBottleWater.transform.localPosition = new Vector3(0, posY, 0);


                // The bottle group rises from y = -25 to 30 over 6 s. For example, at 3 s it is at
                // y = 2.5.
                float posTemp = -25 + 55 * (float)(tsTmp.TotalMilliseconds / 6000.0d);
                if (tsTmp.TotalMilliseconds >= 6000.0d)
                {
                    posTemp = 30;
                }
                goBottleGroup.transform.position = new Vector3(0, posTemp, 0);

                // One second after draining ends, at 7 s, the bottle drops to rest and the baby
                // becomes very happy. dtTempCtr is reset here to start ProcessHappy's timer.
                if (tsTmp.TotalMilliseconds >= 7000.0d)
                {
                    goBottleGroup.transform.position = new Vector3(0, -35, 0);
                    dtTempCtr = System.DateTime.Now;

                    G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.VERY_HAPPY;
                    G_Signal_Food.Instance.eF1Step = G_Signal_Food.FOOD1_STEP.F1S_HAPPY;
                }
                break;
        }
    }

    /// <summary>
    /// After 3 s of the happy state, it resets the props and moves to F1S_GO_ROOT. Update has no
    /// case for that step, so this component stays idle from then on.
    /// </summary>
    private void ProcessHappy()
    {
        System.TimeSpan tsTmp = System.DateTime.Now - dtTempCtr;
        if (tsTmp.TotalMilliseconds >= 3000.0f)
        {
            ResetKettle();
            ResetMP();

            G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.HAPPY;
            G_Signal_Food.Instance.eF1Step = G_Signal_Food.FOOD1_STEP.F1S_GO_ROOT;
        }
    }

    // Update is called once per frame
    void Update () {
        // Exactly one handler runs per frame, chosen by the shared step. Steps not listed here,
        // such as F1S_GO_ROOT, do nothing.
        switch (G_Signal_Food.Instance.eF1Step)
        {
            case G_Signal_Food.FOOD1_STEP.F1S_READY:
                ProcessReady();
                break;

            case G_Signal_Food.FOOD1_STEP.F1S_CLICK_MP:
                ProcessClickMP();
                break;

            case G_Signal_Food.FOOD1_STEP.F1S_IN_MP:
                ProcessInMP();
                break;

            case G_Signal_Food.FOOD1_STEP.F1S_CLICK_KETTLE:
                ProcessClickKettle();
                break;

            case G_Signal_Food.FOOD1_STEP.F1S_IN_WATER:
                ProcessInWater();
                break;

            case G_Signal_Food.FOOD1_STEP.F1S_CAP_OFF:
                ProcessCapOff();
                break;

            case G_Signal_Food.FOOD1_STEP.F1S_EAT_READY:
                ProcessEatReady();
                break;

            case G_Signal_Food.FOOD1_STEP.F1S_EAT:
                ProcessEat();
                break;

            case G_Signal_Food.FOOD1_STEP.F1S_HAPPY:
                ProcessHappy();
                break;
        }               
    }
}
