/*
 * Tests for the diaper and toilet room, covering door selection with its fade, the three-stage
 * diaper change, potty training, and the step hints. Room wires every object that the select
 * screen, the diaper groups, the toilet game and the baby expect, and it activates the scene last.
 * The diaper and toilet tests follow one path: tap a door, then feed pointer messages to the touch
 * area or to single objects, fire trigger events between tagged objects, and advance time with
 * Host.Run. Along the way they assert the shared step in G_Signal_Diaper, the baby state and the
 * need values in Data.TypeByState. The hint test builds its own small scene instead of calling
 * Room.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DiaperTests : Scene
{
    SelectGame scSelect;
    GameObject goDoorDiaper, goDoorToilet, goTouch, goBin, goBox, goPee, goDump, goTissue, goGarbage;
    CtrDiaper scDiaper;
    CtrPutOnDiaper scPutOn;
    ProcessBaby baby;
    AudioSource BGM;
    ProcessToilet scToilet;
    GameObject goRack, goLever;

    /// <summary>
    /// Helpers that make a child object carrying an Image or an Animator and return that component.
    /// </summary>
    static Image Img(string name, GameObject parent) { return Make(name, parent, typeof(Image)).GetComponent<Image>(); }
    static Animator Ani(string name, GameObject parent) { return Make(name, parent, typeof(Animator)).GetComponent<Animator>(); }

    // The diaper and toilet room (scene 4): the doors, the fade, the diaper game's three groups, the
    // bin, the touch area that records the pointer, and the baby.
    void Room()
    {
        Saved();
        var scene = SceneRoot();
        Make("BabyState", scene, typeof(CtrBabyState));
        var goBGM = Make("BGM", scene, typeof(AudioSource));
        BGM = goBGM.GetComponent<AudioSource>();
        goBGM.AddComponent<Process_BGM>().Audio_BGM = BGM;
        // One shared touch area whose ObjectMouseCtr records the pointer; the diaper tabs, the
        // pull and the new diaper are all driven through it.
        goTouch = Make("TouchArea", scene, typeof(BoxCollider2D), typeof(ObjectMouseCtr));
        var goBaby = Make("Canvas_Baby", scene, typeof(Canvas));
        // The baby sits on its own canvas, which the select screen keeps hidden until a door is
        // chosen.
        baby = Baby(goBaby);

        var goDiaper = Make("GameDiaper", scene);
        var scProcess = goDiaper.AddComponent<ProcessDiaper>();
        var goGroup = Make("GroupDiaper", goDiaper);
        scDiaper = goGroup.AddComponent<CtrDiaper>();
        scDiaper.goGroupDiaper = goGroup;
        scDiaper.AniDown = Ani("AniDown", goGroup); scDiaper.AniLeft = Ani("AniLeft", goGroup); scDiaper.AniRight = Ani("AniRight", goGroup);
        scDiaper.PointDown = Img("PointDown", goGroup); scDiaper.PointUp = Img("PointUp", goGroup);
        scDiaper.PointLeft = Img("PointLeft", goGroup); scDiaper.PointRight = Img("PointRight", goGroup);
        scDiaper.ImgBack = Img("Back", goGroup); scDiaper.ImgBabyDiaper = Img("BabyDiaper", goGroup);
        scDiaper.ImgDiaperDump = Make("DiaperDump", goGroup, typeof(Image), typeof(BoxCollider2D)).GetComponent<Image>();
        // The dump is tagged Garbage; entering the bin with this tag is what turns the bin sprite
        // to "bin_b".
        scDiaper.ImgDiaperDump.tag = "Garbage";
        goDump = scDiaper.ImgDiaperDump.gameObject;
        scDiaper.ImgDiaperDump_Sub = Img("DumpSub", goDump);

        var goGroupW = Make("GroupWettissue", goDiaper);
        var scW = goGroupW.AddComponent<CtrWettissue>();
        scW.goGroupWettissue = goGroupW;
        goBox = Make("Box", goGroupW, typeof(Image), typeof(BoxCollider2D), typeof(ObjectMouseCtr_Index));
        // The box carries index 1 and the lever carries index 5, which are the values their
        // ObjectMouseCtr_Index reports.
        goBox.GetComponent<ObjectMouseCtr_Index>().nIndex = 1;
        scW.ImgBox = goBox.GetComponent<Image>();
        scW.ImgWettissue = Make("Wettissue", goGroupW, typeof(Image), typeof(BoxCollider2D)).GetComponent<Image>();
        goTissue = scW.ImgWettissue.gameObject;
        // The tags set on the tissue and the garbage are what the trigger contacts with the pee
        // and the bin match on.
        goTissue.tag = "Wettissue";
        scW.ImgGarbage = Make("Garbage", goGroupW, typeof(Image), typeof(BoxCollider2D)).GetComponent<Image>();
        goGarbage = scW.ImgGarbage.gameObject;
        goGarbage.tag = "Garbage";
        scW.ImgGarbage_Sub = Img("GarbageSub", goGarbage);
        goPee = Make("Pee", goGroupW, typeof(Image), typeof(BoxCollider2D), typeof(CtrPee));
        scW.ImgPee = goPee.GetComponent<Image>();

        var goGroupP = Make("GroupPutOnDiaper", goDiaper);
        scPutOn = goGroupP.AddComponent<CtrPutOnDiaper>();
        scPutOn.goGroupPutOnDiaper = goGroupP;
        scPutOn.ImgDiaper = Make("NewDiaper", goGroupP, typeof(Image), typeof(ImgScaleConverter)).GetComponent<Image>();
        scPutOn.ImgRealDiaper = Img("RealDiaper", goGroupP);
        scPutOn.AniUp = Ani("AniUp", goGroupP); scPutOn.AniLeft = Ani("AniLeft", goGroupP); scPutOn.AniRight = Ani("AniRight", goGroupP);
        // ProcessDiaper gets all three groups, so it can switch between them as the change
        // advances.
        scProcess.goGroupDiaper = goGroup; scProcess.goGroupWettissue = goGroupW; scProcess.goGroupPutOnDiaper = goGroupP;
        goBin = Make("Bin", scene, typeof(Image), typeof(BoxCollider2D), typeof(CtrBin));

        // Two AudioSources are added; GetComponents returns them in order, so index 0 is the fart
        // sound and index 1 is the flush water.
        var goToilet = Make("GameToilet", scene, typeof(AudioSource), typeof(AudioSource));
        // The toilet game starts inactive; the door tap activates it.
        goToilet.SetActive(false);
        scToilet = goToilet.AddComponent<ProcessToilet>();
        scToilet.Audio_Fart = goToilet.GetComponents<AudioSource>()[0];
        scToilet.Audio_ToiletWater = goToilet.GetComponents<AudioSource>()[1];
        scToilet.ImgDiaper = Img("Diaper", goToilet); scToilet.ImgHand = Img("Hand", goToilet); scToilet.ImgPooPoo = Img("PooPoo", goToilet);
        scToilet.ImgTissue = Make("Tissue", goToilet, typeof(Image), typeof(BoxCollider2D)).GetComponent<Image>();
        // The toilet tissue is tagged Tissue, which is what its contact with the dung point
        // matches on.
        scToilet.ImgTissue.tag = "Tissue";
        scToilet.goGroupToilet = Make("GroupToilet", goToilet);
        scToilet.ImgToilet = Img("Toilet", scToilet.goGroupToilet);
        goLever = Make("Lever", scToilet.goGroupToilet, typeof(Image), typeof(BoxCollider2D), typeof(ObjectMouseCtr_Index));
        goLever.GetComponent<ObjectMouseCtr_Index>().nIndex = 5;
        scToilet.ImgLever = goLever.GetComponent<Image>();
        scToilet.Ani_Water = Ani("Water", scToilet.goGroupToilet);
        scToilet.goBaby = baby.gameObject;
        // BabyPoint is the drag handle that moves the baby onto the toilet.
        scToilet.goBabyPoint = Make("BabyPoint", goToilet, typeof(BoxCollider2D), typeof(ObjectMouseCtr));
        scToilet.goTissueGroup = Make("TissueGroup", goToilet);
        goRack = Make("Rack", scToilet.goTissueGroup, typeof(Image), typeof(BoxCollider2D));
        var scRack = goRack.AddComponent<CtrTissueRack>();
        scRack.ImgRack = goRack.GetComponent<Image>();
        scRack.AniRack = Ani("AniRack", goRack);
        var goSelect = Make("SelectGame", scene, typeof(AudioSource));
        scSelect = goSelect.AddComponent<SelectGame>();
        scSelect.Audio_Door = goSelect.GetComponent<AudioSource>();
        scSelect.ImgBG = Img("BG", scene);
        goDoorDiaper = Make("DoorDiaper", scene, typeof(Image), typeof(BoxCollider2D), typeof(ClickUI));
        goDoorDiaper.GetComponent<ClickUI>().eType = G_Signal_Diaper.UI_TYPE.DOOR_DIAPER;
        goDoorToilet = Make("DoorToilet", scene, typeof(Image), typeof(BoxCollider2D), typeof(ClickUI));
        goDoorToilet.GetComponent<ClickUI>().eType = G_Signal_Diaper.UI_TYPE.DOOR_TOILET;
        scSelect.ImgDoorDiaper = goDoorDiaper.GetComponent<Image>();
        scSelect.ImgDoorToilet = goDoorToilet.GetComponent<Image>();
        scSelect.cvs_Baby = goBaby.GetComponent<Canvas>();
        // The select screen holds both game roots, so it can show the chosen one and hide the
        // other.
        scSelect.goGameDiaper = goDiaper;
        scSelect.goGameToilet = goToilet;
        scSelect.spFadeInOut = Make("Fade", scene, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        scene.SetActive(true);
        Host.Frame();
    }

    /// <summary>
    /// Sends one pointer message to the touch area, then runs a frame so the recorded position is
    /// acted on before the next message.
    /// </summary>
    void Touch(string message, Vector3 at)
    {
        Host.Mouse(goTouch, message, at);
        Host.Frame();
    }

    [Fact]
    public void TheFirstDoorFadesToItsGameAndLaterTapsAreDropped()
    {
        Room();
        // Loading the room sets the play type and the music before any door is tapped.
        Assert.Equal(G_Signal_Data.PLAY_TYPE.DIAPER, Data.ePlayType);
        Assert.Equal("bgm_toliet", BGM.clip.name);
        Assert.False(scSelect.cvs_Baby.gameObject.activeSelf);
        Host.Tap(goDoorToilet);
        Assert.True(scSelect.Audio_Door.isPlaying);
        // The toilet door was tapped first, so this diaper tap must be dropped: after the fade the
        // toilet game is shown and the diaper game is not.
        Host.Tap(goDoorDiaper);
        Host.Frames(70);
        Assert.False(goDoorDiaper.activeSelf);
        Assert.True(scSelect.goGameToilet.activeSelf);
        Assert.False(scSelect.goGameDiaper.activeSelf);
        Assert.True(scSelect.cvs_Baby.gameObject.activeSelf);
        Assert.Equal("bg_diaper_0003", scSelect.ImgBG.sprite.name);
        // Forty more frames finish the fade, after which the select screen turns itself off and
        // disables its fade sprite.
        Host.Frames(40);
        Assert.False(scSelect.gameObject.activeSelf);
        Assert.False(scSelect.spFadeInOut.enabled);
        // A later visit to the select screen shows the doors again, with the rooms hidden.
        scSelect.gameObject.SetActive(true);
        Assert.True(goDoorDiaper.activeSelf && goDoorToilet.activeSelf);
        Assert.False(scSelect.goGameToilet.activeSelf);
    }

    [Fact]
    public void ChangingTheDiaperRunsTabsPullBinWipeAndNewDiaperThenGoesHome()
    {
        // The value of nSelectIndex set here is the one the comment further down calls the pick
        // left from the bath.
        Common.nSelectIndex = 1;
        // Only slot 2 is primed at 11, so each stage can be read from its drop: 6 after the tabs,
        // then 1 or 2 once the new diaper is on.
        Data.TypeByState = new[] { 0, 0, 11, 0, 0 };
        Room();
        Host.Tap(goDoorDiaper);
        Host.Frames(100);
        Assert.True(scDiaper.PointLeft.gameObject.activeSelf && scDiaper.PointRight.gameObject.activeSelf);

        // Each tab is pulled outward by 20 units (−50 → −70 on the left, 50 → 70 on the right),
        // and each pull hides that tab's pointer.
        Touch("OnMouseDown", new Vector3(-50, -60));
        Touch("OnMouseDrag", new Vector3(-70, -60));
        Assert.False(scDiaper.PointLeft.gameObject.activeSelf);
        Touch("OnMouseUp", new Vector3(-70, -60));
        Touch("OnMouseDown", new Vector3(50, -60));
        Touch("OnMouseDrag", new Vector3(70, -60));
        Assert.False(scDiaper.PointRight.gameObject.activeSelf);
        Touch("OnMouseUp", new Vector3(70, -60));
        Host.Run(400);
        Assert.True(scDiaper.PointDown.gameObject.activeSelf);
        Touch("OnMouseDown", new Vector3(0, -60));
        // A short 10-unit pull down opens the diaper; the need drops from 11 to 6.
        Touch("OnMouseDrag", new Vector3(0, -70));
        Touch("OnMouseUp", new Vector3(0, -70));
        Host.Run(400);
        Assert.Equal(6, Data.TypeByState[2]);

        Touch("OnMouseDown", new Vector3(0, -60));
        // A longer pull to −120 brings out the dirty diaper, which then follows the pointer at z =
        // 10.
        Touch("OnMouseDrag", new Vector3(0, -120));
        Assert.True(goDump.activeSelf);
        Touch("OnMouseDrag", new Vector3(300, 180));
        Assert.Equal(new Vector3(300, 180, 10), goDump.transform.position);
        Host.Trigger("Enter", goDump, goBin);
        Assert.Equal("bin_b", goBin.GetComponent<Image>().sprite.name);
        Touch("OnMouseUp", new Vector3(300, 180));
        // The pick left from the bath draws no tissue: none shows in any frame before the box is tapped.
        var end = System.DateTime.Now.AddMilliseconds(700);
        // The loop runs at least 30 frames and at least 700 ms of wall time, so it covers
        // hand-offs timed both in frames and in real time.
        for (int i = 0; i < 30 || System.DateTime.Now < end; i++) { Host.Frame(); Assert.False(goTissue.activeInHierarchy); System.Threading.Thread.Sleep(5); }
        Assert.False(scDiaper.goGroupDiaper.activeSelf);
        // After the dump the diaper group is gone and the tissue box is placed at (260, −120).
        Assert.Equal(new Vector3(260, -120), goBox.transform.position);
        Host.Tap(goBox);
        Assert.True(goTissue.activeSelf);
        // The tissue has to touch the pee over several frames; ten contacts fade it to alpha 0 and
        // turn the tissue into garbage.
        for (int i = 0; i < 10; i++) { Host.Trigger("Enter", goTissue, goPee); Host.Frame(); }
        Assert.Equal(0f, goPee.GetComponent<Image>().color.a);
        Assert.True(goGarbage.activeSelf);
        Assert.False(goTissue.activeSelf);
        Host.Trigger("Enter", goGarbage, goBin);
        Host.Frames(30);
        Host.Run(600);
        Assert.Equal(G_Signal_Diaper.STEP.PUT_ON_DIAPER, G_Signal_Diaper.Instance.eStep);

        Host.Run(600);
        // The new diaper is picked up near the box and dropped on the baby, which hides it and
        // lowers the need to 1 or 2.
        Touch("OnMouseDown", new Vector3(260, -80));
        Touch("OnMouseDrag", new Vector3(0, -50));
        Assert.False(scPutOn.ImgDiaper.gameObject.activeSelf);
        Host.Frame();
        Assert.InRange(Data.TypeByState[2], 1, 2);
        Host.Run(2200);
        Assert.True(scPutOn.ImgRealDiaper.gameObject.activeSelf);
        Assert.Equal(G_Signal_Diaper.STEP.END, G_Signal_Diaper.Instance.eStep);
        // The baby goes from VERY_HAPPY back to NORMAL, and about 2 s later level 1 is loaded and
        // an interstitial is shown.
        Host.Run(1200);
        Assert.Equal(G_Signal_Data.BABY_STATE.VERY_HAPPY, Data.eBabyState);
        Host.Run(3100);
        Assert.Equal(G_Signal_Data.BABY_STATE.NORMAL, Data.eBabyState);
        int shown = GoogleMobileAds.Api.InterstitialAd.nShown;
        Host.Run(2100);
        Assert.Equal(1, Application.nLoadedLevel);
        Assert.True(GoogleMobileAds.Api.InterstitialAd.nShown > shown);

        // Another round: each group starts as new when it is shown again.
        foreach (var go in new[] { scDiaper.goGroupDiaper, goBox.transform.parent.gameObject, scPutOn.goGroupPutOnDiaper }) go.SetActive(true);
        Assert.Equal(Vector3.zero, scDiaper.PointDown.transform.position);
        Assert.True(goBox.activeSelf);
        Assert.True(scPutOn.ImgDiaper.gameObject.activeSelf);
        Assert.Equal(Vector3.one, scPutOn.ImgDiaper.transform.localScale);
        Assert.False(scPutOn.ImgRealDiaper.gameObject.activeSelf);
    }

    [Fact]
    public void PottyTrainingRunsToiletRubWipeAndFlushThenGoesHome()
    {
        Data.TypeByState = new[] { 0, 0, 11, 0, 0 };
        Room();
        Host.Tap(goDoorToilet);
        // The toilet starts at UP_TOILET with the rack's collider disabled, so the tissue can't be
        // taken before its step.
        Host.Frames(100);
        Assert.Equal(G_Signal_Diaper.STEP_TOILET.UP_TOILET, G_Signal_Diaper.Instance.eStepT);
        Assert.False(goRack.GetComponent<BoxCollider2D>().enabled);
        // Only the x of the drag carries over: a drag to (150, 50) leaves the baby at (150, 0).
        Host.Drag(scToilet.goBabyPoint, new Vector3(-50, 0), new Vector3(150, 50));
        Assert.Equal(new Vector3(150, 0), baby.transform.position);
        Host.Run(2400);
        Assert.Equal(G_Signal_Diaper.STEP_TOILET.SHIT, G_Signal_Diaper.Instance.eStepT);
        Assert.Equal(Vector3.zero, scToilet.goGroupToilet.transform.position);
        Host.Frame();
        Assert.Equal(G_Signal_Data.BABY_STATE.SHIT, Data.eBabyState);
        // A drag down on the touch area during SHIT sets nBabyCtr to 1; the poo appears only
        // between 9 s and 13.5 s after release.
        Host.Mouse(goTouch, "OnMouseDrag", new Vector3(0, -80));
        Host.Frame();
        Assert.Equal(1, Common.nBabyCtr);
        Host.Mouse(goTouch, "OnMouseUp", new Vector3(0, -80));
        Host.Run(9000);
        Assert.False(scToilet.ImgPooPoo.gameObject.activeSelf);
        Host.Run(4500);
        Assert.True(scToilet.ImgPooPoo.gameObject.activeSelf);
        Assert.Equal(G_Signal_Diaper.STEP_TOILET.CLEAR, G_Signal_Diaper.Instance.eStepT);
        Assert.Equal(G_Signal_Data.BABY_STATE.VERY_HAPPY, Data.eBabyState);
        Host.Frame();
        // After the business is done, slot 2 drops from 11 to 6 or 7.
        Assert.InRange(Data.TypeByState[2], 6, 7);

        Host.Tap(goRack, new Vector3(100, 0));
        Host.Run(600);
        Assert.True(scToilet.ImgTissue.gameObject.activeSelf);
        // The dung point is not built by Room; it is found by name among the host's objects once
        // the tissue is out.
        var goDung = System.Linq.Enumerable.First(Host.Objects, o => o.name == "DungPoint");
        Host.Trigger("Enter", scToilet.ImgTissue.gameObject, goDung);
        // One tissue contact clears the dung point, and after the run the step is BYE_SHIT.
        Assert.False(goDung.activeSelf);
        Host.Run(1800);
        Assert.Equal(G_Signal_Diaper.STEP_TOILET.BYE_SHIT, G_Signal_Diaper.Instance.eStepT);
        Assert.Equal(G_Signal_Data.BABY_STATE.NORMAL, Data.eBabyState);

        // The flush plays the water sound and lowers slot 2 to 1 or 2, then the baby is very happy
        // and level 1 is loaded.
        Host.Tap(goLever);
        Host.Frames(60);
        Assert.True(scToilet.Audio_ToiletWater.isPlaying);
        Assert.InRange(Data.TypeByState[2], 1, 2);
        Host.Run(2100);
        Assert.Equal(G_Signal_Data.BABY_STATE.VERY_HAPPY, Data.eBabyState);
        Host.Run(2100);
        Assert.Equal(1, Application.nLoadedLevel);
    }

    [Fact]
    public void HintsShowForStepsOneThreeAndFiveOfEachGame()
    {
        // A minimal scene with only the two game roots and the guide, so the guide is tested on
        // its own.
        var scene = SceneRoot();
        var goDiaper = Make("GameDiaper", scene);
        var goToilet = Make("GameToilet", scene);
        var scGuide = Make("Guide", scene).AddComponent<ProcessGuide_Diaper>();
        scGuide.goDiaper = goDiaper; scGuide.goToilet = goToilet;
        scGuide.goAniGuide = Make("AniGuide", scene, typeof(SpriteRenderer));
        scGuide.ImgGuide = Img("ImgGuide", scene);
        goToilet.SetActive(false);
        scene.SetActive(true);
        // In the diaper game the image hint shows for steps 1, 3 and 5 and hides for 2 and 4, each
        // checked after 1.2 s.
        foreach (var (step, shown) in new[] { (1, true), (2, false), (3, true), (4, false), (5, true) })
        {
            Common.nGuideStep = step;
            Host.Run(1200);
            Assert.Equal(shown, scGuide.ImgGuide.gameObject.activeSelf);
        }
        goDiaper.SetActive(false);
        goToilet.SetActive(true);
        // For the toilet the image hint is hidden first, and the check moves to the animated
        // sprite's renderer, which follows the same odd-step pattern.
        scGuide.ImgGuide.gameObject.SetActive(false);
        foreach (var (step, shown) in new[] { (3, true), (4, false), (5, true) })
        {
            Common.nGuideStep = step;
            Host.Run(1200);
            Assert.Equal(shown, scGuide.goAniGuide.GetComponent<SpriteRenderer>().enabled);
        }
        // At step 5 of the toilet, the animated hint sits at (−90, 90).
        Assert.Equal(new Vector3(-90, 90), scGuide.goAniGuide.transform.position);
    }
}
