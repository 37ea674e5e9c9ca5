/*
 * Tests for the feeding room's three games (milk bottle, cereal and fruit) and for the milk hint.
 * Room builds the shared menu, the milk game and the baby. It also accepts a builder, Cereal or
 * Fruit, that adds one more game before the scene is activated. Each game test seeds Data, taps
 * its menu button, and drives the game through presses, drags and timed runs on single objects or
 * on the shared touch area. It asserts the game step in G_Signal_Food, the baby state,
 * Data.TypeByState[0] and the item counts that G_SaveCtr reloads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FoodTests : Scene
{
    ProcessFood scFood;
    ProcessFood1 scFood1;
    ProcessBaby baby;
    /// <summary>
    /// Indexed by the FOOD_PLAY_UI value, so menus 1 to 3 sit at the same index.
    /// </summary>
    GameObject[] goMenu = new GameObject[4];
    GameObject goKettle, goCap, goBabyItem;
    GameObject scene;

    static Image Img(string name, GameObject parent) { return Make(name, parent, typeof(Image)).GetComponent<Image>(); }
    /// <summary>
    /// Makes a tappable milk-game item whose ClickFood1_Item index names it: 0 to 2 are the
    /// powders, 3 the kettle, 4 the cap and 5 the baby area.
    /// </summary>
    static GameObject Item(string name, GameObject parent, int nIndex)
    {
        var go = Make(name, parent, typeof(Image), typeof(BoxCollider2D), typeof(ClickFood1_Item));
        go.GetComponent<ClickFood1_Item>().nIndex = nIndex;
        return go;
    }

    // The feeding room (scene 2): the menu buttons, the milk game, the baby and the need counter;
    // the cereal and fruit games are added by their tests before the room wakes.
    void Room(System.Action<GameObject> more = null)
    {
        Saved();
        scene = SceneRoot();
        Make("BabyState", scene, typeof(CtrBabyState));
        var goRoot = Make("Food", scene, typeof(AudioSource));
        scFood = goRoot.AddComponent<ProcessFood>();
        scFood.Audio_BGM = goRoot.GetComponent<AudioSource>();
        for (int i = 1; i <= 3; i++)
        {
            goMenu[i] = Make("Menu" + i, goRoot, typeof(BoxCollider2D), typeof(ClickPlayUI_Food));
            // The loop value is cast straight to FOOD_PLAY_UI, so menus 1, 2 and 3 raise values 1,
            // 2 and 3.
            goMenu[i].GetComponent<ClickPlayUI_Food>().eUI = (G_Signal_Food.FOOD_PLAY_UI)i;
        }
        var goF1 = Make("GameFood1", goRoot);
        scFood1 = goF1.AddComponent<ProcessFood1>();
        scFood1.ImgSpoon = Img("Spoon", goF1); scFood1.ImgSelectMP = Img("SelectMP", goF1); scFood1.ImgInMP = Img("InMP", goF1);
        goKettle = Item("Kettle", goF1, 3);
        scFood1.ImgKettle = goKettle.GetComponent<Image>();
        scFood1.ImgWater = Img("Water", goF1);
        scFood1.Ani_WaterDown = Make("WaterDown", goF1, typeof(Animator)).GetComponent<Animator>();
        scFood1.goBottleGroup = Make("BottleGroup", goF1, typeof(Canvas));
        scFood1.ImgBottleWater = Img("BottleWater", scFood1.goBottleGroup);
        scFood1.ImgBottleWater_Sub = Img("BottleWaterSub", scFood1.ImgBottleWater.gameObject);
        scFood1.ImgBottleWater_temp = Img("BottleWaterTemp", scFood1.goBottleGroup);
        goCap = Item("Cap", scFood1.goBottleGroup, 4);
        scFood1.ImgBottleCap = goCap.GetComponent<Image>();
        scFood1.ImgBottleDown = Img("BottleDown", scFood1.goBottleGroup);
        scFood1.AniBottleAction = Make("BottleAction", scFood1.goBottleGroup, typeof(Animator)).GetComponent<Animator>();
        scFood1.Audio_WaterDown = goF1.AddComponent<AudioSource>();
        for (int i = 0; i < 3; i++) scFood1.goMilkPowder[i] = Item("MilkPowder" + i, goF1, i);
        scFood.goGameFood1 = goF1;
        scFood.goGameFood2 = Make("GameFood2", goRoot);
        scFood.goSelectBoxFood2 = Make("SelectBoxFood2", goRoot);
        scFood.goSelectBoxViewBox = Make("ViewBox", scFood.goSelectBoxFood2);
        scFood.goScrollFood3 = Make("ScrollFood3", goRoot);
        scFood.goGameFood3 = Make("GameFood3", goRoot);
        scFood.ImgFood3 = Img("Food3", scFood.goGameFood3);
        baby = Baby(scene);
        goBabyItem = Item("BabyArea", scene, 5);
        if (more != null) more(goRoot);
        scene.SetActive(true);
        Host.Frame();
    }

    /// <summary>
    /// Each helper sends one pointer message to an object and then runs a frame.
    /// </summary>
    void Press(GameObject go, Vector3 at) { Host.Mouse(go, "OnMouseDown", at); Host.Frame(); }
    void DragTo(GameObject go, Vector3 at) { Host.Mouse(go, "OnMouseDrag", at); Host.Frame(); }
    void Release(GameObject go, Vector3 at) { Host.Mouse(go, "OnMouseUp", at); Host.Frame(); }

    [Fact]
    public void TheMilkBottleTakesPowderWaterCapAndFeedsTheBaby()
    {
        // Slot 0 starts at 9; feeding is expected to bring it down to 4 or 5.
        Data.TypeByState = new[] { 9, 0, 0, 0, 0 };
        Room();
        Assert.Equal(G_Signal_Data.PLAY_TYPE.JJU_JJOO, Data.ePlayType);
        Assert.Equal("bgm_food", scFood.Audio_BGM.clip.name);
        Host.Tap(goMenu[1]);
        Assert.True(scFood.goGameFood1.activeSelf);

        // Tapping the cap before the bottle is filled leaves the step at F1S_READY.
        Press(goCap, new Vector3(103, -115));
        Release(goCap, new Vector3(103, -115));
        Host.Frames(3);
        Assert.Equal(G_Signal_Food.FOOD1_STEP.F1S_READY, G_Signal_Food.Instance.eF1Step);

        var goBlue = scFood1.goMilkPowder[(int)G_Signal_Food.FOOD1_OBJ.BLUE_MP];
        // Pressing the blue powder selects it and switches its sprite; dropping it over the bottle
        // at (50, −35) starts F1S_IN_MP, which returns to READY after the run.
        Press(goBlue, new Vector3(-200, -150));
        Assert.Equal(G_Signal_Food.FOOD1_STEP.F1S_CLICK_MP, G_Signal_Food.Instance.eF1Step);
        Assert.Equal("milkpowder_0002c", goBlue.GetComponent<Image>().sprite.name);
        DragTo(goBlue, new Vector3(50, -35));
        Release(goBlue, new Vector3(50, -35));
        Assert.Equal(G_Signal_Food.FOOD1_STEP.F1S_IN_MP, G_Signal_Food.Instance.eF1Step);
        Host.Run(2500);
        Assert.Equal(G_Signal_Food.FOOD1_STEP.F1S_READY, G_Signal_Food.Instance.eF1Step);
        Assert.True(scFood1.ImgInMP.gameObject.activeSelf);

        // Dropping the kettle over the bottle pours: the kettle tilts to at least 59° within 1.2
        // s, and the bottle then holds blue water 143 high.
        Press(goKettle, new Vector3(280, 20));
        DragTo(goKettle, new Vector3(0, -20));
        Release(goKettle, new Vector3(0, -20));
        Assert.Equal(G_Signal_Food.FOOD1_STEP.F1S_IN_WATER, G_Signal_Food.Instance.eF1Step);
        Host.Run(1200);
        Assert.True(scFood1.ImgKettle.transform.rotation.eulerAngles.z >= 59f);
        Host.Run(2600);
        Assert.Equal(G_Signal_Food.FOOD1_STEP.F1S_READY, G_Signal_Food.Instance.eF1Step);
        Assert.Equal("bottle_blue", scFood1.ImgBottleWater_Sub.sprite.name);
        Assert.Equal(143f, scFood1.ImgBottleWater.GetComponent<RectTransform>().sizeDelta.y);

        // Now that the bottle is filled, the same cap tap closes it and readies the baby to eat.
        Press(goCap, new Vector3(103, -115));
        Release(goCap, new Vector3(103, -115));
        Host.Frames(70);
        Assert.Equal(G_Signal_Food.FOOD1_STEP.F1S_EAT_READY, G_Signal_Food.Instance.eF1Step);
        Assert.Equal(G_Signal_Data.BABY_STATE.EAT_READY, Data.eBabyState);

        // Dragging from the baby area upward starts F1S_EAT; releasing it starts EAT_FOOD1 and
        // lowers slot 0.
        Press(goBabyItem, new Vector3(0, -60));
        DragTo(goBabyItem, new Vector3(0, 50));
        Assert.Equal(G_Signal_Food.FOOD1_STEP.F1S_EAT, G_Signal_Food.Instance.eF1Step);
        Release(goBabyItem, new Vector3(0, 50));
        Assert.Equal(G_Signal_Data.BABY_STATE.EAT_FOOD1, Data.eBabyState);
        Host.Frame();
        Assert.InRange(Data.TypeByState[0], 4, 5);
        // Drinking empties the water to height 0, then the baby goes from VERY_HAPPY to HAPPY and
        // the game returns to the root menu.
        Host.Run(7800);
        Assert.Equal(0f, scFood1.ImgBottleWater.GetComponent<RectTransform>().sizeDelta.y);
        Assert.Equal(G_Signal_Data.BABY_STATE.VERY_HAPPY, Data.eBabyState);
        Host.Run(3100);
        Assert.Equal(G_Signal_Data.BABY_STATE.HAPPY, Data.eBabyState);
        Assert.False(scFood.goGameFood1.activeSelf);
        Assert.Equal(G_Signal_Food.FOOD_MODE.FM_ROOT, G_Signal_Food.Instance.eMode);
        Assert.InRange(Data.TypeByState[0], 4, 5);
    }

    GameObject goTouch, goBowl, goShop;
    ProcessFood2 scFood2;
    /// <summary>
    /// Cells reused by both builders: five cereal cells or four fruit cells.
    /// </summary>
    GameObject[] goCells = new GameObject[5];

    /// <summary>
    /// Builds a select cell with a sprite, a Count text child and a click handler that reads the
    /// count at slot nSubIdx of eType.
    /// </summary>
    GameObject Cell(string name, GameObject parent, string strSprite, RectTransform rtActive, int nIndex, G_ItemDef.TYPE eType, bool bH)
    {
        var go = Make(name, parent, typeof(Image), typeof(BoxCollider2D));
        go.GetComponent<Image>().sprite = Resources.Load<Sprite>(strSprite);
        Make("Count", go, typeof(Text));
        if (bH)
        {
            var c = go.AddComponent<ClickSelectBoxItemH>();
            // For cereal, cell 0 is not bSomo, and cell i reads slot i − 1; the cereal test sets
            // slot 1 and sees cell 2 show "1".
            c.bSomo = nIndex > 0; c.nIndex = nIndex; c.nSubIdx = nIndex - 1; c.eType = eType; c.ActiveRect = rtActive;
        }
        else
        {
            var c = go.AddComponent<ClickSelectBoxItemW>();
            // Fruit cells are all bSomo, and cell i reads slot i directly.
            c.bSomo = true; c.nIndex = nIndex; c.nSubIdx = nIndex; c.eType = eType; c.ActiveRect = rtActive; c.bReset = true;
        }
        return go;
    }

    // The cereal game: the bowl, the cereal box strip, the milk box and spoon, the shop prompt,
    // and the touch area whose ObjectMouseCtr records the pointer.
    void Cereal(GameObject goRoot)
    {
        goTouch = Make("TouchArea", goRoot, typeof(BoxCollider2D), typeof(ObjectMouseCtr));
        var goF2 = scFood.goGameFood2;
        scFood2 = goF2.AddComponent<ProcessFood2>();
        goBowl = Make("Bowl", goF2);
        // The bowl sits at (0, −50), so the spoon and drop points in the cereal test are set
        // relative to it.
        goBowl.transform.position = new Vector3(0, -50);
        var scBowl = goBowl.AddComponent<BowlCtr>();
        for (int i = 0; i < 3; i++) { scBowl.ImgMilk[i] = Img("Milk" + i, goBowl); scBowl.ImgCereal[i] = Img("Cereal" + i, goBowl); }
        scFood2.goBowl = goBowl;
        scFood2.goSelectBox = scFood.goSelectBoxFood2;
        scFood2.ImgSelCereal = Img("SelCereal", goF2);
        scFood2.goGroupCerealPice = Make("CerealPieces", goF2);
        scFood2.ImgMilkBox = Img("MilkBox", goF2);
        scFood2.ImgMilk = Img("MilkFlow", goF2);
        scFood2.Ani_MilkDown = Make("MilkDown", goF2, typeof(Animator)).GetComponent<Animator>();
        scFood2.ImgSpoon = Img("Spoon", goF2);
        scFood2.Audio_WaterDown = goF2.AddComponent<AudioSource>();
        var rt = scFood.goSelectBoxViewBox.AddComponent<RectTransform>();
        rt.sizeDelta = new Vector2(600, 200);
        for (int i = 0; i < 5; i++)
        {
            goCells[i] = Cell("Cereal" + i, scFood.goSelectBoxViewBox, "1_food/cereal_000" + (i + 1) + "a", rt, i, G_ItemDef.TYPE.CEREAL, true);
            // The five cells are 100 units apart, from x = −200 to 200, inside a 600-wide view
            // rect.
            goCells[i].transform.localPosition = new Vector3(-200 + 100 * i, 0);
        }
        // The shop prompt has its own collider, so tapping it is what loads the shop level.
        goShop = Make("ShopPopup", goRoot, typeof(BoxCollider2D), typeof(MgrShopPopup));
    }

    /// <summary>
    /// Sends each point as a drag to the touch area, one frame per point.
    /// </summary>
    void TouchDrag(params Vector3[] points)
    {
        foreach (var p in points) { Host.Mouse(goTouch, "OnMouseDrag", p); Host.Frame(); }
    }

    [Fact]
    public void CerealIsPickedPouredMilkedAndSpoonedToTheBaby()
    {
        Data.TypeByState = new[] { 11, 0, 0, 0, 0 };
        Data.tItem[(int)G_ItemDef.TYPE.CEREAL].nCount[1] = 1;
        Room(Cereal);
        Host.Tap(goMenu[2]);
        Assert.True(scFood.goSelectBoxFood2.activeSelf);
        Host.Frames(2);
        // Two frames after the menu opens, the unowned cell 3 shows its "b" sprite and the owned
        // cell 2 shows its count.
        Assert.Equal("cereal_0004b", goCells[3].GetComponent<Image>().sprite.name);
        Assert.Equal("1", goCells[2].GetComponentInChildren<Text>().text);

        Host.Tap(goCells[2]);
        // Picking the cereal spends it at once, and the reload shows the spend was saved.
        Assert.Equal(0, Data.tItem[(int)G_ItemDef.TYPE.CEREAL].nCount[1]);
        Assert.True(G_SaveCtr.Instance.Load());
        Assert.Equal(0, Data.tItem[(int)G_ItemDef.TYPE.CEREAL].nCount[1]);
        Assert.Equal(G_Signal_Food.FOOD2_STEP.F2S_FILL_CEREAL, G_Signal_Food.Instance.eF2Step);
        Assert.False(scFood.goSelectBoxFood2.activeSelf);

        Host.Mouse(goTouch, "OnMouseDown", new Vector3(80, 50));
        TouchDrag(new Vector3(80, 50));
        // The pointer is held at (80, 50) and the drag is resent every 10 ms until the step leaves
        // F2S_FILL_CEREAL, with a limit of 1000 rounds; the fill stops at level 3.
        for (int i = 0; i < 1000 && G_Signal_Food.Instance.eF2Step == G_Signal_Food.FOOD2_STEP.F2S_FILL_CEREAL; i++)
        {
            TouchDrag(new Vector3(80, 50));
            System.Threading.Thread.Sleep(10);
        }
        Assert.Equal(3, G_Signal_Food.Instance.nFood2_CerealLevel);
        Assert.Equal("marshmallow_0003", goBowl.GetComponent<BowlCtr>().ImgCereal[2].sprite.name);
        Assert.True(goBowl.GetComponent<BowlCtr>().ImgCereal[2].gameObject.activeSelf);
        Assert.Equal(G_Signal_Food.FOOD2_STEP.F2S_SELECT_MILK, G_Signal_Food.Instance.eF2Step);

        // A small move to (80, 60) starts the milk fill, which reaches level 3 and moves on to
        // F2S_EAT after the run.
        TouchDrag(new Vector3(80, 60));
        Assert.Equal(G_Signal_Food.FOOD2_STEP.F2S_FILL_MILK, G_Signal_Food.Instance.eF2Step);
        Host.Mouse(goTouch, "OnMouseUp", new Vector3(80, 60));
        Host.Run(2500);
        Assert.Equal(3, G_Signal_Food.Instance.nFood2_MilkLevel);
        Assert.Equal(G_Signal_Food.FOOD2_STEP.F2S_EAT, G_Signal_Food.Instance.eF2Step);

        // Each of the three spoonfuls scoops at (80, 0) and takes one cereal level (2, 1, 0), then
        // is carried to the baby at (50, 37), where releasing it starts EAT_FOOD3.
        for (int n = 2; n >= 0; n--)
        {
            Host.Mouse(goTouch, "OnMouseDown", new Vector3(80, 0));
            TouchDrag(new Vector3(80, 0));
            Host.Run(300);
            Assert.Equal(n, G_Signal_Food.Instance.nFood2_CerealLevel);
            TouchDrag(new Vector3(50, 37));
            Assert.Equal(G_Signal_Data.BABY_STATE.EAT_READY, Data.eBabyState);
            Host.Mouse(goTouch, "OnMouseUp", new Vector3(50, 37));
            Host.Frames(2);
            Assert.Equal(G_Signal_Data.BABY_STATE.EAT_FOOD3, Data.eBabyState);
            Assert.InRange(Data.TypeByState[0], 6, 7);
        }
        // Once the bowl is empty, the step goes to F2S_GO_ROOT and the bowl is hidden on the
        // return to the root.
        Assert.Equal(G_Signal_Food.FOOD2_STEP.F2S_GO_ROOT, G_Signal_Food.Instance.eF2Step);
        Host.Run(4100);
        Assert.Equal(G_Signal_Food.FOOD_MODE.FM_ROOT, G_Signal_Food.Instance.eMode);
        Assert.False(goBowl.activeSelf);
    }

    [Fact]
    public void AGreyedCellRaisesTheShopPromptWhichLeadsToTheLottery()
    {
        // No cereal count is seeded here, so cell 1 is greyed and tapping it raises the prompt
        // without starting a fill.
        Room(Cereal);
        Host.Tap(goMenu[2]);
        Host.Frames(2);
        Assert.Equal(new Vector3(0, -265), goShop.transform.position);
        Host.Tap(goCells[1]);
        Assert.True(Common.bShopPopup);
        Assert.Equal(G_Signal_Food.FOOD2_STEP.F2S_SELECT_CEREAL, G_Signal_Food.Instance.eF2Step);
        Host.Run(600);
        // The prompt slides up from y = −265 to −187 while bShopPopup is set and slides back down
        // when it is cleared.
        Assert.Equal(new Vector3(0, -187), goShop.transform.position);
        Common.bShopPopup = false;
        Host.Run(600);
        Assert.Equal(new Vector3(0, -265), goShop.transform.position);
        Common.bShopPopup = true;
        Host.Run(600);
        Host.Tap(goShop);
        // Tapping the raised prompt loads level 8.
        Assert.Equal(8, Application.nLoadedLevel);
    }

    GameObject goScrollBox, goFruit;
    GameObject[] goArrows = new GameObject[2];

    // The fruit game: the carousel of fruit cells, its arrows, and the plate the fruit is bitten on.
    void Fruit(GameObject goRoot)
    {
        var scScroll = scFood.goScrollFood3.AddComponent<ProcessScrollBox_Food3>();
        goScrollBox = Make("ScrollBox", scFood.goScrollFood3);
        scScroll.goScrollBox = goScrollBox;
        var rt = scFood.goScrollFood3.AddComponent<RectTransform>();
        rt.sizeDelta = new Vector2(600, 200);
        string[] fruits = { "apple", "banana", "blueberry", "strawberry" };
        for (int i = 0; i < 4; i++)
        {
            goCells[i] = Cell(fruits[i], goScrollBox, "1_food/" + fruits[i] + "_0001", rt, i, G_ItemDef.TYPE.FOOD, false);
            // The fruit cells are 178 apart, so centring cell i puts the box at x = 267 − 178·i
            // (for cell 2, −89).
            goCells[i].transform.localPosition = new Vector3(-267 + 178 * i, 0);
        }
        for (int i = 0; i < 2; i++)
        {
            goArrows[i] = Make("Arrow" + i, goRoot, typeof(BoxCollider2D), typeof(ClickPlayUI_Food));
            // Arrow 0 steps left and arrow 1 steps right.
            goArrows[i].GetComponent<ClickPlayUI_Food>().eUI = i == 0 ? G_Signal_Food.FOOD_PLAY_UI.BT_LEFT : G_Signal_Food.FOOD_PLAY_UI.BT_RIGHT;
        }
        goFruit = Make("Fruit", scFood.goGameFood3, typeof(BoxCollider2D));
        // The fruit on the plate has a collider, and its ClickFood3 shows a bitten piece.
        goFruit.AddComponent<ClickFood3>().ImgFood3Pice = Img("Piece", goFruit);
    }

    [Fact]
    public void AFruitIsBrowsedPickedOnceCountedAndBittenToTheEnd()
    {
        Data.TypeByState = new[] { 11, 0, 0, 0, 0 };
        // Counts of 2, 1, 0 and 3: the blueberry at 0 shows its greyed "_0000" sprite, and the
        // banana at 1 is used up by the pick.
        Data.tItem[(int)G_ItemDef.TYPE.FOOD].nCount = new[] { 2, 1, 0, 3 };
        Room(Fruit);
        Host.Tap(goMenu[3]);
        Host.Frames(2);
        // Opening the carousel alone leaves slot 0 at 11.
        Assert.Equal(11, Data.TypeByState[0]);
        Assert.Equal("blueberry_0000", goCells[2].GetComponent<Image>().sprite.name);

        Host.Tap(goArrows[1]);
        Host.Tap(goArrows[1]);
        Assert.Equal(2, G_Signal_Food.Instance.nFood3_Idx);
        Assert.Equal(267f - 2 * 178f, goScrollBox.transform.localPosition.x);
        Host.Tap(goArrows[0]);
        Assert.Equal(1, G_Signal_Food.Instance.nFood3_Idx);
        // The box is placed 40 units right of cell 3's stop and dragged 40 left; it snaps to −267
        // with index 3.
        goScrollBox.transform.localPosition = new Vector3(267f - 3 * 178f + 40f, 0);
        Host.Drag(goCells[3], new Vector3(goCells[3].transform.position.x - 40f, 0));
        Assert.Equal(3, G_Signal_Food.Instance.nFood3_Idx);
        Assert.Equal(267f - 3 * 178f, goScrollBox.transform.localPosition.x);
        // Dragged past the last fruit, the box snaps back to it.
        goScrollBox.transform.localPosition = new Vector3(267f - 3 * 178f - 100f, 0);
        Host.Drag(goCells[3], new Vector3(goCells[3].transform.position.x - 40f, 0));
        Assert.Equal(267f - 3 * 178f, goScrollBox.transform.localPosition.x);
        // Dragging neither picks a fruit nor opens the game: the strawberry count stays at 3.
        Assert.Equal(3, Data.tItem[(int)G_ItemDef.TYPE.FOOD].nCount[3]);
        Assert.False(scFood.goGameFood3.activeSelf);

        Host.Tap(goArrows[0]);
        Host.Tap(goArrows[0]);
        // From index 3, two left taps reach the banana; tapping it opens the plate with the banana
        // and saves its count going from 1 to 0.
        Host.Tap(goCells[1]);
        Assert.True(scFood.goGameFood3.activeSelf);
        Assert.Equal(1, G_Signal_Food.Instance.nFood3_Idx);
        Assert.Equal("banana_0001", scFood.ImgFood3.sprite.name);
        Assert.Equal(0, Data.tItem[(int)G_ItemDef.TYPE.FOOD].nCount[1]);
        Assert.True(G_SaveCtr.Instance.Load());
        Assert.Equal(0, Data.tItem[(int)G_ItemDef.TYPE.FOOD].nCount[1]);
        // One frame after the pick, slot 0 drops from 11 to 6.
        Host.Frame();
        Assert.Equal(6, Data.TypeByState[0]);

        // Carrying the fruit to the baby at (0, 37) starts eating; each later tap takes a bite,
        // and the third bite closes the plate and returns to the root.
        Host.Drag(goFruit, new Vector3(150, -100), new Vector3(0, 37));
        Assert.Equal(G_Signal_Data.BABY_STATE.EAT_FOOD3, Data.eBabyState);
        Assert.Equal("banana_0002", scFood.ImgFood3.sprite.name);
        Host.Tap(goFruit, new Vector3(200, -100));
        Assert.Equal("banana_0003", scFood.ImgFood3.sprite.name);
        Host.Tap(goFruit, new Vector3(200, -100));
        Assert.False(scFood.goGameFood3.activeSelf);
        Assert.Equal(G_Signal_Food.FOOD_MODE.FM_ROOT, G_Signal_Food.Instance.eMode);
        Assert.Equal(6, Data.TypeByState[0]);
    }

    [Fact]
    public void TheMilkHintPulsesAtTheStepsPlace()
    {
        // A minimal scene with just the guide, with mode and step set by hand.
        var scene = SceneRoot();
        var scGuide = Make("Guide", scene).AddComponent<ProcessGuide_Food>();
        scGuide.goAniGuide = Make("AniGuide", scene, typeof(SpriteRenderer));
        scGuide.ImgGuide = Img("ImgGuide", scene);
        G_Signal_Food.Instance.eMode = G_Signal_Food.FOOD_MODE.FM_FOOD_1;
        Common.nGuideStep = 1;
        scene.SetActive(true);
        Host.Run(1200);
        Assert.True(scGuide.goAniGuide.GetComponent<SpriteRenderer>().enabled);
        // At step 1 the hint appears at (250, 100) and moves to (330, 100) 1.5 s later.
        Assert.Equal(new Vector3(250, 100), scGuide.goAniGuide.transform.position);
        Host.Run(1500);
        Assert.Equal(new Vector3(330, 100), scGuide.goAniGuide.transform.position);
        Common.nGuideStep = 3;
        // A step change hides the hint at once; 1.2 s later it shows again at step 3's place,
        // (150, −130).
        Host.Frame();
        Assert.False(scGuide.goAniGuide.GetComponent<SpriteRenderer>().enabled);
        Host.Run(1200);
        Assert.True(scGuide.goAniGuide.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(new Vector3(150, -130), scGuide.goAniGuide.transform.position);
    }
}
