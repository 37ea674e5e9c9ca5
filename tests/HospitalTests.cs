/*
 * Tests for the hospital room, scene 9, and its four treatment games. Room builds the room on top
 * of Hospital's shared chart, guide, select box and baby. A game builder (Fever, Indigestion,
 * Bites or Xray) adds its objects to that game's group before the room is activated, so they exist
 * when the room first runs. Each game test then walks the same path: find the illness, answer the
 * chart pages with the CHART button, treat, watch the baby become SLEEPY and the prescription
 * open. The prescription reports the game as nRootGameType 0 to 3. The leave tests check that
 * every way out loads level 1 and puts back the avatar the room cleared.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HospitalTests : Hospital
{
    /// <summary>
    /// Set by Room and read by the tests; the game fields below are set by their builders.
    /// </summary>
    Process_Hospital scHospital;
    GameObject goOut, goPresc;
    GameObject[] goMenu = new GameObject[4];

    // The hospital room (scene 9): the menu, the game groups, the way out and the prescription
    // that each game opens; the game's own objects are added by its test before the room wakes.
    void Room(System.Action<GameObject[]> game = null)
    {
        Parts();
        // Process_Hospital is given the root's AudioSource as its music player.
        var goRoot = Make("Hospital", scene, typeof(AudioSource));
        scHospital = goRoot.AddComponent<Process_Hospital>();
        scHospital.Audio_BGM = goRoot.GetComponent<AudioSource>();
        scHospital.goRootMenu = Make("RootMenu", scene);
        for (int i = 0; i < 4; i++)
        {
            goMenu[i] = Make("Menu" + i, scHospital.goRootMenu, typeof(BoxCollider2D), typeof(ClickHospitalBT));
            // The menu buttons are ROOT_MENU_0 plus i, so button i opens game group i.
            goMenu[i].GetComponent<ClickHospitalBT>().eBT = G_Signal_Hospital.BT_HOSPITAL.ROOT_MENU_0 + i;
            scHospital.goGameGroup[i] = Make("GameGroup" + i, scene);
            scHospital.goGameGroup[i].SetActive(false);
        }
        goOut = Make("BT_Out", scene, typeof(BoxCollider2D), typeof(ClickOutGame));
        goPresc = Make("SecondPresc", scene);
        // The prescription's references point at the shared chart, guide, select box and baby
        // parts. Its group starts inactive and is expected to be shown when a game ends.
        var sc = Make("Prescription", goPresc).AddComponent<Process_Prescription>();
        sc.Ani_Check = Ani_Check; sc.scCtrChart = scChart; sc.goSelectBox = goSelectBox; sc.CtrGuid = scGuide;
        sc.goHead = sc.goBabyHead = baby.cvs_Head.gameObject; sc.goBabyDiaper = baby.go_Body;
        sc.goBabyLeg_L = baby.go_Leg_L; sc.goBabyLeg_R = baby.go_Leg_R;
        goPresc.SetActive(false);
        // The game's objects must be added before the scene is activated and the first frame runs.
        if (game != null) game(scHospital.goGameGroup);
        scene.SetActive(true);
        Host.Frame();
    }

    /// <summary>
    /// Leaving must load level 1 and give back the avatar the room replaced.
    /// </summary>
    void Leaves(int[] avatar)
    {
        Assert.Equal(1, Application.nLoadedLevel);
        Assert.Equal(avatar, Data.BabyAvatar);
    }

    [Fact]
    public void TheMenuOpensAGameAndEachWayOutRestoresTheAvatarAndGoesHome()
    {
        Data.BabyAvatar = new[] { 2, 3 };
        Room();
        // On entry the room clears the avatar to {0,0} and sets the mood to ANGRY.
        Assert.Equal(new[] { 0, 0 }, Data.BabyAvatar);
        Assert.Equal(G_Signal_Data.BABY_STATE.ANGRY, Data.eBabyState);
        Assert.True(scHospital.goRootMenu.activeSelf);
        Host.Tap(goMenu[2]);
        Assert.True(scHospital.goGameGroup[2].activeSelf);
        Assert.False(scHospital.goRootMenu.activeSelf);
        int shown = InterstitialAd.nShown;
        // Deactivating the open game stands for its end. That leads home with the avatar restored
        // and shows one more interstitial ad.
        scHospital.goGameGroup[2].SetActive(false);
        Host.Frame();
        Leaves(new[] { 2, 3 });
        Assert.True(InterstitialAd.nShown > shown);

        // The other ways out are the out button, two Escapes and the bOutGame signal. Each round
        // clears the Host and builds a new room so the rounds do not affect one another.
        foreach (var leave in new System.Action[] {
            () => Host.Tap(goOut),
            () => { Host.Press(KeyCode.Escape); Host.Frame(); Host.Press(KeyCode.Escape); Host.Frames(2); },
            () => { G_Signal_Hospital.Instance.bOutGame = true; Host.Frame(); } })
        {
            Host.Clear();
            Application.nLoadedLevel = -1;
            Data.BabyAvatar = new[] { 4, 5 };
            Room();
            leave();
            Leaves(new[] { 4, 5 });
        }
    }

    Process_TMM scTMM;
    GameObject goForehead;

    /// <summary>
    /// The thermometer game sits in group 0, and its forehead check point is placed on the baby's
    /// head.
    /// </summary>
    void Fever(GameObject[] groups)
    {
        var goTMMRoot = Make("TMM", groups[0]);
        scTMM = goTMMRoot.AddComponent<Process_TMM>();
        scTMM.goTMM = Make("Thermometer", goTMMRoot, typeof(Image), typeof(BoxCollider2D), typeof(ObjectMouseCtr));
        scTMM.goRedBar = Make("RedBar", scTMM.goTMM, typeof(Image));
        scTMM.scCtrChart = scChart; scTMM.Ani_Check = Ani_Check; scTMM.goSelectBox = goSelectBox;
        scTMM.goBabyHaed = baby.cvs_Head.gameObject; scTMM.goSecondPresc = goPresc; scTMM.CtrGuid = scGuide;
        goForehead = Make("CheckPoint", baby.cvs_Head.gameObject, typeof(BoxCollider2D), typeof(CheckPoint_TMM));
    }

    [Fact]
    public void FeverIsMeasuredChartedPaddedAndBinnedThenPrescribed()
    {
        Room(Fever);
        Host.Tap(goMenu[0]);
        Host.Frame();
        Assert.True(scTMM.goTMM.activeSelf);
        bool bBadFace = false;
        // Each frame also sleeps 10 ms, so the 240 frames span at least 2.4 s of real time.
        // BadFace may show only for a moment, so it is looked for on every frame.
        for (int i = 0; i < 240; i++)
        {
            Host.Mouse(goForehead, "OnMouseOver", new Vector3(0, 130));
            Host.Frame();
            System.Threading.Thread.Sleep(10);
            bBadFace |= Host.Objects.Any(o => o.name == "BadFace");
        }
        // The full red bar ends the measuring. About 1.1 s later the fever spot appears, tagged
        // Fever, and 0.8 s after that the TMM chart page is shown.
        Assert.Equal(1f, scTMM.goRedBar.transform.localScale.y, 3);
        Assert.True(bBadFace);
        Host.Run(1100);
        var goFever = Named("fever");
        Assert.Equal("Fever", goFever.tag);
        Host.Run(800);
        Assert.True(scChart.goSubImg[(int)CtrChart.CHART_TYPE.TMM].activeSelf);
        Host.Tap(Button("CHART"));
        // CHART plays the check animation. Its state name is read through strState.
        Assert.Equal("AniCheck", Ani_Check.strState);
        Host.Run(2800);
        Assert.True(scChart.goSubImg[(int)CtrChart.CHART_TYPE.PAD_SELECT].activeSelf);
        Host.Tap(Button("CHART"));
        Host.Run(600);
        Assert.True(goSelectBox.activeSelf);

        // Item 1 is tapped at (280,0) and creates the pad. When the pad's trigger enters the fever
        // spot, the pad becomes the spot's child.
        Host.Tap(Item(1), new Vector3(280, 0));
        var goPad = Named("Pad");
        Host.Trigger("Enter", goPad, goFever);
        Host.Frame();
        Assert.Equal(goFever.transform, goPad.transform.parent);
        // 2.7 s later the baby is SLEEPY and the spot has faded to alpha 0 or below. 0.8 s after
        // that a Bin appears at (270,-130).
        Host.Run(2700);
        Assert.Equal(G_Signal_Data.BABY_STATE.SLEEPY, Data.eBabyState);
        Assert.True(goFever.GetComponent<Image>().color.a <= 0f);
        Host.Run(800);
        var goBin = Named("Bin");
        Assert.Equal(new Vector3(270, -130), goBin.transform.position);
        // Once the pad is picked up it is tagged Tissue. Dropping it on the bin destroys it within
        // 1.6 s, and the prescription then opens for game 0.
        Host.Mouse(goPad, "OnMouseDown", goPad.transform.position);
        Host.Mouse(goPad, "OnMouseDrag", new Vector3(270, -100));
        Host.Frame();
        Assert.Equal("Tissue", goPad.tag);
        Host.Trigger("Enter", goPad, goBin);
        Host.Mouse(goPad, "OnMouseUp", new Vector3(270, -100));
        Host.Run(1600);
        Assert.True(goPad == null);
        Until(() => goPresc.activeSelf, 4000);
        Assert.Equal(0, Get<int>(goPresc.GetComponentInChildren<Process_Prescription>(), "nRootGameType"));
        // The spot shown again for another round is at full colour.
        goFever.SetActive(false);
        goFever.SetActive(true);
        Assert.Equal(1f, goFever.GetComponent<Image>().color.a);
    }

    Process_STS scSTS;

    /// <summary>
    /// Only the game script is built for indigestion; its Belly, STS, germs and spray are looked up
    /// by name after the game has created them.
    /// </summary>
    void Indigestion(GameObject[] groups)
    {
        scSTS = Make("STS_Game", groups[1]).AddComponent<Process_STS>();
        scSTS.scCtrChart = scChart; scSTS.Ani_Check = Ani_Check; scSTS.goSecondPresc = goPresc; scSTS.CtrGuid = scGuide;
    }

    [Fact]
    public void IndigestionIsHeardChartedSprayedAwayAndPrescribed()
    {
        Room(Indigestion);
        Host.Tap(goMenu[1]);
        Host.Frame();
        var goBelly = Named("Belly");
        // The stethoscope touching the belly starts the pulses. Frames run, 10 ms apart and at
        // most 400 of them, until the belly hides. Meanwhile the largest number of pulses present
        // at once must stay between 2 and 5.
        Host.Trigger("Enter", Named("STS"), goBelly);
        Host.Frame();
        int nPulses = 0;
        for (int i = 0; i < 400 && goBelly.activeSelf; i++)
        {
            Host.Frame();
            System.Threading.Thread.Sleep(10);
            nPulses = System.Math.Max(nPulses, goBelly.transform.childCount);
        }
        Assert.False(goBelly.activeSelf);
        Assert.InRange(nPulses, 2, 5);
        Host.Run(800);
        Assert.True(scChart.goSubImg[6].activeSelf);
        Host.Tap(Button("CHART"));
        Host.Run(2200);
        // 2.2 s after CHART there are five Bacteria. Holding the spray shows its gas.
        var germs = Host.Objects.Where(o => o.name == "Bacteria").ToArray();
        Assert.Equal(5, germs.Length);
        var goSpray = Named("Spay");
        Host.Mouse(goSpray, "OnMouseDown", new Vector3(0, 0));
        var goGas = Named("SpayGas");
        Assert.True(goGas.activeSelf);
        // Each round gives every germ two Stay contacts and then waits 0.75 s. No germ may be gone
        // at the start of any of the three rounds; all are gone 1.3 s after the spray is released.
        for (int n = 0; n < 3; n++)
        {
            Assert.All(germs, g => Assert.False(g == null));
            foreach (var g in germs) { Host.Trigger("Stay", goGas, g); Host.Trigger("Stay", goGas, g); }
            Host.Run(750);
        }
        Host.Mouse(goSpray, "OnMouseUp", new Vector3(0, 0));
        Host.Run(1300);
        Assert.All(germs, g => Assert.True(g == null));
        Host.Frame();
        Assert.Contains(Host.Objects, o => o.name == "FireEffect");
        // After the fire effect, 4.7 s later, the baby is SLEEPY. The prescription then opens for
        // game 1 and chart page 7 is shown.
        Host.Run(4700);
        Assert.Equal(G_Signal_Data.BABY_STATE.SLEEPY, Data.eBabyState);
        Until(() => goPresc.activeSelf, 4000);
        Assert.Equal(1, Get<int>(goPresc.GetComponentInChildren<Process_Prescription>(), "nRootGameType"));
        Assert.True(scChart.goSubImg[7].activeSelf);
    }

    [Fact]
    public void ABellyHeardAgainPulsesFiveTimesAgain()
    {
        // A bare belly with no parent and no game, to check CtrBelly alone.
        var goBelly = Make("Belly", null, typeof(BoxCollider2D), typeof(CtrBelly));
        var goSTS = Make("STS", null, typeof(BoxCollider2D));
        goSTS.tag = "STS";
        // The belly is shown again and heard again. Its red points are collected as a set until it
        // hides, and each pass must produce exactly five distinct points, so a second hearing
        // starts counting from zero.
        for (int n = 0; n < 2; n++)
        {
            goBelly.SetActive(true);
            Host.Trigger("Enter", goSTS, goBelly);
            var pulses = new System.Collections.Generic.HashSet<GameObject>();
            Until(() => { pulses.UnionWith(goBelly.GetComponentsInChildren<CtrRedPoint>().Select(c => c.gameObject)); return !goBelly.activeSelf; }, 6000);
            Assert.Equal(5, pulses.Count);
        }
    }

    Process_MG scMG;

    // The bites sit on the baby's head, outside the game's group, as the lens finds them there.
    void Bites(GameObject[] groups)
    {
        var goMGRoot = Make("MG_Game", groups[2]);
        scMG = goMGRoot.AddComponent<Process_MG>();
        scMG.scCtrChart = scChart; scMG.Ani_Check = Ani_Check; scMG.goSelectBox = goSelectBox;
        scMG.goSecondPresc = goPresc; scMG.CtrGuid = scGuide; scMG.RootObj = goMGRoot;
        scMG.goMG = Make("Lens", goMGRoot, typeof(Image), typeof(BoxCollider2D), typeof(ObjectMouseCtr));
        scMG.goMG.tag = "MG";
        scMG.goOintment = Make("Ointment", goMGRoot, typeof(Image), typeof(BoxCollider2D));
        scMG.goOintment.tag = "Ointment";
        // Eleven bites are spread 20 apart along y = -50, from x = -100 to x = 100, with only a
        // few enabled by the game.
        for (int i = 0; i < 11; i++)
        {
            var go = Make("Bitten" + i, baby.cvs_Head.gameObject, typeof(Image), typeof(CircleCollider2D), typeof(CtrBitten));
            go.transform.position = new Vector3(-100 + 20 * i, -50);
            scMG.ImgGroup_Bitten[i] = go.GetComponent<Image>();
        }
    }

    [Fact]
    public void BitesAreFoundChartedAnointedWipedAndPrescribed()
    {
        Room(Bites);
        Host.Tap(goMenu[2]);
        // Tapping the menu enables exactly three bites.
        var bites = scMG.ImgGroup_Bitten.Where(i => i.GetComponent<CtrBitten>().bEnable).Select(i => i.gameObject).ToArray();
        Assert.Equal(3, bites.Length);
        Host.Frame();
        // The lens touching a bite turns it red. 1.8 s later all three count as viewed and the
        // lens is hidden.
        foreach (var b in bites) { Host.Trigger("Enter", scMG.goMG, b); Host.Frame(); }
        Assert.Equal(Color.red, bites[0].GetComponent<Image>().color);
        Host.Run(1800);
        Assert.Equal(3, G_Signal_Hospital.Instance.nViewBitten);
        Assert.False(scMG.goMG.activeSelf);
        Host.Run(800);
        // The bite game answers two chart pages, 0 and then 1, before the ointment appears.
        Assert.True(scChart.goSubImg[0].activeSelf);
        Host.Tap(Button("CHART"));
        Host.Run(2800);
        Assert.True(scChart.goSubImg[1].activeSelf);
        Host.Tap(Button("CHART"));
        Host.Run(800);
        Assert.True(scMG.goOintment.activeSelf);

        foreach (var b in bites)
        {
            // Each bite gets the ointment and then 0.4 s to take it, so all three are counted.
            Host.Trigger("Enter", scMG.goOintment, b);
            Host.Run(400);
        }
        Assert.Equal(3, G_Signal_Hospital.Instance.nViewOintment);
        Host.Frame();
        var goSwab = Named("Cottonswab");
        // 52 swab contacts per bite are enough to wipe it, and each wiped bite is expected at
        // scale 0.3. The baby becomes SLEEPY and the prescription opens for game 2.
        foreach (var b in bites)
            for (int i = 0; i < 52; i++) Host.Trigger("Stay", goSwab, b);
        Host.Frame();
        Assert.Equal(G_Signal_Data.BABY_STATE.SLEEPY, Data.eBabyState);
        Assert.All(bites, b => Assert.Equal(0.3f, b.transform.localScale.x));
        Until(() => goPresc.activeSelf, 5000);
        Assert.Equal(2, Get<int>(goPresc.GetComponentInChildren<Process_Prescription>(), "nRootGameType"));
    }

    [Fact]
    public void ABiteGamePlayedAgainTracksTheHeadFromEachBitesOwnPlace()
    {
        Room(Bites);
        // Only the press is sent, so the game starts without the tap's other effects. The bites'
        // positions are read between the frames, before the game's Start runs.
        Host.Mouse(goMenu[2], "OnMouseDown", Vector3.zero);
        Host.Frame();
        // The game's Start, in the next frame, finds the bites where they are now.
        var placed = scMG.ImgGroup_Bitten.Select(i => i.transform.position).ToArray();
        Host.Frame();
        var first = scMG.ImgGroup_Bitten.Select(i => i.GetComponent<CtrBitten>().bEnable).ToArray();
        // Played again until a bite the first pick left out comes up among the five that follow the head.
        for (int n = 0; n < 100 && !Enumerable.Range(0, 5).Any(i => !first[i] && scMG.ImgGroup_Bitten[i].GetComponent<CtrBitten>().bEnable); n++)
        {
            // Toggling the game restarts it with a new pick of bites, at most 100 times. The loop
            // stops once some bite among the first five is enabled that the first pick left out.
            scMG.gameObject.SetActive(false);
            scMG.gameObject.SetActive(true);
        }
        // A press far to the left turns the head to 1. Every enabled bite among the first five
        // must then sit 9 left of its own recorded place, including a bite enabled only on a later
        // play.
        Host.Mouse(baby.gameObject, "OnMouseDown", new Vector3(-300, 0));
        Host.Frames(3);
        Assert.Equal(1, Common.nHeadState);
        for (int i = 0; i < 5; i++)
            if (scMG.ImgGroup_Bitten[i].GetComponent<CtrBitten>().bEnable)
                Assert.Equal(new Vector3(placed[i].x - 9, placed[i].y), scMG.ImgGroup_Bitten[i].transform.position);
    }

    Process_X_Ray scXray;

    /// <summary>
    /// The X-ray game sits in group 3; its hurt spot, bones and targets are looked up by name after
    /// the game has created them.
    /// </summary>
    void Xray(GameObject[] groups)
    {
        var goRoot = Make("XRay_Game", groups[3]);
        scXray = goRoot.AddComponent<Process_X_Ray>();
        scXray.scCtrChart = scChart; scXray.Ani_Check = Ani_Check; scXray.goSecondPresc = goPresc; scXray.CtrGuid = scGuide;
        scXray.goXrayGroup = Make("XrayGroup", goRoot, typeof(Image));
        scXray.goXrayBG = Make("XrayBG", goRoot, typeof(Image));
        scXray.goTrigger = Make("XrayTrigger", goRoot, typeof(BoxCollider2D), typeof(CtrXrayTrigger));
        scXray.goTrigger.tag = "Xray";
    }

    [Fact]
    public void TheXrayFindsTheHurtTheBonesAreSetAndTheBandagePlaceFollows()
    {
        Room(Xray);
        Host.Tap(goMenu[3]);
        Host.Frames(2);
        var goHurt = Named("Hurt");
        Host.Mouse(scXray.goTrigger, "OnMouseDown", new Vector3(-300, 0));
        Host.Frame();
        // Tapping the trigger moves the X-ray view to the tap, and the group's z becomes 90.
        Host.Tap(scXray.goTrigger, new Vector3(-300, 0));
        Assert.Equal(new Vector3(-300, 0, 90), scXray.goXrayGroup.transform.position);
        Host.Mouse(scXray.goTrigger, "OnMouseDown", goHurt.transform.position);
        Host.Frame();
        // Ending a drag on the hurt spot centres the view on it. 2.4 s later the view is hidden
        // and chart page 8 is shown.
        Host.Trigger("Enter", scXray.goTrigger, goHurt);
        Host.Mouse(scXray.goTrigger, "OnMouseUp", goHurt.transform.position);
        Host.Frame();
        Assert.Equal(goHurt.transform.position, scXray.goXrayGroup.transform.position);
        Host.Run(2400);
        Assert.False(scXray.goXrayGroup.activeSelf);
        Assert.True(scChart.goSubImg[8].activeSelf);
        Host.Tap(Button("CHART"));
        Host.Run(2900);
        var pieces = Host.Objects.Where(o => o.name == "BonePice").ToArray();
        var targets = Host.Objects.Where(o => o.name == "BoneTarget").ToArray();
        Assert.Equal(3, pieces.Length);
        // Each bone piece belongs to the target at its nIndex. It is dragged there, touches it and
        // is released, and it must then sit exactly on the target.
        foreach (var goPiece in pieces)
        {
            var goTarget = targets[goPiece.GetComponent<CtrBonePice>().nIndex];
            Host.Mouse(goPiece, "OnMouseDown", goPiece.transform.position);
            Host.Mouse(goPiece, "OnMouseDrag", goTarget.transform.position);
            Host.Frame();
            Host.Trigger("Enter", goPiece, goTarget);
            Host.Mouse(goPiece, "OnMouseUp", goTarget.transform.position);
            Host.Frame();
            Assert.Equal(goTarget.transform.position, goPiece.transform.position);
        }
        Assert.Equal(3, G_Signal_Hospital.Instance.nBoneSucessCount);
        Host.Run(1100);
        Assert.Contains(Host.Objects, o => o.name == "FireEffect");
        Until(() => Data.eBabyState == G_Signal_Data.BABY_STATE.SLEEPY, 8000);
        Until(() => goPresc.activeSelf, 4000);
        var scPresc = goPresc.GetComponentInChildren<Process_Prescription>();
        Assert.Equal(3, Get<int>(scPresc, "nRootGameType"));
        // The bandage place comes from the hurt position: 1 and 4 give 0, 2 and 5 give 1, 3 gives
        // 2, 6 gives 3, and 0 gives -1. For example, hurt position 5 expects nBandagePos 1.
        int[] place = { -1, 0, 1, 2, 0, 1, 3 };
        Assert.Equal(place[goHurt.GetComponent<CtrXray_Hurt>().GetHurtPos()], Get<int>(scPresc, "nBandagePos"));
        Assert.True(goHurt.GetComponent<CtrXray_Hurt>().bSecondPresc);
    }
}
