/*
 * Plays the lottery room through the shared Scene base. Room builds the page, the board with its
 * machine, the five balls with their prize items, the coin popup and the payment page, wires them
 * into ProcessLotto, Process and the click scripts, then wakes the scene and runs one frame. Each
 * room test sets Data.nCoin before calling Room, then taps and runs frames through Host. It checks
 * the G_Signal_Lotto step, which objects are active, the coin count and what a fresh Load brings
 * back. The prize test instead calls the private GetItemRngIdx by reflection many times and
 * compares the counts with the weights.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class LottoTests : Scene
{
    Process scProcess;
    ProcessLotto scLotto;
    GameObject goMachine, goCoinBT, goBuy, goPay, goClose, goAd, goPayment;
    /// <summary>
    /// Ball and item arrays share slots, so each ball's nIndex names the item in the same slot; the
    /// play test checks items[ball.nIndex] once a ball opens.
    /// </summary>
    ActionBall[] balls = new ActionBall[5];
    MakeItem[] items = new MakeItem[5];

    // The lottery room (scene 8): the page root, the board with its machine, balls and prizes, the
    // coin popup and the payment page.
    void Room()
    {
        // The full save set is written before the room wakes so the later Load calls in the tests
        // find every file; SaveTests shows a missing file fails the load.
        Saved();
        var scene = SceneRoot();
        var goRoot = Make("Process", scene, typeof(AudioSource));
        var goBoard = Make("Lotto", goRoot, typeof(AudioSource));
        scLotto = goBoard.AddComponent<ProcessLotto>();
        scLotto.Audio_Shake = goBoard.GetComponent<AudioSource>();
        scLotto.txCoin = Make("Coin", goBoard, typeof(Text)).GetComponent<Text>();
        scLotto.ImgLever = Make("Lever", goBoard, typeof(Image)).GetComponent<Image>();
        // The back button hangs from the page root, not the board; Process gets its gameObject as
        // goBackBT, the object the tests expect hidden during a play and while paying.
        scLotto.BT_Back = Make("BT_Back", goRoot, typeof(Button), typeof(BoxCollider2D), typeof(ClickBackBT)).GetComponent<Button>();
        goCoinBT = Make("BT_Coin", goBoard, typeof(BoxCollider2D), typeof(ClickCoinBT));
        scLotto.BT_Coin = goCoinBT.GetComponent<BoxCollider2D>();
        goMachine = Make("Machine", goBoard, typeof(BoxCollider2D));
        var scBody = goMachine.AddComponent<ClickBody>();
        scBody.ImgIdelBall = Make("IdleBall", goMachine, typeof(Image)).GetComponent<Image>();
        scBody.Ani_Ball_Shake = Make("BallShake", goMachine, typeof(Animator)).GetComponent<Animator>();
        // Each ball gets two AudioSources, taken by order: the first for the ball, the second for
        // its opening. Its effect starts on the first capsule frame; the tests swap in the seventh
        // frame and run frames before they expect the ball hidden and its item shown.
        for (int i = 0; i < 5; i++)
        {
            var goBall = Make("Ball", goBoard, typeof(Image), typeof(BoxCollider2D), typeof(AudioSource), typeof(AudioSource));
            balls[i] = goBall.AddComponent<ActionBall>();
            balls[i].nIndex = i;
            balls[i].Audio_Ball = goBall.GetComponents<AudioSource>()[0];
            balls[i].Audio_BallOpen = goBall.GetComponents<AudioSource>()[1];
            balls[i].AniEffect = Make("Effect", goBoard, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>();
            balls[i].AniEffect.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("7_lotto/effect_capsule_0001");
            scLotto.goBall[i] = goBall;
            var goItem = Make("Item", goBoard, typeof(Image));
            items[i] = goItem.AddComponent<MakeItem>();
            items[i].txCount = Make("Count", goItem, typeof(Text)).GetComponent<Text>();
            items[i].Ani_EffectFixItem = Make("Firework", goItem, typeof(Animator)).GetComponent<Animator>();
            scLotto.goItem[i] = goItem;
        }
        goBuy = Make("Popup", goRoot);
        goPay = Make("BT_Pay", goBuy, typeof(BoxCollider2D), typeof(ClickPayBT));
        // The coins a paid purchase adds: from 5 coins one bought pack gives 5 + 30 = 35, as the
        // shop test checks.
        goPay.GetComponent<ClickPayBT>().nAddCoin = 30;
        goClose = Make("BT_Close", goBuy, typeof(BoxCollider2D), typeof(ClickClose));
        // The close button hides the popup it is given here.
        goClose.GetComponent<ClickClose>().goPopup = goBuy;
        goAd = Make("BT_Ad", goBuy, typeof(BoxCollider2D), typeof(ClickAdBT));
        goPayment = Make("Payment", goRoot, typeof(Image));
        var scPayment = goPayment.AddComponent<ProcessPayment>();
        scPayment.goPayment = goPayment;
        // The scene root is still inactive, so no component here wakes until SetActive(true),
        // after every field has been set; the frame that follows lets them start.
        scProcess = goRoot.AddComponent<Process>();
        scProcess.Audio_BGM = goRoot.GetComponent<AudioSource>();
        scProcess.goGameLotto = goBoard;
        scProcess.goGameBuy = goBuy;
        scProcess.goPayment = goPayment;
        scProcess.goBackBT = scLotto.BT_Back.gameObject;
        scene.SetActive(true);
        Host.Frame();
    }

    /// <summary>
    /// With 2 coins a tap on the machine spends one (2 → 1), enters BALL_SHAKE and hides the back
    /// button. After Run(1800) every ball is still hidden; after Run(1000) more the step is
    /// BALL_ACTIVE with one to three balls shown; after Run(2500) more it is BALL_SELECT with all
    /// five shown.
    /// </summary>
    [Fact]
    public void APlayTakesACoinShakesDropsFiveBallsAndEachOpensToASavedPrize()
    {
        Data.nCoin = 2;
        Room();
        Assert.Equal("bgm_lotto", scProcess.Audio_BGM.clip.name);
        Host.Tap(goMachine);
        Assert.Equal(1, Data.nCoin);
        Assert.Equal(G_Signal_Lotto.STEP_LOTTO.BALL_SHAKE, G_Signal_Lotto.Instance.eStepLotto);
        Assert.False(scLotto.BT_Back.gameObject.activeSelf);
        Host.Run(1800);
        Assert.All(balls, b => Assert.False(b.gameObject.activeSelf));
        Host.Run(1000);
        Assert.Equal(G_Signal_Lotto.STEP_LOTTO.BALL_ACTIVE, G_Signal_Lotto.Instance.eStepLotto);
        Assert.InRange(balls.Count(b => b.gameObject.activeSelf), 1, 3);
        Host.Run(2500);
        Assert.Equal(G_Signal_Lotto.STEP_LOTTO.BALL_SELECT, G_Signal_Lotto.Instance.eStepLotto);
        Assert.All(balls, b => Assert.True(b.gameObject.activeSelf));

        // Sums every count in every item row, so the difference counts prizes of any type; five
        // opened balls must add 5 to 15 in all, one to three per ball on average.
        var before = Data.tItem.Select(t => t.nCount.Sum()).Sum();
        foreach (var ball in balls)
        {
            Host.Tap(ball.gameObject);
            Assert.Equal("Effect_Capsule", ball.AniEffect.strState);
            // Swapping in the seventh capsule frame before the two frames is what lets the ball
            // close and its prize item appear.
            ball.AniEffect.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("7_lotto/effect_capsule_0007");
            Host.Frames(2);
            Assert.False(ball.gameObject.activeSelf);
            Assert.True(items[ball.nIndex].gameObject.activeSelf);
        }
        int won = Data.tItem.Select(t => t.nCount.Sum()).Sum() - before;
        Assert.InRange(won, 5, 15);
        // Counts are cloned before Load so the comparison is against what was held, whether Load
        // replaces the arrays or writes into them.
        var data = Data.tItem.Select(t => (int[])t.nCount.Clone()).ToArray();
        Assert.True(G_SaveCtr.Instance.Load());
        for (int i = 0; i < data.Length; i++) Assert.Equal(data[i], Data.tItem[i].nCount);
        // After Run(1600) the board is READY again and the back button is back.
        Host.Run(1600);
        Assert.Equal(G_Signal_Lotto.STEP_LOTTO.READY, G_Signal_Lotto.Instance.eStepLotto);
        Assert.True(scLotto.BT_Back.gameObject.activeSelf);
    }

    /// <summary>
    /// A second tap while shaking sets bSkip, and one frame later the step is BALL_SELECT with
    /// every ball shown at x ≥ 100 and the single coin spent (1 → 0). Once all balls are opened and
    /// the board is READY, a tap with no coins leaves the step READY and opens the payment page,
    /// which after Run(1700) has set 1000 coins and closed.
    /// </summary>
    [Fact]
    public void ATapDuringTheShakeShowsAllBallsAndWithNoCoinsPaymentAddsThem()
    {
        Data.nCoin = 1;
        Room();
        Host.Tap(goMachine);
        Host.Tap(goMachine);
        Assert.True(G_Signal_Lotto.Instance.bSkip);
        Host.Frame();
        Assert.Equal(G_Signal_Lotto.STEP_LOTTO.BALL_SELECT, G_Signal_Lotto.Instance.eStepLotto);
        Assert.All(balls, b => Assert.True(b.gameObject.activeSelf && b.transform.position.x >= 100));
        Assert.Equal(0, Data.nCoin);

        foreach (var ball in balls)
        {
            Host.Tap(ball.gameObject);
            ball.AniEffect.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("7_lotto/effect_capsule_0007");
            Host.Frame();
        }
        Host.Run(1600);
        Host.Tap(goMachine);
        Assert.Equal(G_Signal_Lotto.STEP_LOTTO.READY, G_Signal_Lotto.Instance.eStepLotto);
        Assert.True(goPayment.activeSelf);
        Host.Run(1700);
        Assert.Equal(1000, Data.nCoin);
        Assert.False(goPayment.activeSelf);
    }

    [Fact]
    public void TheBackButtonStaysHiddenUntilPaymentEndsAndTheCoinButtonTakesNoTapWhileTheShopIsOpen()
    {
        Data.nCoin = 0;
        Room();
        Host.Tap(goMachine);
        Assert.True(goPayment.activeSelf);
        // Checked every frame while the payment page shows; fails if the page is still up after
        // 5000 ms.
        Until(() =>
        {
            if (!goPayment.activeSelf) return true;
            Assert.False(scLotto.BT_Back.gameObject.activeSelf);
            // The board under the payment screen takes no touch.
            Assert.False(goMachine.GetComponent<BoxCollider2D>().enabled);
            return false;
        }, 5000);
        Host.Frame();
        Assert.True(scLotto.BT_Back.gameObject.activeSelf);
        Assert.True(goMachine.GetComponent<BoxCollider2D>().enabled);

        // Once the shop is open, the coin button's own collider is off, so a second tap on it does
        // nothing.
        Host.Tap(goCoinBT);
        Host.Frames(2);
        Assert.True(goBuy.activeSelf);
        Assert.False(scLotto.BT_Coin.enabled);
    }

    /// <summary>
    /// Draws 70000 prizes by reflection and expects each of the first 18 within 10% of N × rate /
    /// 35; a prize of rate 2 expects 70000 × 2 / 35 = 4000, so 3600 to 4400. Slots 18 and 19 must
    /// never be drawn.
    /// </summary>
    [Fact]
    public void EveryPrizeIsDrawnInProportionToItsWeight()
    {
        // A fixed seed makes the counts the same on every run.
        UnityEngine.Random.InitState(7);
        var def = G_ItemDef.Instance;
        var pick = typeof(G_ItemDef).GetMethod("GetItemRngIdx", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        var counts = new int[G_ItemDef.nTotalSomo];
        const int N = 70000;
        for (int i = 0; i < N; i++) counts[(int)pick.Invoke(def, new object[] { def.tItemSomo, G_ItemDef.nTotalSomo, def.nTotalSomoRate })]++;
        Assert.Equal(35, def.nTotalSomoRate);
        for (int i = 0; i < 18; i++)
        {
            double expected = N * def.tItemSomo[i].nRate / 35.0;
            Assert.InRange(counts[i], expected * 0.9, expected * 1.1);
        }
        Assert.Equal(0, counts[18] + counts[19]);
    }

    /// <summary>
    /// Opening the shop turns off the machine's collider, so a tap there leaves the step READY. A
    /// first tap on Pay opens no payment page and leaves the coins at 5. Only after PayNextPurchase
    /// does Pay open the payment page and hide the popup, and Run(1700) later brings 5 + 30 = 35
    /// coins and the collider back. Closing the shop also brings the collider back.
    /// </summary>
    [Fact]
    public void TheCoinButtonOpensTheShopAndClosingItBringsTheBoardBack()
    {
        Data.nCoin = 5;
        Room();
        Host.Tap(goCoinBT);
        Host.Frame();
        Assert.True(goBuy.activeSelf);
        Assert.False(goMachine.GetComponent<BoxCollider2D>().enabled);
        Host.Tap(goMachine);
        Assert.Equal(G_Signal_Lotto.STEP_LOTTO.READY, G_Signal_Lotto.Instance.eStepLotto);

        Host.Tap(goPay);
        Host.Frames(2);
        Assert.False(goPayment.activeSelf);
        Assert.Equal(5, Data.nCoin);
        UnityPurchasing.PayNextPurchase();
        Host.Tap(goPay);
        Host.Frame();
        Assert.True(goPayment.activeSelf);
        Assert.False(goBuy.activeSelf);
        Host.Run(1700);
        Assert.Equal(35, Data.nCoin);
        Assert.True(goMachine.GetComponent<BoxCollider2D>().enabled);

        Host.Tap(goCoinBT);
        Host.Frame();
        Assert.True(goBuy.activeSelf);
        Host.Tap(goClose);
        Host.Frame();
        Assert.False(goBuy.activeSelf);
        Assert.True(goMachine.GetComponent<BoxCollider2D>().enabled);
    }

    /// <summary>
    /// The ad button goes through the same payment page and adds 2 coins (5 → 7), which a Load from
    /// the save keeps; afterwards ShowRewardAD must still return true.
    /// </summary>
    [Fact]
    public void TheRewardedAdGivesTwoCoinsThroughThePageOpen()
    {
        Data.nCoin = 5;
        Room();
        Host.Tap(goCoinBT);
        Host.Frame();
        Host.Tap(goAd);
        Assert.True(goPayment.activeSelf);
        Host.Run(1700);
        Assert.Equal(7, Data.nCoin);
        Assert.True(G_SaveCtr.Instance.Load());
        Assert.Equal(7, Data.nCoin);
        Assert.True(AdManager.Instance.ShowRewardAD());
    }

    /// <summary>
    /// A bare scene with just a back button: with the BATH play type a tap loads level 3 and shows
    /// one interstitial, and each further tap shows one more.
    /// </summary>
    [Fact]
    public void LeavingARoomShowsAnInterstitialAndLoadsTheNext()
    {
        var scene = SceneRoot();
        var goBack = Make("BT_Back", scene, typeof(BoxCollider2D), typeof(ClickBackBT));
        scene.SetActive(true);
        int shown = InterstitialAd.nShown;
        Data.ePlayType = G_Signal_Data.PLAY_TYPE.BATH;
        Host.Tap(goBack);
        Assert.Equal(3, Application.nLoadedLevel);
        Assert.Equal(shown + 1, InterstitialAd.nShown);
        Host.Tap(goBack);
        Assert.Equal(shown + 2, InterstitialAd.nShown);
    }
}
