/*
 * Tests for the bath room. Each one builds the room from GameObjects in code, wires every object
 * into the ProcessBath fields and the item and click scripts, then drives it through Host with
 * taps, mouse events, trigger contacts and runs of frames. It then checks the scene, the shared
 * Data and what G_SaveCtr loads back. Each test first sets Data.TypeByState and any item counts,
 * then calls Room. Room must run before any Host input, since it fills the fields that the tests
 * tap and read, and those fields hold the objects of the room built last.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BathTests : Scene
{
    ProcessBath scBath;
    GameObject goSoapBT, goToothBT, goSaltBT;
    /// <summary>
    /// Filled by Room: seven select-box cells, and three each of soap-foam spots, body-water drops
    /// and salts. The tests address them by these indexes.
    /// </summary>
    GameObject[] goCells = new GameObject[7], goFoam = new GameObject[3], goBodyWater = new GameObject[3], goSalts = new GameObject[3];

    /// <summary>
    /// Creates a child holding an Image and returns that Image rather than its GameObject.
    /// </summary>
    static Image Img(string name, GameObject parent) { return Make(name, parent, typeof(Image)).GetComponent<Image>(); }
    /// <summary>
    /// A tappable play button made of an Image, a BoxCollider2D and a ClickBathPlay whose eClick is
    /// set to the given play.
    /// </summary>
    static GameObject PlayButton(string name, GameObject parent, G_Signal_Bath.BATH_PLAY e)
    {
        var go = Make(name, parent, typeof(Image), typeof(BoxCollider2D), typeof(ClickBathPlay));
        go.GetComponent<ClickBathPlay>().eClick = e;
        return go;
    }

    // The bath room (scene 3): the play buttons, the item strip, soap, shower, towel, foam and water
    // spots, the shake splash, the salts and bubbles, the tooth things, the scent bubbles and the baby.
    void Room()
    {
        Saved();
        var scene = SceneRoot();
        Make("BabyState", scene, typeof(CtrBabyState));
        // Two AudioSources sit on one object. The next two lines take them by their order in
        // GetComponents: the first is background music, the second is shower water, which the
        // first test expects to be playing while the shower is held.
        var goRoot = Make("Bath", scene, typeof(AudioSource), typeof(AudioSource));
        scBath = goRoot.AddComponent<ProcessBath>();
        scBath.Audio_BGM = goRoot.GetComponents<AudioSource>()[0];
        scBath.Audio_ShowerWater = goRoot.GetComponents<AudioSource>()[1];
        goSoapBT = PlayButton("BT_Soap", scene, G_Signal_Bath.BATH_PLAY.BP_SOAP);
        goToothBT = PlayButton("BT_Tooth", scene, G_Signal_Bath.BATH_PLAY.BP_TOOTH);
        goSaltBT = PlayButton("BT_Salt", scene, G_Signal_Bath.BATH_PLAY.BP_SALT);

        // The select box needs a RectTransform because its rect is given to every cell as
        // ActiveRect.
        scBath.cvs_SelectBox = Make("SelectBox", scene, typeof(Canvas), typeof(RectTransform)).GetComponent<Canvas>();
        var rtView = scBath.cvs_SelectBox.GetComponent<RectTransform>();
        rtView.sizeDelta = new Vector2(1000, 200);
        var goList = Make("ItemList", scBath.cvs_SelectBox.gameObject, typeof(HorizontalLayoutGroup));
        var scList = goList.AddComponent<SelectBoxCtr>();
        scList.BT_Left = Make("Left", scBath.cvs_SelectBox.gameObject, typeof(Button), typeof(BoxCollider2D), typeof(ClickSelectBoxUI)).GetComponent<Button>();
        scList.BT_Right = Make("Right", scBath.cvs_SelectBox.gameObject, typeof(Button), typeof(BoxCollider2D), typeof(ClickSelectBoxUI)).GetComponent<Button>();
        // Seven cells, each with a Count text child and a ClickSelectBoxItemW that holds its
        // index. They sit at x = -300 + 100 * i, from -300 for cell 0 to 300 for cell 6, inside
        // the 1000-wide view. Cell 1, the one tapped for soap and paste, is at -200.
        for (int i = 0; i < 7; i++)
        {
            goCells[i] = Make("Item" + i, goList, typeof(Image), typeof(BoxCollider2D));
            Make("Count", goCells[i], typeof(Text));
            var c = goCells[i].AddComponent<ClickSelectBoxItemW>();
            c.nIndex = i; c.ActiveRect = rtView;
            scList.Item[i] = goCells[i].GetComponent<Image>();
            goCells[i].transform.position = new Vector3(-300 + 100 * i, 0);
        }
        foreach (var go in new[] { scList.BT_Left.gameObject, scList.BT_Right.gameObject })
            go.GetComponent<ClickSelectBoxUI>().goViewBox = goList;
        scBath.go_SelectBoxItemList = goList;

        scBath.go_Soap = Make("Soap", scene, typeof(Image), typeof(BoxCollider2D), typeof(MoveSoap));
        scBath.go_Soap.tag = "Soap";
        scBath.go_ShowerGi = PlayButton("Shower", scene, G_Signal_Bath.BATH_PLAY.BP_SHOWER);
        scBath.go_ShowerGi.AddComponent<ObjectMouseCtr>();
        scBath.ImgShower[0] = Img("ShowerOff", scBath.go_ShowerGi);
        scBath.ImgShower[1] = Img("ShowerOn", scBath.go_ShowerGi);
        // The shower's start point. The first test expects it back at x 327, y -47, now with z
        // -99, after the shower is let go.
        scBath.go_ShowerGi.transform.position = new Vector3(327, -47);
        scBath.go_Towel = PlayButton("Towel", scene, G_Signal_Bath.BATH_PLAY.BP_TOWEL);
        scBath.go_Towel.AddComponent<ObjectMouseCtr>();
        scBath.go_Towel.tag = "Towel";
        scBath.ImgTowel[0] = Img("TowelOff", scBath.go_Towel);
        scBath.ImgTowel[1] = Img("TowelOn", scBath.go_Towel);
        scBath.go_GropWater = Make("Water", scene);
        scBath.go_GroupSoapFoam = Make("SoapFoam", scene);
        scBath.go_GropBodyWater = Make("BodyWater", scene);
        for (int i = 0; i < 3; i++)
        {
            goFoam[i] = Make("Foam" + i, scBath.go_GroupSoapFoam, typeof(Image), typeof(BoxCollider2D), typeof(CheckFoam));
            // Foam spots and body-water drops start fully transparent. The tests read their alpha,
            // colour and tag to see soaping, rinsing and drying.
            goFoam[i].GetComponent<Image>().color = new Color(0, 0, 0, 0);
            goBodyWater[i] = Make("Drop" + i, scBath.go_GropBodyWater, typeof(Image), typeof(BoxCollider2D), typeof(CheckBodyWater));
            goBodyWater[i].GetComponent<Image>().color = new Color(0, 0, 0, 0);
        }
        scBath.go_GroupShakeBodyWater = Make("ShakeWater", scene);
        // Five splash images go under the shake group before its CtrShakeBodyWater is added.
        for (int i = 0; i < 5; i++) Img("Splash" + i, scBath.go_GroupShakeBodyWater);
        scBath.go_GroupShakeBodyWater.AddComponent<CtrShakeBodyWater>();
        scBath.go_GroupSaltBox = Make("SaltBox", scene);
        // The salt box starts at x 470. The salt test expects it at 327 once the salt play has run
        // for 50 frames.
        scBath.go_GroupSaltBox.transform.position = new Vector3(470, -47);
        for (int i = 0; i < 3; i++)
        {
            goSalts[i] = Make("Salt" + i, scBath.go_GroupSaltBox, typeof(Image), typeof(BoxCollider2D), typeof(ClickSubItem));
            goSalts[i].GetComponent<ClickSubItem>().nIndex = i;
        }
        scBath.go_GroupBubble = Make("Bubbles", scene);
        var scBubble = scBath.go_GroupBubble.AddComponent<CtrBubble>();
        scBubble.goBubbleGroup = scBath.go_GroupBubble;
        // Eight bubble animators, handed to CtrBubble by index.
        for (int i = 0; i < 8; i++) scBubble.AniBubble[i] = Make("Bubble" + i, scBath.go_GroupBubble, typeof(Animator)).GetComponent<Animator>();
        scBath.ImgSelSalt = Img("SelSalt", scene);
        scBath.ImgBathWater = Img("BathWater", scene);
        scBath.ImgChgBathWater = Img("ChgBathWater", scene);
        scBath.go_ToothAndTapaste = Make("ToothAndPaste", scene);
        scBath.ImgTooth = Make("Tooth", scBath.go_ToothAndTapaste, typeof(Image), typeof(BoxCollider2D), typeof(ObjectMouseCtr)).GetComponent<Image>();
        scBath.ImgTpastBox = Make("PasteBox", scBath.go_ToothAndTapaste, typeof(Image), typeof(BoxCollider2D), typeof(ObjectMouseCtr)).GetComponent<Image>();
        scBath.ImgTpast = Img("Paste", scBath.go_ToothAndTapaste);
        Img("PasteTip", scBath.ImgTpast.gameObject);
        scBath.ImgToothFoam = Img("ToothFoam", scene);
        scBath.ImgToothCup = Make("Cup", scene, typeof(Image), typeof(BoxCollider2D), typeof(ClickSubItem)).GetComponent<Image>();
        // The cup uses ClickSubItem like the salts, with index 1.
        scBath.ImgToothCup.GetComponent<ClickSubItem>().nIndex = 1;
        scBath.AnitoothCup = Make("AniCup", scene, typeof(Animator)).GetComponent<Animator>();
        scBath.AnitoothSpit = Make("AniSpit", scene, typeof(Animator)).GetComponent<Animator>();
        // Two scent objects with indexes 0 and 1. The tooth test finds them through their
        // ActionScent.
        for (int i = 0; i < 2; i++) Make("Scent" + i, scene, typeof(Image)).AddComponent<ActionScent>().nIndex = i;
        Baby(scene);
        // The root is switched on only after every reference above is set, then one frame is run,
        // so the scripts see the whole room from their first frame.
        scene.SetActive(true);
        Host.Frame();
    }

    [Fact]
    public void SoapFoamsShowerWashesAndWetsTowelDriesAndLeftWaterIsShakenOff()
    {
        // Set before Room so the room starts from these values. Index 1 is the one the bath plays
        // change, for example from 11 to 6 once soap is chosen.
        Data.TypeByState = new[] { 0, 11, 0, 0, 0 };
        Room();
        Assert.Equal(G_Signal_Data.PLAY_TYPE.BATH, Data.ePlayType);
        Host.Tap(goSoapBT);
        Assert.True(scBath.cvs_SelectBox.gameObject.activeSelf);
        // Cell sprites are checked after one more frame. Cell 1 shows the blue soap, and tapping
        // it brings the soap out and closes the box.
        Host.Frame();
        Assert.Equal("soap_blue", goCells[1].GetComponent<Image>().sprite.name);
        Host.Tap(goCells[1]);
        Assert.True(scBath.go_Soap.activeSelf);
        Assert.False(scBath.cvs_SelectBox.gameObject.activeSelf);
        Host.Frame();
        Assert.Equal(6, Data.TypeByState[1]);
        // The soap follows the pointer: with the mouse at (40, -60), two frames later the soap
        // sits there with z -5.
        Input.mousePosition = new Vector3(40, -60);
        Host.Frames(2);
        Assert.Equal(new Vector3(40, -60, -5), scBath.go_Soap.transform.position);
        // Each foam spot gets ten soap contacts. After that all three carry the SoapFoam tag, and
        // spot 0 uses the foam sprite that matches the blue soap.
        foreach (var f in goFoam) for (int i = 0; i < 10; i++) Host.Trigger("Enter", scBath.go_Soap, f);
        Assert.All(goFoam, f => Assert.Equal("SoapFoam", f.tag));
        Assert.Equal("foam_blue", goFoam[0].GetComponent<Image>().sprite.name);

        // A press at (100, 100) and a drag to (0, 100) turn the shower on. Run(200) gives it time
        // to start its sound and put drops under the water group, where they are found by their
        // CheckShowerWater.
        Host.Mouse(scBath.go_ShowerGi, "OnMouseDown", new Vector3(100, 100));
        Host.Frames(2);
        Host.Mouse(scBath.go_ShowerGi, "OnMouseDrag", new Vector3(0, 100));
        Host.Run(200);
        Assert.True(scBath.Audio_ShowerWater.isPlaying);
        var drops = scBath.go_GropWater.GetComponentsInChildren<CheckShowerWater>().Select(c => c.gameObject).ToArray();
        Assert.NotEmpty(drops);
        // Drop 0 hits foam spot 0 ten times, then every body-water spot. After a frame the drop is
        // gone (Unity's == reports a destroyed object as null), spot 0 has lost its SoapFoam tag
        // and body-water spot 0 is opaque white.
        foreach (var d in drops.Take(1)) { for (int i = 0; i < 10; i++) Host.Trigger("Enter", d, goFoam[0]); }
        foreach (var w in goBodyWater) for (int i = 0; i < 10; i++) Host.Trigger("Enter", drops[0], w);
        Host.Frame();
        Assert.True(drops[0] == null);
        Assert.Equal("Untagged", goFoam[0].tag);
        Assert.Equal(Color.white, goBodyWater[0].GetComponent<Image>().color);
        // On release the shower goes back to its start point.
        Host.Mouse(scBath.go_ShowerGi, "OnMouseUp", new Vector3(0, 100));
        Host.Frame();
        Assert.Equal(new Vector3(327, -47, -99), scBath.go_ShowerGi.transform.localPosition);

        // The towel is held at (200, 120) and rubbed five times on foam spot 1 and on body-water
        // spot 1, which leaves both transparent.
        Host.Mouse(scBath.go_Towel, "OnMouseDown", new Vector3(200, 120));
        Host.Frames(2);
        for (int i = 0; i < 5; i++) { Host.Trigger("Enter", scBath.go_Towel, goFoam[1]); Host.Trigger("Enter", scBath.go_Towel, goBodyWater[1]); }
        Assert.Equal(0f, goFoam[1].GetComponent<Image>().color.a);
        Assert.Equal(0f, goBodyWater[1].GetComponent<Image>().color.a);
        Host.Mouse(scBath.go_Towel, "OnMouseUp", new Vector3(200, 120));
        Host.Frame();

        // Foam spot 2 was soaped but never washed or dried. Leaving for the tooth play makes the
        // baby shake: the splash group shows and that foam is transparent. After Run(1700) the
        // baby is back to normal.
        Host.Tap(goToothBT);
        Assert.Equal(G_Signal_Data.BABY_STATE.SHAKE, Data.eBabyState);
        Assert.True(scBath.go_GroupShakeBodyWater.activeSelf);
        Assert.Equal(0f, goFoam[2].GetComponent<Image>().color.a);
        Host.Run(1700);
        Assert.Equal(G_Signal_Data.BABY_STATE.NORMAL, Data.eBabyState);
        // Room adds no AudioSource to the shake group, so this passes only if its scripts add one
        // and play it.
        Assert.Contains(scBath.go_GroupShakeBodyWater.GetComponents<AudioSource>(), a => a.isPlaying);
    }

    [Fact]
    public void TeethAreBrushedWithAPasteThatIsUsedUpThenRinsed()
    {
        // One paste is put in nCount[0] of the TPASTE item, so the test can watch it being used
        // up.
        Data.TypeByState = new[] { 0, 11, 0, 0, 0 };
        Data.tItem[(int)G_ItemDef.TYPE.TPASTE].nCount[0] = 1;
        Room();
        // Tooth play first; then cell 2 shows the brush and switches the box to paste mode. Two
        // frames later cell 2 holds the red paste sprite.
        Host.Tap(goToothBT);
        Host.Frame();
        Host.Tap(goCells[2]);
        Assert.True(scBath.ImgTooth.gameObject.activeSelf);
        Assert.Equal(G_Signal_Bath.SELECTBOX_MODE.TPASTE, G_Signal_Bath.Instance.eSelectBoxMode);
        Host.Frames(2);
        Assert.Equal("tpaste_red_e", goCells[2].GetComponent<Image>().sprite.name);
        // Choosing cell 1 uses the paste: the count drops to 0 and Load reads back 0, so the use
        // is saved at once. The chosen paste is 1 and the paste box shows.
        Host.Tap(goCells[1]);
        Assert.Equal(0, Data.tItem[(int)G_ItemDef.TYPE.TPASTE].nCount[0]);
        Assert.True(G_SaveCtr.Instance.Load());
        Assert.Equal(0, Data.tItem[(int)G_ItemDef.TYPE.TPASTE].nCount[0]);
        Assert.Equal(1, G_Signal_Bath.Instance.nSelectTpaste);
        Assert.True(scBath.ImgTpastBox.gameObject.activeSelf);

        // Dragging the paste box from (0, 30) to (60, 30) hides it. After Run(1500) the brush
        // group is back at scale 1.
        Host.Drag(scBath.ImgTpastBox.gameObject, new Vector3(0, 30), new Vector3(60, 30));
        Assert.False(scBath.ImgTpastBox.gameObject.activeSelf);
        Host.Run(1500);
        Assert.Equal(1f, scBath.go_ToothAndTapaste.transform.localScale.x);
        var goBrush = scBath.ImgTooth.gameObject;
        // Three strokes, each from (200, -100) to (75, -20) and back with Run(300) after each
        // move, bring up the tooth foam and the scent state. They also take index 1 of TypeByState
        // from 11 into 6..7.
        for (int n = 0; n < 3; n++)
        {
            Host.Mouse(goBrush, "OnMouseDown", new Vector3(200, -100));
            Host.Mouse(goBrush, "OnMouseDrag", new Vector3(75, -20));
            Host.Run(300);
            Host.Mouse(goBrush, "OnMouseDrag", new Vector3(200, -100));
            Host.Run(300);
        }
        Assert.True(scBath.ImgToothFoam.gameObject.activeSelf);
        Assert.True(G_Signal_Bath.Instance.bScentState);
        Assert.InRange(Data.TypeByState[1], 6, 7);
        Host.Run(2000);
        // Host.Objects also holds objects without an ActionScent, so the nulls are skipped. At
        // least one scent must have grown above scale 0.
        Assert.Contains(Host.Objects.Select(o => o.GetComponent<ActionScent>()), a => a != null && a.transform.localScale.x > 0);
        // After Run(2500) the cup appears. Tapping it puts the brush away and ends the scent; then
        // the baby rinses and spits, and the play returns to BP_READY, read from ePlayStep by name
        // with Get.
        Host.Run(2500);
        Assert.True(scBath.ImgToothCup.gameObject.activeSelf);
        Host.Tap(scBath.ImgToothCup.gameObject);
        Assert.False(goBrush.activeSelf);
        Assert.False(G_Signal_Bath.Instance.bScentState);
        Host.Run(2700);
        Assert.Equal(G_Signal_Data.BABY_STATE.TOOTH_RINSING, Data.eBabyState);
        Host.Run(3200);
        Assert.True(scBath.AnitoothSpit.gameObject.activeSelf);
        Assert.Equal("AnitoothSpit", scBath.AnitoothSpit.strState);
        Host.Run(4000);
        Assert.Equal(G_Signal_Bath.BATH_PLAY.BP_READY, Get<G_Signal_Bath.BATH_PLAY>(scBath, "ePlayStep"));
    }

    [Fact]
    public void ASaltDroppedInTheTubBubblesAndColoursTheWaterAndTheBaby()
    {
        Data.TypeByState = new[] { 0, 11, 0, 0, 0 };
        Room();
        // Finds the baby's ProcessBaby by the object name Baby.
        var baby = Host.Objects.First(o => o.name == "Baby").GetComponent<ProcessBaby>();
        // Tapping the salt button and waiting 50 frames brings the salt box from x 470 to 327.
        Host.Tap(goSaltBT);
        Host.Frames(50);
        Assert.Equal(327f, scBath.go_GroupSaltBox.transform.position.x);
        // Each tuple is the salt index, the expected Data.nBabyColor and the expected tub sprite.
        // Salt 2 gives colour 2 and red water, salt 0 gives colour 4 and pink water, and salt 1
        // gives colour -1 and plain water.
        foreach (var (salt, colour, water) in new[] { (2, 2, "bath_red"), (0, 4, "bath_pink"), (1, -1, "bath_normal") })
        {
            // Before the third salt, the pink from salt 0 shows on the baby and index 1 of
            // TypeByState is 1.
            if (colour == -1)
            {
                Assert.Equal("baby_pink", Get<string>(baby, "strColorPathName"));
                Assert.Equal(1, Data.TypeByState[1]);
                // A play change keeps the tub's colour: a blue salt in the pink water leaves it plain.
                Host.Tap(goToothBT);
                Host.Frames(50);
                Host.Tap(goSaltBT);
                Host.Frames(50);
            }
            // A press on the box picks the salt and shows its image, and a drag to (0, 0) puts
            // that image there with z -8. After release and 20 frames the bubbles show and the
            // colour is set; after 60 more frames the tub sprite has changed and nSubStep is 1.
            Host.Mouse(goSalts[salt], "OnMouseDown", new Vector3(327, -47));
            Host.Frame();
            Assert.True(scBath.ImgSelSalt.gameObject.activeSelf);
            Host.Mouse(goSalts[salt], "OnMouseDrag", new Vector3(0, 0));
            Host.Frame();
            Assert.Equal(new Vector3(0, 0, -8), scBath.ImgSelSalt.transform.position);
            Host.Mouse(goSalts[salt], "OnMouseUp", new Vector3(0, 0));
            Host.Frames(20);
            Assert.True(scBath.go_GroupBubble.activeSelf);
            Assert.Equal(colour, Data.nBabyColor);
            Host.Frames(60);
            Assert.Equal(water, scBath.ImgBathWater.sprite.name);
            Assert.Equal(1, Get<int>(scBath, "nSubStep"));
        }
        // Setting 4 in memory and then loading gives -1 back, so the last salt's colour was saved
        // and Load overwrites the field.
        Data.nBabyColor = 4;
        Assert.True(G_SaveCtr.Instance.Load());
        Assert.Equal(-1, Data.nBabyColor);
    }
}
