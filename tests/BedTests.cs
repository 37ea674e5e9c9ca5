/*
 * Tests for the bedroom. Room builds it from GameObjects in code and wires them into ProcessBed
 * and the toy scripts; the tests then drive it through Host with taps, drags, mouse events and
 * runs of frames. They check G_Signal_Bed's step, Data, the saved items and the scene. ToToys must
 * follow Room, since it taps the blanket button and cells that Room made. The music-box test
 * leaves the level, then calls Host.Clear and builds a new room for its doll part. The hint test
 * builds only a ProcessGuide and sets the step and flags by hand.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BedTests : Scene
{
    ProcessBed scBed;
    ProcessBaby baby;
    GameObject goBlanketBT, goCurtain, goSwitch, goBook, goOrgel;
    GameObject[] goCells = new GameObject[5], goToys = new GameObject[5];
    CtrPlayOrgel scOrgel;
    CtrPlayDoll scDoll;

    /// <summary>
    /// A tappable play control: the given component types plus a BoxCollider2D and a ClickPlayUI
    /// whose eUI is set to the given control.
    /// </summary>
    static GameObject UI(string name, GameObject parent, G_Signal_Bed.BED_PLAY_UI e, params System.Type[] types)
    {
        var go = Make(name, parent, types.Concat(new[] { typeof(BoxCollider2D), typeof(ClickPlayUI) }).ToArray());
        go.GetComponent<ClickPlayUI>().eUI = e;
        return go;
    }

    // The bedroom (scene 5): the room groups, blanket and its select box, curtains, light, the three
    // toys, clock and dreams, the need counter and the baby.
    void Room()
    {
        Saved();
        var scene = SceneRoot();
        Make("BabyState", scene, typeof(CtrBabyState));
        var goRoot = Make("Bed", scene, typeof(AudioSource));
        scBed = goRoot.AddComponent<ProcessBed>();
        scBed.Audio_BGM = goRoot.GetComponent<AudioSource>();
        scBed.go_Group_Bed = Make("GroupBed", scene);
        scBed.go_Group_BG = Make("GroupBG", scene);
        scBed.go_Group_ETC = Make("GroupETC", scene);
        scBed.go_Gorup_Item = Make("GroupItem", scene, typeof(CanvasGroup));
        // Toy i goes in slot i + 2 but gets the control BOOK + i. So goToys[(int)BOOK],
        // [(int)ORGER] and [(int)DOLL] land on a toy only if BOOK is 2 and the other two are BOOK
        // + 1 and BOOK + 2. Slots 0 and 1 stay null.
        for (int i = 0; i < 3; i++) goToys[i + 2] = UI("Toy" + i, scBed.go_Gorup_Item, G_Signal_Bed.BED_PLAY_UI.BOOK + i, typeof(Image));
        scBed.go_Curtain_L = Make("CurtainL", scene, typeof(Image));
        scBed.go_Curtain_R = Make("CurtainR", scene, typeof(Image));
        goCurtain = UI("Curtain", scene, G_Signal_Bed.BED_PLAY_UI.CURTAIN);
        scBed.bc_Curtain = goCurtain.GetComponent<BoxCollider2D>();
        goSwitch = UI("LightSwitch", scene, G_Signal_Bed.BED_PLAY_UI.LIGHT, typeof(Image));
        scBed.Img_LightSwitch = goSwitch.GetComponent<Image>();
        scBed.sp_BlackBG = Make("BlackBG", scene, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        goBlanketBT = UI("BT_Blanket", scene, G_Signal_Bed.BED_PLAY_UI.BLANKET, typeof(Button));
        scBed.BT_Blanket = goBlanketBT.GetComponent<Button>();
        scBed.cvs_SelectBox = Make("SelectBox", scene, typeof(Canvas)).GetComponent<Canvas>();
        scBed.go_SelectBoxSub = Make("SelectBoxSub", scBed.cvs_SelectBox.gameObject, typeof(RectTransform));
        var rtSub = scBed.go_SelectBoxSub.GetComponent<RectTransform>();
        // The select-box area is 200 by 1000, and its RectTransform is every cell's ActiveRect.
        rtSub.sizeDelta = new Vector2(200, 1000);
        // Five blanket cells loaded with blanket_0001a to blanket_0005a (cell 0 gets
        // "4_bed/blanket_0001a"), at y 200, 100, 0, -100 and -200.
        for (int i = 0; i < 5; i++)
        {
            goCells[i] = Make("Blanket" + i, scBed.go_SelectBoxSub, typeof(Image), typeof(BoxCollider2D));
            goCells[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("4_bed/blanket_000" + (i + 1) + "a");
            Make("Count", goCells[i], typeof(Text));
            var c = goCells[i].AddComponent<ClickSelectBoxItemH>();
            // Every cell but 0 has bSomo set. nSubIdx is one less than the index, so cell 0 gets
            // -1 and cell 1 gets 0; the first test taps cell 1 and sees nCount[0] of BLANKET go
            // from 1 to 0.
            c.bSomo = i > 0; c.nIndex = i; c.nSubIdx = i - 1; c.eType = G_ItemDef.TYPE.BLANKET; c.ActiveRect = rtSub;
            goCells[i].transform.localPosition = new Vector3(0, 200 - 100 * i);
            scBed.BlanketItem[i] = goCells[i];
        }
        scBed.Img_Blanket = Make("Blanket", scBed.go_Group_Bed, typeof(Image), typeof(BoxCollider2D), typeof(ClickBlanket)).GetComponent<Image>();
        scBed.Go_AniDoll = Make("AniDoll", scene, typeof(Image));
        scBed.go_Gorup_Book = Make("GroupBook", scene);
        // The book is also kept as Go_AniBook, and its stars Animator becomes the CtrPlayBook's
        // effect.
        scBed.Go_AniBook = goBook = Make("Book", scBed.go_Gorup_Book, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(RectTransform));
        goBook.AddComponent<CtrPlayBook>().Ani_Effect = Make("BookStars", scBed.go_Gorup_Book, typeof(Animator)).GetComponent<Animator>();
        scBed.go_Gorup_Orgel = Make("GroupOrgel", scene);
        scBed.Go_AniOrgel = goOrgel = Make("Orgel", scBed.go_Gorup_Orgel, typeof(Image), typeof(Animator), typeof(BoxCollider2D));
        scOrgel = goOrgel.AddComponent<CtrPlayOrgel>();
        // Twelve indexed notes, then five bursts of three pieces each. The music-box test uses
        // note 0 and burst 0.
        for (int i = 0; i < 12; i++)
        {
            var goNote = Make("Note" + i, scBed.go_Gorup_Orgel, typeof(Image), typeof(BoxCollider2D), typeof(CtrNote));
            goNote.GetComponent<CtrNote>().nIndex = i;
            scOrgel.Img_note[i] = goNote.GetComponent<Image>();
        }
        for (int i = 0; i < 5; i++)
        {
            scOrgel.goBufSubNote[i] = Make("Burst" + i, scBed.go_Gorup_Orgel);
            for (int j = 0; j < 3; j++) Make("Piece" + j, scOrgel.goBufSubNote[i], typeof(Image));
        }
        scBed.go_Gorup_Doll = Make("GroupDoll", scene);
        scBed.Go_CtrDoll = Make("Doll", scBed.go_Gorup_Doll, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(RectTransform));
        scDoll = scBed.Go_CtrDoll.AddComponent<CtrPlayDoll>();
        // Twenty star animators for the doll. The doll part reads stars 1 and 2.
        for (int i = 0; i < 20; i++) scDoll.Ani_Effect[i] = Make("Star" + i, scBed.go_Gorup_Doll, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>();
        scBed.go_Clock_Hour = Make("ClockHour", scene, typeof(Image));
        scBed.go_Clock_Min = Make("ClockMin", scene, typeof(Image));
        scBed.Ani_DreamBubble = Make("DreamBubble", scene, typeof(Animator)).GetComponent<Animator>();
        scBed.Ani_Dream[0] = Make("Dream", scene, typeof(Animator)).GetComponent<Animator>();
        scBed.spWindow = Make("Window", scene, typeof(Image)).GetComponent<Image>();
        baby = Baby(scene);
        scene.SetActive(true);
        Host.Frame();
    }

    // Choose a blanket, pull it up, and wait for the room to scroll in and the toys to show.
    void ToToys(int nBlanket)
    {
        // The blanket button opens the select box. After a frame a cell is tapped, which sets the
        // step to BLANKET_UP.
        Host.Tap(goBlanketBT);
        Assert.True(scBed.cvs_SelectBox.gameObject.activeSelf);
        Host.Frame();
        Host.Tap(goCells[nBlanket]);
        Assert.Equal(G_Signal_Bed.STEP_BED.BLANKET_UP, G_Signal_Bed.Instance.eStep);
        // Dragging the blanket from y -150 up to -110 gives SLEEP_INTRO. Until then waits for
        // SELECT_ITEM with a limit of 4000; at that point the background stands at (0, -75, 90),
        // and 55 frames later the toys are fully shown.
        Host.Drag(scBed.Img_Blanket.gameObject, new Vector3(0, -150), new Vector3(0, -110));
        Assert.Equal(G_Signal_Bed.STEP_BED.SLEEP_INTRO, G_Signal_Bed.Instance.eStep);
        Until(() => G_Signal_Bed.Instance.eStep == G_Signal_Bed.STEP_BED.SELECT_ITEM, 4000);
        Assert.Equal(new Vector3(0, -75, 90), scBed.go_Group_BG.transform.position);
        Host.Frames(55);
        Assert.Equal(1f, scBed.go_Gorup_Item.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void TheBabyIsTuckedInSleepsDreamsAndWakesThenGoesHome()
    {
        // One blanket is put in nCount[0], and index 3 of TypeByState is 11. The room starts as
        // the sleeping play.
        Data.tItem[(int)G_ItemDef.TYPE.BLANKET].nCount[0] = 1;
        Data.TypeByState = new[] { 0, 0, 0, 11, 0 };
        Room();
        Assert.Equal(G_Signal_Data.PLAY_TYPE.SLEEPING, Data.ePlayType);
        ToToys(1);
        // Cell 1 was loaded with blanket_0002a, and the bed shows blanket_0002. The used blanket
        // is saved at once: Load reads back 0.
        Assert.Equal("blanket_0002", scBed.Img_Blanket.sprite.name);
        Assert.Equal(0, Data.tItem[(int)G_ItemDef.TYPE.BLANKET].nCount[0]);
        Assert.True(G_SaveCtr.Instance.Load());
        Assert.Equal(0, Data.tItem[(int)G_ItemDef.TYPE.BLANKET].nCount[0]);

        // The book is played five times, Run(1050) apart, and each tap starts ani_book and makes
        // the baby happy. Thirty frames after the last tap the step is SLEEP_READY and the baby is
        // sleepy.
        Host.Tap(goToys[(int)G_Signal_Bed.BED_PLAY_UI.BOOK]);
        Assert.Equal(G_Signal_Bed.STEP_BED.PLAY_ITEM, G_Signal_Bed.Instance.eStep);
        Host.Frames(120);
        for (int i = 0; i < 5; i++)
        {
            Host.Tap(goBook);
            Assert.Equal("ani_book", goBook.GetComponent<Animator>().strState);
            Assert.Equal(G_Signal_Data.BABY_STATE.HAPPY, Data.eBabyState);
            Host.Run(1050);
        }
        Host.Frames(30);
        Assert.Equal(G_Signal_Bed.STEP_BED.SLEEP_READY, G_Signal_Bed.Instance.eStep);
        Assert.Equal(G_Signal_Data.BABY_STATE.SLEEPY, Data.eBabyState);

        // After the curtain tap and 40 frames, the left curtain is at scale 1. Pulling the blanket
        // from -120 to -90 sets nBabySpecialCtr to 1.
        Host.Tap(goCurtain);
        Host.Frames(40);
        Assert.Equal(1f, scBed.go_Curtain_L.transform.localScale.x);
        Host.Drag(scBed.Img_Blanket.gameObject, new Vector3(0, -120), new Vector3(0, -90));
        Assert.Equal(1, Common.nBabySpecialCtr);
        int nMax = 0;
        // && binds tighter than ||, so the first pass always runs and the loop then goes on while
        // nSubStep is not 0, for at most 400 passes. Each pass runs a frame, sleeps 10 ms of real
        // time and keeps the highest nBabySpecialCtr seen, which must reach 6.
        for (int i = 0; i < 400 && G_Signal_Bed.Instance.nSubStep != 0 || i == 0; i++) { Host.Frame(); System.Threading.Thread.Sleep(10); nMax = System.Math.Max(nMax, Common.nBabySpecialCtr); }
        Assert.Equal(6, nMax);
        Host.Frame();
        Assert.Equal(0, Common.nBabySpecialCtr);
        // The light switch sets BlackBG to alpha 0.3. After Run(1200) the baby is asleep and index
        // 3 has gone from 11 into 6..7.
        Host.Tap(goSwitch);
        Assert.Equal(0.3f, scBed.sp_BlackBG.color.a);
        Host.Run(1200);
        Assert.Equal(G_Signal_Bed.STEP_BED.SLEEPING, G_Signal_Bed.Instance.eStep);
        Assert.Equal(G_Signal_Data.BABY_STATE.SLEEPING, Data.eBabyState);
        Assert.InRange(Data.TypeByState[3], 6, 7);
        Host.Run(2500);
        // While the baby is asleep the dream bubble shows and the hour hand has turned away from
        // Euler(0, 0, 90).
        Assert.True(scBed.Ani_DreamBubble.gameObject.activeSelf);
        Assert.Equal("Ani_Dream_a", scBed.Ani_Dream[0].strState);
        Assert.NotEqual(Quaternion.Euler(0, 0, 90), scBed.go_Clock_Hour.transform.rotation);
        Until(() => G_Signal_Bed.Instance.eStep == G_Signal_Bed.STEP_BED.WAKE, 9000);
        // At WAKE index 3 falls into 1..2. Forty frames later the black is gone and the left
        // curtain is at scale 0.3, compared to 3 decimals.
        Host.Frame();
        Assert.InRange(Data.TypeByState[3], 1, 2);
        Host.Frames(40);
        Assert.Equal(0f, scBed.sp_BlackBG.color.a);
        Assert.Equal(0.3f, scBed.go_Curtain_L.transform.localScale.x, 3);
        Until(() => Data.eBabyState == G_Signal_Data.BABY_STATE.NORMAL, 4000);
        Until(() => Data.eBabyState == G_Signal_Data.BABY_STATE.HAPPY, 2000);
        // The ad count is read before the wait, so only an interstitial shown on the way back to
        // level 1 raises it.
        int shown = GoogleMobileAds.Api.InterstitialAd.nShown;
        Until(() => Application.nLoadedLevel == 1, 4000);
        Assert.True(GoogleMobileAds.Api.InterstitialAd.nShown > shown);
    }

    [Fact]
    public void TheMusicBoxSendsNotesThatBurstAndTheDollFollowsTheFinger()
    {
        Data.TypeByState = new[] { 0, 0, 0, 0, 0 };
        Room();
        // Cell 0, the blanket without bSomo, is chosen here.
        ToToys(0);
        // After 130 frames the music box stands at (270, -68, -6). A press there starts ani_orgel
        // and makes the baby happy, and after Run(1700) note 0 is out and enabled.
        Host.Tap(goToys[(int)G_Signal_Bed.BED_PLAY_UI.ORGER]);
        Host.Frames(130);
        Assert.Equal(new Vector3(270, -68, -6), goOrgel.transform.position);
        Host.Mouse(goOrgel, "OnMouseDown", goOrgel.transform.position);
        Assert.Equal("ani_orgel", goOrgel.GetComponent<Animator>().strState);
        Assert.Equal(G_Signal_Data.BABY_STATE.HAPPY, Data.eBabyState);
        Host.Run(1700);
        var goNote = scOrgel.Img_note[0].gameObject;
        Assert.True(goNote.activeSelf && scOrgel.Img_note[0].enabled);
        // Tapping the note hides it and shows burst 0, which is gone again 40 frames later.
        Host.Tap(goNote);
        Assert.False(goNote.activeSelf);
        Assert.True(scOrgel.goBufSubNote[0].activeSelf);
        Host.Frames(40);
        Assert.False(scOrgel.goBufSubNote[0].activeSelf);

        // Setting bPlayItemEnd by hand ends the toy: one frame later the step is SLEEP_READY and
        // the music-box group is hidden.
        G_Signal_Bed.Instance.bPlayItemEnd = true;
        Host.Frame();
        Assert.Equal(G_Signal_Bed.STEP_BED.SLEEP_READY, G_Signal_Bed.Instance.eStep);
        Assert.False(scBed.go_Gorup_Orgel.activeSelf);

        // Two Escape presses, each followed by a frame, load level 1.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(1, Application.nLoadedLevel);

        // The level was left, so the scene is cleared and a new room is built for the doll.
        Host.Clear();
        Room();
        ToToys(0);
        Host.Tap(goToys[(int)G_Signal_Bed.BED_PLAY_UI.DOLL]);
        Until(() => scBed.Go_CtrDoll.activeSelf, 6000);
        Host.Frame();
        // The doll is placed at the pointer less 100 in y. A press at (50, 200) gives (50, 100,
        // -6) and star 1 falls; a drag to (-80, 220) gives (-80, 120, -6) and star 2 falls.
        Host.Mouse(scBed.Go_CtrDoll, "OnMouseDown", new Vector3(50, 200));
        Assert.Equal(new Vector3(50, 100, -6), scBed.Go_CtrDoll.transform.localPosition);
        Assert.Equal("Ani_StarDown", scDoll.Ani_Effect[1].strState);
        Host.Mouse(scBed.Go_CtrDoll, "OnMouseDrag", new Vector3(-80, 220));
        Assert.Equal(new Vector3(-80, 120, -6), scBed.Go_CtrDoll.transform.localPosition);
        Assert.Equal("Ani_StarDown", scDoll.Ani_Effect[2].strState);
        Host.Mouse(scBed.Go_CtrDoll, "OnMouseUp", new Vector3(-80, 220));
        // After release the doll play ends on its own: the step is back at SLEEP_READY within
        // 14000, with bPlayItemEnd set.
        Until(() => G_Signal_Bed.Instance.eStep == G_Signal_Bed.STEP_BED.SLEEP_READY, 14000);
        Assert.True(G_Signal_Bed.Instance.bPlayItemEnd);
    }

    [Fact]
    public void TheHintFollowsTheStepAndTheCurtainAndLight()
    {
        var scene = SceneRoot();
        var scGuide = Make("Guide", scene).AddComponent<ProcessGuide>();
        scGuide.AniGuide = Make("AniGuide", scene, typeof(SpriteRenderer));
        scGuide.ImgGuide = Make("ImgGuide", scene, typeof(Image)).GetComponent<Image>();
        var sr = scGuide.AniGuide.GetComponent<SpriteRenderer>();
        // At SELECT_BLANKET the guide sprite shows at (310, -165).
        G_Signal_Bed.Instance.eStep = G_Signal_Bed.STEP_BED.SELECT_BLANKET;
        scene.SetActive(true);
        Host.Frame();
        Assert.True(sr.enabled);
        Assert.Equal(new Vector3(310, -165), scGuide.AniGuide.transform.position);

        // At BLANKET_UP the guide image shows, and after Run(500) its y lies between -250 and
        // -100.
        G_Signal_Bed.Instance.eStep = G_Signal_Bed.STEP_BED.BLANKET_UP;
        Host.Frame();
        Assert.True(scGuide.ImgGuide.gameObject.activeSelf);
        Host.Run(500);
        Assert.InRange(scGuide.ImgGuide.transform.localPosition.y, -250f, -100f);

        // At SLEEP_READY with both flags set, the guide starts at (40, 140), reaches (-200, 120)
        // after Run(2100), and is hidden after another Run(2100).
        G_Signal_Bed.Instance.eStep = G_Signal_Bed.STEP_BED.SLEEP_READY;
        G_Signal_Bed.Instance.bOnCurtain = true;
        G_Signal_Bed.Instance.bOnSwitch = true;
        Host.Frames(2);
        Assert.Equal(new Vector3(40, 140), scGuide.AniGuide.transform.position);
        Host.Run(2100);
        Assert.Equal(new Vector3(-200, 120), scGuide.AniGuide.transform.position);
        Host.Run(2100);
        Assert.False(sr.enabled);
        // With the curtain flag cleared, after Run(5100) the guide shows again at (-200, 120).
        G_Signal_Bed.Instance.bOnCurtain = false;
        Host.Run(5100);
        Assert.True(sr.enabled);
        Assert.Equal(new Vector3(-200, 120), scGuide.AniGuide.transform.position);
    }
}
