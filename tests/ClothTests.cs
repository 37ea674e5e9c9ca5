/*
 * Tests for the dressing room, checking that hats and accessories can be cycled and worn, that
 * locked items can be bought with coins, and that the store can top up coins. Each test seeds the
 * shared Data, then calls Room to build the scene. It then drives the scene through Host taps and
 * timed runs and asserts on both the live objects and the values reloaded by G_SaveCtr. Room must
 * run after the seeding, because the scene reads Data once it is active.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ClothTests : Scene
{
    /// <summary>
    /// The process under test and the baby it dresses; Room fills these and the tests read them
    /// back.
    /// </summary>
    ProcessCloth scCloth;
    ProcessBaby baby;
    /// <summary>
    /// Objects kept so the tests can tap them: the hat and accessory cycle arrows, the coin button,
    /// the coin popup's pay and close buttons, and the buy box's yes and no.
    /// </summary>
    GameObject goHatLeft, goHatRight, goAccLeft, goAccRight, goCoinBT, goPay, goClose, goYes, goNo;

    /// <summary>
    /// Builds a tappable object with a collider and a Click_UI, tagged with the signal type it
    /// raises when tapped.
    /// </summary>
    GameObject Button(string name, GameObject parent, G_Signal_Cloth.CLICK_UI eType)
    {
        var go = Make(name, parent, typeof(BoxCollider2D), typeof(Click_UI));
        go.GetComponent<Click_UI>().eType = eType;
        return go;
    }

    // The dressing room (scene 6): the cycle and view buttons, the buy box, the coin popup, payment
    // and the baby.
    void Room()
    {
        Saved();
        var scene = SceneRoot();
        Make("BabyState", scene, typeof(CtrBabyState));
        var goRoot = Make("Cloth", scene, typeof(AudioSource));
        scCloth = goRoot.AddComponent<ProcessCloth>();
        scCloth.Audio_BGM = goRoot.GetComponent<AudioSource>();
        scCloth.ImgViewHat = Button("ViewHat", goRoot, G_Signal_Cloth.CLICK_UI.BT_HAT_VIEW).AddComponent<Image>();
        scCloth.ImgViewAcc = Button("ViewAcc", goRoot, G_Signal_Cloth.CLICK_UI.BT_ACC_VIEW).AddComponent<Image>();
        scCloth.ImgViewHat_Lock = Make("HatLock", goRoot, typeof(Image)).GetComponent<Image>();
        scCloth.ImgViewAcc_Lock = Make("AccLock", goRoot, typeof(Image)).GetComponent<Image>();
        scCloth.goUI_Hat = Make("UI_Hat", goRoot);
        goHatLeft = Button("HatLeft", scCloth.goUI_Hat, G_Signal_Cloth.CLICK_UI.BT_HAT_LEFT);
        goHatRight = Button("HatRight", scCloth.goUI_Hat, G_Signal_Cloth.CLICK_UI.BT_HAT_RIGHT);
        scCloth.goUI_Acc = Make("UI_Acc", goRoot);
        goAccLeft = Button("AccLeft", scCloth.goUI_Acc, G_Signal_Cloth.CLICK_UI.BT_ACC_LEFT);
        goAccRight = Button("AccRight", scCloth.goUI_Acc, G_Signal_Cloth.CLICK_UI.BT_ACC_RIGHT);
        goCoinBT = Button("Coin", goRoot, G_Signal_Cloth.CLICK_UI.BT_COIN);
        scCloth.txCoin = Make("CoinText", goRoot, typeof(Text)).GetComponent<Text>();
        scCloth.goBackBT = Make("BT_Back", goRoot, typeof(BoxCollider2D), typeof(ClickReturnBT));
        scCloth.goPopup = Make("CoinPopup", goRoot);
        goPay = Make("BT_Pay", scCloth.goPopup, typeof(BoxCollider2D), typeof(ClickPayBT));
        // The top-up test expects coins to equal exactly this value once the store pays.
        goPay.GetComponent<ClickPayBT>().nAddCoin = 9999;
        goClose = Make("BT_Close", scCloth.goPopup, typeof(BoxCollider2D), typeof(ClickClose));
        goClose.GetComponent<ClickClose>().goPopup = scCloth.goPopup;
        scCloth.goPayment = Make("Payment", goRoot, typeof(Image));
        // The payment object is handed itself as goPayment, so the ProcessPayment on it acts on
        // its own object.
        scCloth.goPayment.AddComponent<ProcessPayment>().goPayment = scCloth.goPayment;
        scCloth.goPopupViewBox = Make("ViewBox", goRoot);
        // The buy box starts hidden; the buy tests expect it to appear only after a view image is
        // tapped.
        scCloth.goPopupViewBox.SetActive(false);
        var scView = scCloth.goPopupViewBox.AddComponent<PopupViewBoxCtr>();
        scView.ImgView = Make("View", scCloth.goPopupViewBox, typeof(Image)).GetComponent<Image>();
        scView.txCoin = Make("Price", scCloth.goPopupViewBox, typeof(Text)).GetComponent<Text>();
        goYes = Button("Yes", scCloth.goPopupViewBox, G_Signal_Cloth.CLICK_UI.BT_BUY_YES);
        goNo = Button("No", scCloth.goPopupViewBox, G_Signal_Cloth.CLICK_UI.BT_BUY_NO);
        baby = Baby(scene);
        // The root is activated only after every reference is wired, so the components' startup
        // code sees them set.
        scene.SetActive(true);
        Host.Frame();
    }

    [Fact]
    public void TheCycleButtonsWearOwnedItemsAndOnlyShowLockedOnes()
    {
        // nCount is indexed by item number minus one: slot 0 makes hat 1 owned and slot 8 makes
        // accessory 9 owned, as the taps below show.
        Data.tItem[(int)G_ItemDef.TYPE.HAT].nCount[0] = 1;
        Data.tItem[(int)G_ItemDef.TYPE.ACC].nCount[8] = 1;
        // Only slot 4 is primed, so the test can see wearing a hat change it from 9 to 4.
        Data.TypeByState = new[] { 0, 0, 0, 0, 9 };
        Room();
        Assert.Equal("bgm_cloth", scCloth.Audio_BGM.clip.name);
        Host.Tap(goHatRight);
        Assert.Equal(1, Data.BabyAvatar[0]);
        Assert.Equal("hat_0001", baby.go_Hat.GetComponent<Image>().sprite.name);
        Assert.False(scCloth.ImgViewHat_Lock.gameObject.activeSelf);
        Assert.Equal(4, Data.TypeByState[4]);

        // Hat 2 is not owned: the index moves to 2, but the worn hat stays 1, the lock shows and
        // the view shows the "a" sprite.
        Host.Tap(goHatRight);
        Assert.Equal(2, scCloth.nIdx_Hat);
        Assert.Equal(1, Data.BabyAvatar[0]);
        Assert.True(scCloth.ImgViewHat_Lock.gameObject.activeSelf);
        Assert.Equal("hat_0002a", scCloth.ImgViewHat.sprite.name);

        // Left from accessory 0 wraps to 9, which is owned and worn; right from 9 wraps back to 0,
        // which takes the accessory off the baby.
        Host.Tap(goAccLeft);
        Assert.Equal(9, Data.BabyAvatar[1]);
        Assert.Equal("acc_0009", baby.go_Acc.GetComponent<Image>().sprite.name);
        Host.Tap(goAccRight);
        Assert.Equal(0, Data.BabyAvatar[1]);
        Assert.False(baby.go_Acc.activeSelf);
        // The test expects nine left taps to bring the index back to 2; the two taps after them
        // wear the owned hat 1 and then 0.
        for (int i = 0; i < 9; i++) Host.Tap(goHatLeft);
        Assert.Equal(2, scCloth.nIdx_Hat);
        Host.Tap(goHatLeft);
        Assert.Equal(1, Data.BabyAvatar[0]);
        Host.Tap(goHatLeft);
        Assert.Equal(0, Data.BabyAvatar[0]);
        // A successful reload showing {0, 0} means the last change reached the save.
        Assert.True(G_SaveCtr.Instance.Load());
        Assert.Equal(new[] { 0, 0 }, Data.BabyAvatar);
    }

    [Fact]
    public void BuyingALockedHatTakesTenCoinsWearsAndSavesIt()
    {
        // With 12 coins and a price of 10, the purchase leaves 2.
        Data.nCoin = 12;
        Room();
        Host.Tap(goHatRight);
        // Tapping the view image of an unowned hat opens the box with its price and sprite, and it
        // disables the cycle arrow's collider while the box is up.
        Host.Tap(scCloth.ImgViewHat.gameObject);
        Assert.True(scCloth.goPopupViewBox.activeSelf);
        Assert.Equal("10", scCloth.goPopupViewBox.GetComponent<PopupViewBoxCtr>().txCoin.text);
        Assert.Equal("hat_0001", scCloth.goPopupViewBox.GetComponent<PopupViewBoxCtr>().ImgView.sprite.name);
        Assert.False(goHatRight.GetComponent<BoxCollider2D>().enabled);
        Host.Tap(goYes);
        Assert.False(scCloth.goPopupViewBox.activeSelf);
        Assert.Equal(2, Data.nCoin);
        Assert.Equal(1, Data.BabyAvatar[0]);
        // The same values are checked again after Load, to show that the purchase was written to
        // the save.
        Assert.True(G_SaveCtr.Instance.Load());
        Assert.Equal(1, Data.tItem[(int)G_ItemDef.TYPE.HAT].nCount[0]);
        Assert.Equal(2, Data.nCoin);
        Assert.Equal(1, Data.BabyAvatar[0]);
        Assert.Equal("hat_0001", baby.go_Hat.GetComponent<Image>().sprite.name);

        // On the accessory side, No closes the box, re-enables the arrow's collider and leaves the
        // count at 0.
        Host.Tap(goAccRight);
        Host.Tap(scCloth.ImgViewAcc.gameObject);
        Host.Tap(goNo);
        Assert.False(scCloth.goPopupViewBox.activeSelf);
        Assert.True(goHatRight.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(0, Data.tItem[(int)G_ItemDef.TYPE.ACC].nCount[0]);
    }

    [Fact]
    public void ShortOfCoinsPaymentBringsTheBoxBackOnceAndNoMore()
    {
        // Three coins are too few; the later numbers show that accessory 1 costs 5 (1003 − 998).
        Data.nCoin = 3;
        Room();
        Host.Tap(goAccRight);
        Host.Tap(scCloth.ImgViewAcc.gameObject);
        Host.Tap(goYes);
        Assert.True(scCloth.goPayment.activeSelf);
        Assert.False(scCloth.goBackBT.activeSelf);
        // After the run, the payment has added 1000 (3 → 1003) and brought the buy box back, so
        // the next Yes buys at once.
        Host.Run(1700);
        Assert.Equal(1003, Data.nCoin);
        Assert.True(scCloth.goPopupViewBox.activeSelf);
        Host.Tap(goYes);
        Assert.Equal(998, Data.nCoin);
        Assert.Equal(1, Data.BabyAvatar[1]);

        // Opening and closing the coin popup later must not bring the buy box back, even two
        // frames on.
        Host.Tap(goCoinBT);
        Assert.True(scCloth.goPopup.activeSelf);
        Host.Tap(goClose);
        Host.Frames(2);
        Assert.False(scCloth.goPopupViewBox.activeSelf);
        Assert.True(goAccRight.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(998, Data.nCoin);
    }

    [Fact]
    public void TopUpIsUnpaidUntilTheStorePaysThenInfinityMode()
    {
        // Without PayNextPurchase the pay tap is left unpaid: the popup stays, no payment shows
        // and the coins stay at 3.
        Data.nCoin = 3;
        Room();
        Host.Tap(goCoinBT);
        Assert.True(scCloth.goPopup.activeSelf);
        Host.Tap(goPay);
        Host.Frames(3);
        Assert.True(scCloth.goPopup.activeSelf);
        Assert.False(scCloth.goPayment.activeSelf);
        Assert.Equal(3, Data.nCoin);

        // PayNextPurchase lets the next purchase succeed; the payment then replaces the popup, and
        // after the run the coins equal nAddCoin and infinity mode is on, surviving a reload.
        UnityPurchasing.PayNextPurchase();
        Host.Tap(goPay);
        Assert.True(scCloth.goPayment.activeSelf);
        Assert.False(scCloth.goPopup.activeSelf);
        Host.Run(1700);
        Assert.True(Data.bInfinityMode);
        Assert.Equal(9999, Data.nCoin);
        Assert.True(G_SaveCtr.Instance.Load());
        Assert.True(Data.bInfinityMode);
        // In infinity mode the coin button no longer opens the popup.
        Host.Tap(goCoinBT);
        Assert.False(scCloth.goPopup.activeSelf);
    }
}
