/*
 * Plays hospital treatments on the parts the Hospital base builds. Prescription adds a
 * Process_Prescription wired to the chart, guide, select box and baby and sets its game type.
 * Treatment<T> builds only a baby and one treatment controller. Plasters plays an earlier plaster
 * visit and clears the scene. The tests tap, drag and report trigger contacts through Host, then
 * check the baby state in G_Signal_Data, the chart position, the signing and leaving flags in
 * G_Signal_Hospital, and which objects remain. Private steps of Process_Prescription are read and
 * set by reflection through Get, Set and Enum.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TreatmentTests : Hospital
{
    Process_Prescription scPresc;

    void Prescription(int nGameType)
    {
        Parts();
        var goPresc = Make("SecondPresc", scene);
        scPresc = goPresc.AddComponent<Process_Prescription>();
        scPresc.Ani_Check = Ani_Check; scPresc.scCtrChart = scChart; scPresc.goSelectBox = goSelectBox;
        scPresc.goHead = baby.cvs_Head.gameObject; scPresc.CtrGuid = scGuide;
        scPresc.goBabyHead = baby.cvs_Head.gameObject; scPresc.goBabyDiaper = baby.go_Body;
        scPresc.goBabyLeg_L = baby.go_Leg_L; scPresc.goBabyLeg_R = baby.go_Leg_R;
        // The prescription object is switched off while the scene wakes and back on afterwards, so
        // it wakes after every other part; its game type is set before the first frame runs.
        goPresc.SetActive(false);
        scene.SetActive(true);
        goPresc.SetActive(true);
        scPresc.SetGameType(nGameType);
        Host.Frame();
    }

    /// <summary>
    /// After Run(900) the chart shows sub-image 2 at (245, -100). The band button creates CtrBand
    /// with a CtrBandStep and opens the select box. Picking item 0, dragging the plaster to the
    /// belly and reporting their contact makes the baby VERY_HAPPY, destroys CtrBand and leaves
    /// ResultBand parented to the belly.
    /// </summary>
    [Fact]
    public void APrescribedPlasterRunsThenTheFacePageIsSignedAndTheVisitEnds()
    {
        Prescription(1);
        var goBelly = Make("Belly", scene, typeof(BoxCollider2D), typeof(CtrBelly));
        goBelly.transform.position = new Vector3(0, -80);
        Host.Run(900);
        Assert.True(scChart.goSubImg[2].activeSelf);
        Assert.Equal(new Vector3(245, -100), scChart.transform.position);
        Host.Tap(Button("PRESCRIT_BAND"));
        Host.Run(900);
        var goBand = Named("CtrBand");
        Assert.NotNull(goBand.GetComponent<CtrBandStep>());
        Assert.True(goSelectBox.activeSelf);

        Host.Run(600);
        Host.Tap(Item(0));
        Host.Run(700);
        var goPlaster = Named("Band");
        Drag(goPlaster, new Vector3(0, -80));
        Host.Trigger("Enter", goPlaster, goBelly);
        Host.Frames(2);
        Assert.Equal(G_Signal_Data.BABY_STATE.VERY_HAPPY, Data.eBabyState);
        Assert.True(goBand == null);
        Assert.Equal(goBelly.transform, Named("ResultBand").transform.parent);

        Until(() => goSign.activeSelf, 2000);
        Assert.True(scChart.goSubImg[10].activeSelf);
        // Signed while the chart still rises: the line rises with the chart.
        float fChartY = scChart.transform.position.y;
        Assert.True(fChartY < -200f);
        Sign(10);
        Host.Run(900);
        // The first sign point is held relative to the chart: with the chart at y = -250 it must
        // lie between -130 + 250 = 120 and -100 + 250 = 150.
        Assert.InRange(Get<Vector3[]>(goSign.GetComponent<CtrSign>(), "vSign")[0].y, -130f - fChartY, -100f - fChartY);
        Assert.False(G_Signal_Hospital.Instance.bEndSign);
        // The second stroke ends the signing, and the line holds the 10 + 12 = 22 points of both
        // strokes.
        Sign(12);
        Assert.True(G_Signal_Hospital.Instance.bEndSign);
        Assert.Equal(22, goSign.GetComponent<LineRenderer>().positionCount);
        Host.Run(900);
        // The chart drops to (245, -460); the leaving flag is set only after a further Run(3100).
        Assert.Equal(new Vector3(245, -460), scChart.transform.position);
        Assert.False(G_Signal_Hospital.Instance.bOutGame);
        Host.Run(3100);
        Assert.True(G_Signal_Hospital.Instance.bOutGame);
    }

    /// <summary>
    /// Rows are game types and columns are prescription buttons counted from PRESCRIT_BAND; type 2
    /// with the first button expects a happy face. Each case jumps to SELECT sub-step 3 by
    /// reflection, picks the button, runs one frame and reads bResultFaseHappy, then Host.Clear
    /// drops the scene so the next case builds anew.
    /// </summary>
    [Fact]
    public void TheFacePageFollowsTheGameTypesTable()
    {
        var happy = new[,] { { false, true, true, false }, { false, true, true, false }, { true, false, true, false }, { false, true, true, true } };
        for (int nType = 0; nType < 4; nType++)
            for (int nPresc = 0; nPresc < 4; nPresc++)
            {
                Prescription(nType);
                Set(scPresc, "eStep", Enum(scPresc, "STEP", "SELECT"));
                Set(scPresc, "nSubStep", 3);
                G_Signal_Hospital.Instance.eBT_Chart = G_Signal_Hospital.BT_CHART.PRESCRIT_BAND + nPresc;
                Host.Frame();
                Assert.Equal(happy[nType, nPresc], Get<bool>(scPresc, "bResultFaseHappy"));
                Host.Clear();
            }
    }

    /// <summary>
    /// eStep holds a private nested enum, so its value has to be parsed from that nested type by
    /// name.
    /// </summary>
    static object Enum(object o, string type, string name)
    {
        return System.Enum.Parse(o.GetType().GetNestedType(type, System.Reflection.BindingFlags.NonPublic), name);
    }

    // A shot or pill visit: the baby, and the treatment as the chart starts it.
    static GameObject Treatment<T>(string name) where T : Component
    {
        var scene = SceneRoot();
        Baby(scene);
        scene.SetActive(true);
        // The controller is created after the scene is active and outside its root, so it wakes at
        // once with the baby already in place.
        var go = new GameObject(name);
        go.AddComponent<T>();
        Host.Frame();
        return go;
    }

    // An earlier visit that ends with plasters: three stuck to the belly, each pressed and dragged
    // there and gone in that frame, so no release follows. The scene is then left; the signals stay.
    void Plasters()
    {
        Parts();
        var goBelly = Make("Belly", scene, typeof(BoxCollider2D), typeof(CtrBelly));
        goBelly.transform.position = new Vector3(0, -80);
        scene.SetActive(true);
        var sc = new GameObject("CtrBand").AddComponent<CtrBandStep>();
        // Game type 2 with the shared select box.
        sc.nRootGameType = 2; sc.goSelectBox = goSelectBox;
        Host.Run(700);
        Host.Tap(Item(0));
        Host.Run(700);
        // Copied to an array because each band is destroyed inside the loop.
        foreach (var goBand in Host.Objects.Where(o => o.name == "Band").ToArray())
        {
            Host.Mouse(goBand, "OnMouseDown", goBand.transform.position);
            Host.Frame();
            Host.Mouse(goBand, "OnMouseDrag", new Vector3(0, -80));
            Host.Trigger("Enter", goBand, goBelly);
            Host.Frames(2);
        }
        Assert.Equal(G_Signal_Data.BABY_STATE.VERY_HAPPY, Data.eBabyState);
        Host.Clear();
    }

    /// <summary>
    /// After the plaster visit the shot shows three bottle groups once Run(700) has passed. Tapping
    /// the first bottle must fill the syringe water with that bottle's sprite within 3000 ms.
    /// </summary>
    [Fact]
    public void AfterPlastersTheShotWaitsForATapAndFillsFromTheTappedBottle()
    {
        Plasters();
        Treatment<CtrSyrine>("CtrSyringe");
        // Bottles are captured before any frame runs, while all three are present.
        var bottles = Host.Objects.Where(o => o.name == "Bottle_Color").ToArray();
        Host.Run(700);
        Assert.Equal(3, Host.Objects.Count(o => o.name == "BottleGroup"));
        Host.Tap(bottles[0]);
        Until(() => Host.Objects.Any(o => o.name == "SyrineWater"), 3000);
        Assert.Equal(bottles[0].GetComponent<Image>().sprite, Named("SyrineWater").GetComponent<Image>().sprite);
    }

    /// <summary>
    /// After the plaster visit, a sleepy baby and a press on the second pill bottom, Run(5000)
    /// leaves both pills where they started, at (-300, -100) and (-200, -100).
    /// </summary>
    [Fact]
    public void AfterPlastersNoPillMovesBeforeItIsPressed()
    {
        Plasters();
        Data.eBabyState = G_Signal_Data.BABY_STATE.SLEEPY;
        Treatment<CtrPillStep>("CtrPill");
        Host.Tap(Host.Objects.Where(o => o.name == "pillbottom").ElementAt(1));
        Host.Run(5000);
        Assert.Equal(new Vector3(-300, -100), Named("Pill_01").transform.position);
        Assert.Equal(new Vector3(-200, -100), Named("Pill_02").transform.position);
    }

    [Fact]
    public void AShotShownAgainGivesItsThreeBottlesDifferentColours()
    {
        var goShot = Treatment<CtrSyrine>("CtrSyringe");
        for (int n = 0; n < 2; n++) { goShot.SetActive(false); goShot.SetActive(true); }
        // Skip(6) passes over the bottles of the first two showings, three each, so only the last
        // showing's three are compared.
        var colours = Host.Objects.Where(o => o.name == "Bottle_Color").Skip(6).Select(o => o.GetComponent<Image>().sprite.name);
        Assert.Equal(3, colours.Distinct().Count());
    }

    /// <summary>
    /// Tapping the third bottle leaves one bottle group after Run(700). The baby turns ANGRY within
    /// 7000 ms, then SLEEPY within 3000 ms more, NORMAL after Run(1100) and VERY_HAPPY after
    /// another, by which time the shot has destroyed its own object.
    /// </summary>
    [Fact]
    public void TheShotFillsFromTheChosenBottleInjectsAndRemovesItself()
    {
        var goShot = Treatment<CtrSyrine>("CtrSyringe");
        var bottles = Host.Objects.Where(o => o.name == "Bottle_Color").ToArray();
        Assert.Equal(3, bottles.Length);
        Host.Tap(bottles[2]);
        Host.Run(700);
        Assert.Single(Host.Objects, o => o.name == "BottleGroup");
        Until(() => Data.eBabyState == G_Signal_Data.BABY_STATE.ANGRY, 7000);
        Until(() => Data.eBabyState == G_Signal_Data.BABY_STATE.SLEEPY, 3000);
        Host.Run(1100);
        Assert.Equal(G_Signal_Data.BABY_STATE.NORMAL, Data.eBabyState);
        Host.Run(1100);
        Assert.Equal(G_Signal_Data.BABY_STATE.VERY_HAPPY, Data.eBabyState);
        Assert.True(goShot == null);
    }

    /// <summary>
    /// A drag that never touches the mouth sends pill 2 back to (-200, -100). The first pill given
    /// makes the baby EAT_FOOD3, and Run(4500) later it is SLEEPY again. After the second pill and
    /// Run(700) the pill controller is gone.
    /// </summary>
    [Fact]
    public void BothPillsAreGivenToASleepyBabyAndALostOneReturns()
    {
        Data.eBabyState = G_Signal_Data.BABY_STATE.SLEEPY;
        var goPills = Treatment<CtrPillStep>("CtrPill");
        Host.Tap(Host.Objects.Where(o => o.name == "pillbottom").ElementAt(1));
        Host.Run(5000);
        var goPill1 = Named("Pill_01");
        var goPill2 = Named("Pill_02");
        var goMouth = Named("PillMouse");
        Assert.Equal(new Vector3(-200, -100), goPill2.transform.position);

        Drag(goPill2, new Vector3(100, 100));
        Assert.Equal(new Vector3(-200, -100), goPill2.transform.position);
        // A pill pressed and dragged to the mouth, which the engine reports as the two meeting.
        void Give(GameObject goPill)
        {
            Host.Mouse(goPill, "OnMouseDown", goPill.transform.position);
            Host.Frame();
            Host.Mouse(goPill, "OnMouseDrag", new Vector3(0, 40));
            Host.Frame();
            // The pill follows the drag while keeping z at 10.
            Assert.Equal(new Vector3(0, 40, 10), goPill.transform.position);
            Host.Trigger("Enter", goPill, goMouth);
            Host.Frames(2);
            Assert.True(goPill == null);
        }
        Give(goPill1);
        Assert.Equal(G_Signal_Data.BABY_STATE.EAT_FOOD3, Data.eBabyState);

        Host.Run(4500);
        Assert.Equal(G_Signal_Data.BABY_STATE.SLEEPY, Data.eBabyState);
        Give(goPill2);
        Host.Run(700);
        Assert.True(goPills == null);
    }

    /// <summary>
    /// With game type 1 and item 1, each drag from (0, -100) to (130, -100) adds exactly one strip
    /// to the body, named bandage_bodyG_0001, then 0002, then 0003. Run(1100) after the third
    /// strip, the baby is VERY_HAPPY, the controller is gone and the body holds three children.
    /// </summary>
    [Fact]
    public void ThreeBandageStripsUnrollOntoTheBodyPart()
    {
        Parts();
        scene.SetActive(true);
        var goBandage = new GameObject("CtrBandage");
        var sc = goBandage.AddComponent<CtrBandage>();
        sc.nRootGameType = 1;
        sc.goBabyHead = baby.cvs_Head.gameObject; sc.goBabyDiaper = baby.go_Body; sc.goBabyLeg_L = baby.go_Leg_L; sc.goBabyLeg_R = baby.go_Leg_R;
        sc.goSelectBox = goSelectBox;
        Host.Run(700);
        Host.Tap(Item(1));
        for (int n = 0; n < 3; n++)
        {
            var goRoll = Named("SelBandage");
            Drag(goRoll, new Vector3(0, -100), new Vector3(130, -100));
            Assert.Single(baby.go_Body.GetComponentsInChildren<Image>(), i => i.sprite.name == "bandage_bodyG_000" + (n + 1));
        }
        Host.Run(1100);
        Assert.Equal(G_Signal_Data.BABY_STATE.VERY_HAPPY, Data.eBabyState);
        Assert.True(goBandage == null);
        Assert.Equal(3, baby.go_Body.transform.childCount);
    }
}
