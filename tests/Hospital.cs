using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The hospital's shared parts as scene 9 holds them: the chart with its pages, sign area and
// buttons, the check animation, the hint guide, and the item select box.
public abstract class Hospital : Scene
{
    protected GameObject scene, goSelectBox, goSign;
    protected CtrChart scChart;
    protected Animator Ani_Check;
    protected Process_Guide_Hospital scGuide;
    protected ProcessBaby baby;

    protected static GameObject Named(string name) { return Host.Objects.Last(o => o.name == name); }

    protected void Parts()
    {
        scene = SceneRoot();
        baby = Baby(scene);
        var goChart = Make("Chart", scene);
        scChart = goChart.AddComponent<CtrChart>();
        for (int i = 0; i < 11; i++) scChart.goSubImg[i] = Make("Page" + i, goChart, typeof(Image));
        string[] bts = { "PRESCRIT_BAND", "PRESCRIT_SYRINGE", "PRESCRIT_PILL", "PRESCRIT_BANDAGE", "CHART" };
        foreach (var bt in bts)
        {
            var go = Make("BT_" + bt, bt == "CHART" ? goChart : scChart.goSubImg[2], typeof(BoxCollider2D), typeof(ClickBT_Chart));
            go.GetComponent<ClickBT_Chart>().eBT = (G_Signal_Hospital.BT_CHART)System.Enum.Parse(typeof(G_Signal_Hospital.BT_CHART), bt);
        }
        goSign = Make("Sign", goChart, typeof(LineRenderer), typeof(BoxCollider2D));
        goSign.AddComponent<CtrSign>().goChart = goChart;
        scChart.goCtrSign = goSign;
        Ani_Check = Make("AniCheck", scene, typeof(Animator)).GetComponent<Animator>();
        scGuide = Make("Guide", scene).AddComponent<Process_Guide_Hospital>();
        scGuide.goAniGuide = Make("AniGuide", scene, typeof(SpriteRenderer));
        scGuide.ImgGuide = Make("ImgGuide", scene, typeof(Image)).GetComponent<Image>();
        goSelectBox = Make("SelectBox", scene, typeof(Image));
        for (int i = 0; i < 3; i++)
        {
            var go = Make("Item" + i, goSelectBox, typeof(Image), typeof(BoxCollider2D), typeof(ClickSelectBoxItem));
            go.GetComponent<ClickSelectBoxItem>().nIndex = i;
        }
        goSelectBox.SetActive(false);
    }

    protected GameObject Item(int i) { return goSelectBox.transform.GetChild(i).gameObject; }
    protected static GameObject Button(string bt) { return Named("BT_" + bt); }

    // A press on an object, a drag through the points with a frame after each, and the release.
    protected static void Drag(GameObject go, params Vector3[] points) { Host.Drag(go, points); }

    // Signs: the pointer passes over the sign area through n points, then lets go.
    protected void Sign(int n)
    {
        for (int i = 0; i < n; i++) { Host.Mouse(goSign, "OnMouseOver", new Vector3(200 + i * 3, -100 + i % 5)); Host.Frame(); }
        Host.Mouse(goSign, "OnMouseUp", new Vector3(260, -100));
        Host.Frame();
    }
}
