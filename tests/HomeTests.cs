/*
 * Tests for the home screen and the shared return and back buttons. They drive a HomeScene or
 * single components through Host frames, taps, key presses and timed runs. They assert on shared
 * static state: Data for needs, coins, mood and avatar, Common for pending care and flags, and
 * Application.nLoadedLevel for scene changes. The save is checked by reloading through G_SaveCtr
 * and comparing. TheMoodFollowsTheSumOfTheFirstFourNeeds pins the mood thresholds that
 * CheckBabyState applies.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests : Scene
{
    /// <summary>
    /// Reads the sprite name on gauge i's Image, which is how each test sees the level a gauge
    /// shows.
    /// </summary>
    static string Gauge(HomeScene home, int i) { return home.goButtons[i].GetComponent<Image>().sprite.name; }

    [Fact]
    public void GaugesShowEachNeedAndFollowItsChangeCoinsShowAndTheMusicLoops()
    {
        // Each gauge's sprite is "gage_" plus its need plus one, in two digits: need 0 gives
        // gage_01, 9 gives gage_10 and 11 gives gage_12.
        Data.TypeByState = new[] { 0, 4, 9, 11, 2 };
        Data.nCoin = 17;
        var home = new HomeScene();
        Host.Frame();
        Assert.Equal(new[] { "gage_01", "gage_05", "gage_10", "gage_12", "gage_03" }, new[] { Gauge(home, 0), Gauge(home, 1), Gauge(home, 2), Gauge(home, 3), Gauge(home, 4) });
        Assert.Equal("17", home.scRoot.txCoin.text);
        Assert.Equal("bgm_main", home.scRoot.Audio_BGM.clip.name);
        Assert.True(home.scRoot.Audio_BGM.loop && home.scRoot.Audio_BGM.isPlaying);

        // The change is made after the scene is up, with no new HomeScene, so gauges must be
        // refreshed from Data every frame: 3 becomes gage_04.
        Data.TypeByState[2] = 3;
        Host.Frame();
        Assert.Equal("gage_04", Gauge(home, 2));
    }

    [Fact]
    public void ANewStartGivesTheMoodOfTheSavedNeeds()
    {
        Data.TypeByState = new[] { 11, 9, 11, 9, 5 };
        // The needs are saved, then the start is made fresh. The mood is expected from the loaded
        // needs: 11+9+11+9 = 40, above the ANGRY threshold of 38.
        Saved();
        NewStart();
        new HomeScene();
        Host.Frame();
        Assert.Equal(new[] { 11, 9, 11, 9, 5 }, Data.TypeByState);
        Assert.Equal(G_Signal_Data.BABY_STATE.ANGRY, Data.eBabyState);
    }

    [Fact]
    public void ATappedGaugeFadesOutAndThenLoadsItsRoom()
    {
        var home = new HomeScene();
        Host.Frame();
        // The gauge index is the play type, so this taps the DRESS gauge.
        Host.Tap(home.goButtons[(int)G_Signal_Data.PLAY_TYPE.DRESS]);
        Assert.Equal(G_Signal_Data.PLAY_TYPE.DRESS, Data.ePlayType);
        Assert.False(home.scRoot.Audio_BGM.isPlaying);
        // The tap only starts the fade. No level loads until it finishes, and 40 frames later
        // level 6 is loaded with the fade fully opaque.
        Assert.Equal(-1, Application.nLoadedLevel);
        Host.Frames(40);
        Assert.Equal(6, Application.nLoadedLevel);
        Assert.True(home.scRoot.scFadeInOut.GetComponent<SpriteRenderer>().color.a >= 1f);
    }

    [Fact]
    public void EscapeTwiceWithinASecondLeavesOnceDoesNot()
    {
        new HomeScene();
        Host.Frame();
        // One Escape only arms the exit; the second press, a frame later, loads level 0.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(-1, Application.nLoadedLevel);
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(0, Application.nLoadedLevel);
    }

    [Fact]
    public void NeedsRiseOnceAfterFiveSecondsUpToElevenAndCareLowersOne()
    {
        Data.TypeByState = new[] { 11, 3, 7, 0, 5 };
        new HomeScene();
        // 4.5 s is before the first rise, so nothing may change yet.
        Host.Run(4500);
        Assert.Equal(new[] { 11, 3, 7, 0, 5 }, Data.TypeByState);
        // By 5.2 s each need from 1 to 4 has risen by at most one. Need 0 was already 11, the cap,
        // so it stays.
        Host.Run(700);
        Assert.Equal(11, Data.TypeByState[0]);
        for (int i = 1; i < 5; i++) Assert.InRange(Data.TypeByState[i], new[] { 11, 3, 7, 0, 5 }[i], new[] { 11, 3, 7, 0, 5 }[i] + 1);
        var risen = (int[])Data.TypeByState.Clone();
        // A further 200 ms brings no second rise, and the risen values must already be in the
        // save.
        Host.Run(200);
        Assert.Equal(risen, Data.TypeByState);
        Assert.True(G_SaveCtr.Instance.Load());
        Assert.Equal(risen, Data.TypeByState);

        // A pending care lowers one need and is then cleared to MAX_PLAY. For BATH, need 1 drops
        // by 5 and stops at 0, so 3 becomes 0 or 4 becomes 0.
        Common.eBabyStateAdd = G_Signal_Data.PLAY_TYPE.BATH;
        Host.Frame();
        Assert.Equal(Math.Max(0, risen[1] - 5), Data.TypeByState[1]);
        Assert.Equal(G_Signal_Data.PLAY_TYPE.MAX_PLAY, Common.eBabyStateAdd);
        // With need 3 set to 2, SLEEPING is expected to leave it at 0, and that value is saved
        // too.
        Data.TypeByState[3] = 2;
        Common.eBabyStateAdd = G_Signal_Data.PLAY_TYPE.SLEEPING;
        Host.Frame();
        Assert.Equal(0, Data.TypeByState[3]);
        Assert.True(G_SaveCtr.Instance.Load());
        Assert.Equal(0, Data.TypeByState[3]);
    }

    [Fact]
    public void TheMoodFollowsTheSumOfTheFirstFourNeeds()
    {
        // Only the first four needs count. The sums are 14 for HAPPY, 15 and 30 for NORMAL, 31 and
        // 37 for VERY_BAD, and 38 for ANGRY. The fifth value, 11 in the first case, changes
        // nothing.
        var cases = new (int[] needs, G_Signal_Data.BABY_STATE mood)[]
        {
            (new[] { 3, 3, 4, 4, 11 }, G_Signal_Data.BABY_STATE.HAPPY),
            (new[] { 3, 4, 4, 4, 0 }, G_Signal_Data.BABY_STATE.NORMAL),
            (new[] { 7, 8, 8, 7, 0 }, G_Signal_Data.BABY_STATE.NORMAL),
            (new[] { 8, 8, 8, 7, 0 }, G_Signal_Data.BABY_STATE.VERY_BAD),
            (new[] { 9, 9, 9, 10, 0 }, G_Signal_Data.BABY_STATE.VERY_BAD),
            (new[] { 9, 9, 10, 10, 0 }, G_Signal_Data.BABY_STATE.ANGRY),
        };
        foreach (var c in cases)
        {
            Data.TypeByState = c.needs;
            G_Function.Instance.CheckBabyState();
            Assert.Equal(c.mood, Data.eBabyState);
        }
        Data.TypeByState = new[] { 0, 0, 0, 0, 0 };
        // The hospital flag wins over the needs: all zeros still give ANGRY.
        Common.bBabyState_Hospital = true;
        G_Function.Instance.CheckBabyState();
        Assert.Equal(G_Signal_Data.BABY_STATE.ANGRY, Data.eBabyState);
    }

    [Fact]
    public void YesWithFiveCoinsMakesTheBabySickAndTheSignLeadsToHospital()
    {
        Data.nCoin = 7;
        var home = new HomeScene();
        Host.Frame();
        // While the popup is open the gauges are disabled, so taps cannot reach them.
        Host.Tap(home.goHospital);
        Assert.True(home.goPopup.activeSelf);
        Assert.False(home.goButtons[0].GetComponent<BoxCollider2D>().enabled);

        // Yes with at least five coins costs five (7 to 2), marks the baby for hospital, makes it
        // ANGRY, closes the popup and saves the coins.
        Host.Tap(home.goYes);
        Assert.Equal(2, Data.nCoin);
        Assert.True(Common.bBabyState_Hospital);
        Assert.Equal(G_Signal_Data.BABY_STATE.ANGRY, Data.eBabyState);
        Assert.False(home.goPopup.activeSelf);
        Assert.True(G_SaveCtr.Instance.Load());
        Assert.Equal(2, Data.nCoin);
        Host.Frames(3);
        // Destroyed Unity objects compare equal to null, so the filter drops signs already
        // removed. Exactly one live sign must remain three frames later.
        var signs = Array.FindAll(home.scRoot.cvs_GoHospital.GetComponentsInChildren<GoHospitalBT>(), s => s != null);
        Assert.Single(signs);
        Assert.True(home.goButtons[0].GetComponent<BoxCollider2D>().enabled);

        // The sign loads level 9 and clears the hospital flag.
        Host.Tap(signs[0].gameObject);
        Assert.Equal(9, Application.nLoadedLevel);
        Assert.False(Common.bBabyState_Hospital);
    }

    [Fact]
    public void YesShortOfCoinsOpensPaymentWhichAddsThemAndNoCloses()
    {
        Data.nCoin = 4;
        var home = new HomeScene();
        Host.Frame();
        Host.Tap(home.goHospital);
        // With 4 coins Yes spends nothing and sets no flag. It opens the payment panel in place of
        // the view, and 1.7 s later the purchase has added 1000 coins and saved them.
        Host.Tap(home.goYes);
        Assert.Equal(4, Data.nCoin);
        Assert.False(Common.bBabyState_Hospital);
        Assert.True(home.goPayment.activeSelf);
        Assert.False(home.goView.activeSelf);
        Host.Run(1700);
        Assert.Equal(1004, Data.nCoin);
        Assert.False(home.goPopup.activeSelf);
        Assert.True(G_SaveCtr.Instance.Load());
        Assert.Equal(1004, Data.nCoin);

        Host.Tap(home.goHospital);
        Assert.True(home.goView.activeSelf && home.goPopup.activeSelf);
        // No closes the popup without spending and gives the gauges their colliders back.
        Host.Tap(home.goNo);
        Assert.False(home.goPopup.activeSelf);
        Assert.True(home.goButtons[0].GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void ReturnLeadsHomeAndBackLeadsToTheRoomOfThePlay()
    {
        var scene = SceneRoot();
        var goReturn = Make("BT_Return", scene, typeof(BoxCollider2D), typeof(ClickReturnBT));
        var goBack = Make("BT_Back", scene, typeof(BoxCollider2D), typeof(ClickBackBT));
        goBack.SetActive(false);
        scene.SetActive(true);
        Host.Tap(goReturn);
        Assert.Equal(1, Application.nLoadedLevel);

        // The level is reset so that the Escape check below is not satisfied by the earlier tap.
        Application.nLoadedLevel = -1;
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Host.Press(KeyCode.Escape);
        Host.Frame();
        // Outside the home scene, two Escapes go to level 1, not 0.
        Assert.Equal(1, Application.nLoadedLevel);

        goReturn.SetActive(false);
        goBack.SetActive(true);
        // Back follows the play type: SLEEPING loads level 5, and MAX_PLAY, meaning no play, falls
        // back to level 1.
        Data.ePlayType = G_Signal_Data.PLAY_TYPE.SLEEPING;
        Host.Tap(goBack);
        Assert.Equal(5, Application.nLoadedLevel);
        Data.ePlayType = G_Signal_Data.PLAY_TYPE.MAX_PLAY;
        Host.Tap(goBack);
        Assert.Equal(1, Application.nLoadedLevel);
    }

    [Fact]
    public void TheBabyTurnsToTheFingerAndShowsItsStateClothesAndColour()
    {
        var baby = Baby();
        Host.Frame();
        // From a press at (0,-30), a drag far left gives head 1, up gives 2, down gives 3 and
        // right gives 4. A small move to (20,-10) leaves the head at 0, and every release returns
        // it to 0.
        var cases = new (Vector3 finger, int head)[] { (new Vector3(-300, -30), 1), (new Vector3(0, 200), 2), (new Vector3(0, -300), 3), (new Vector3(300, -30), 4), (new Vector3(20, -10), 0) };
        foreach (var c in cases)
        {
            Host.Mouse(baby.gameObject, "OnMouseDown", new Vector3(0, -30));
            Host.Mouse(baby.gameObject, "OnMouseDrag", c.finger);
            Host.Frame();
            Assert.Equal(c.head, Common.nHeadState);
            Host.Mouse(baby.gameObject, "OnMouseUp", c.finger);
            Host.Frame();
            Assert.Equal(0, Common.nHeadState);
        }

        Data.eBabyState = G_Signal_Data.BABY_STATE.VERY_HAPPY;
        Host.Frame();
        Assert.Contains(baby.GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name.StartsWith("Happy_"));
        // SHAKE shows the shake animation over a hidden head. After 1.6 s the mood returns to
        // NORMAL and the animation is hidden again.
        Data.eBabyState = G_Signal_Data.BABY_STATE.SHAKE;
        Host.Frame();
        Assert.True(baby.Ani_HeadShake.gameObject.activeSelf);
        Assert.Equal(0f, baby.cvs_Head.GetComponent<Image>().color.a);
        Host.Run(1600);
        Assert.Equal(G_Signal_Data.BABY_STATE.NORMAL, Data.eBabyState);
        Assert.False(baby.Ani_HeadShake.gameObject.activeSelf);

        // The new avatar is applied only when bChangeBabyAvatar is set. Hat 3 shows "hat_0003",
        // accessory 12 shows "acc_0012", and colour 2 gives "baby_red".
        Data.BabyAvatar = new[] { 3, 12 };
        Common.bChangeBabyAvatar = true;
        Data.nBabyColor = 2;
        Host.Frame();
        Assert.Equal("hat_0003", baby.go_Hat.GetComponent<Image>().sprite.name);
        Assert.Equal("acc_0012", baby.go_Acc.GetComponent<Image>().sprite.name);
        Assert.Equal("baby_red", Get<string>(baby, "strColorPathName"));
        // Hat 0 means no hat, so the hat object is hidden rather than given a sprite.
        Data.BabyAvatar = new[] { 0, 12 };
        Common.bChangeBabyAvatar = true;
        Host.Frame();
        Assert.False(baby.go_Hat.activeSelf);
    }
}
