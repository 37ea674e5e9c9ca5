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
        goTouch = Make("TouchArea", scene, typeof(BoxCollider2D), typeof(ObjectMouseCtr));
        var goBaby = Make("Canvas_Baby", scene, typeof(Canvas));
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
        scDiaper.ImgDiaperDump.tag = "Garbage";
        goDump = scDiaper.ImgDiaperDump.gameObject;
        scDiaper.ImgDiaperDump_Sub = Img("DumpSub", goDump);

        var goGroupW = Make("GroupWettissue", goDiaper);
        var scW = goGroupW.AddComponent<CtrWettissue>();
        scW.goGroupWettissue = goGroupW;
        goBox = Make("Box", goGroupW, typeof(Image), typeof(BoxCollider2D), typeof(ObjectMouseCtr_Index));
        goBox.GetComponent<ObjectMouseCtr_Index>().nIndex = 1;
        scW.ImgBox = goBox.GetComponent<Image>();
        scW.ImgWettissue = Make("Wettissue", goGroupW, typeof(Image), typeof(BoxCollider2D)).GetComponent<Image>();
        goTissue = scW.ImgWettissue.gameObject;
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
        scProcess.goGroupDiaper = goGroup; scProcess.goGroupWettissue = goGroupW; scProcess.goGroupPutOnDiaper = goGroupP;
        goBin = Make("Bin", scene, typeof(Image), typeof(BoxCollider2D), typeof(CtrBin));

        var goToilet = Make("GameToilet", scene);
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
        scSelect.goGameDiaper = goDiaper;
        scSelect.goGameToilet = goToilet;
        scSelect.spFadeInOut = Make("Fade", scene, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        scene.SetActive(true);
        Host.Frame();
    }

    void Touch(string message, Vector3 at)
    {
        Host.Mouse(goTouch, message, at);
        Host.Frame();
    }

    [Fact]
    public void TheFirstDoorFadesToItsGameAndLaterTapsAreDropped()
    {
        Room();
        Assert.Equal(G_Signal_Data.PLAY_TYPE.DIAPER, Data.ePlayType);
        Assert.Equal("bgm_toliet", BGM.clip.name);
        Assert.False(scSelect.cvs_Baby.gameObject.activeSelf);
        Host.Tap(goDoorToilet);
        Assert.True(scSelect.Audio_Door.isPlaying);
        Host.Tap(goDoorDiaper);
        Host.Frames(70);
        Assert.False(goDoorDiaper.activeSelf);
        Assert.True(scSelect.goGameToilet.activeSelf);
        Assert.False(scSelect.goGameDiaper.activeSelf);
        Assert.True(scSelect.cvs_Baby.gameObject.activeSelf);
        Assert.Equal("bg_diaper_0003", scSelect.ImgBG.sprite.name);
        Host.Frames(40);
        Assert.False(scSelect.gameObject.activeSelf);
        Assert.False(scSelect.spFadeInOut.enabled);
    }

    [Fact]
    public void ChangingTheDiaperRunsTabsPullBinWipeAndNewDiaperThenGoesHome()
    {
        Common.nSelectIndex = 1;
        Data.TypeByState = new[] { 0, 0, 11, 0, 0 };
        Room();
        Host.Tap(goDoorDiaper);
        Host.Frames(100);
        Assert.True(scDiaper.PointLeft.gameObject.activeSelf && scDiaper.PointRight.gameObject.activeSelf);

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
        Touch("OnMouseDrag", new Vector3(0, -70));
        Touch("OnMouseUp", new Vector3(0, -70));
        Host.Run(400);
        Assert.Equal(6, Data.TypeByState[2]);

        Touch("OnMouseDown", new Vector3(0, -60));
        Touch("OnMouseDrag", new Vector3(0, -120));
        Assert.True(goDump.activeSelf);
        Touch("OnMouseDrag", new Vector3(300, 180));
        Assert.Equal(new Vector3(300, 180, 10), goDump.transform.position);
        Host.Trigger("Enter", goDump, goBin);
        Assert.Equal("bin_b", goBin.GetComponent<Image>().sprite.name);
        Touch("OnMouseUp", new Vector3(300, 180));
        Host.Frames(30);
        Assert.False(scDiaper.goGroupDiaper.activeSelf);

        Host.Run(700);
        Assert.Equal(new Vector3(260, -120), goBox.transform.position);
        Assert.False(goTissue.activeSelf);
        Host.Tap(goBox);
        Assert.True(goTissue.activeSelf);
        for (int i = 0; i < 10; i++) { Host.Trigger("Enter", goTissue, goPee); Host.Frame(); }
        Assert.Equal(0f, goPee.GetComponent<Image>().color.a);
        Assert.True(goGarbage.activeSelf);
        Assert.False(goTissue.activeSelf);
        Host.Trigger("Enter", goGarbage, goBin);
        Host.Frames(30);
        Host.Run(600);
        Assert.Equal(G_Signal_Diaper.STEP.PUT_ON_DIAPER, G_Signal_Diaper.Instance.eStep);

        Host.Run(600);
        Touch("OnMouseDown", new Vector3(260, -80));
        Touch("OnMouseDrag", new Vector3(0, -50));
        Assert.False(scPutOn.ImgDiaper.gameObject.activeSelf);
        Host.Frame();
        Assert.InRange(Data.TypeByState[2], 1, 2);
        Host.Run(2200);
        Assert.True(scPutOn.ImgRealDiaper.gameObject.activeSelf);
        Assert.Equal(G_Signal_Diaper.STEP.END, G_Signal_Diaper.Instance.eStep);
        Host.Run(1200);
        Assert.Equal(G_Signal_Data.BABY_STATE.VERY_HAPPY, Data.eBabyState);
        Host.Run(3100);
        Assert.Equal(G_Signal_Data.BABY_STATE.NORMAL, Data.eBabyState);
        int shown = GoogleMobileAds.Api.InterstitialAd.nShown;
        Host.Run(2100);
        Assert.Equal(1, Application.nLoadedLevel);
        Assert.True(GoogleMobileAds.Api.InterstitialAd.nShown > shown);
    }
}
