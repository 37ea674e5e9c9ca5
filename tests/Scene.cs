using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's singletons are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine's part for the tests: a fresh game, objects built as a scene would, and access to the
// scripts' protected state.
public abstract class Scene : IDisposable
{
    protected Scene()
    {
        Host.Clear();
        Host.Errors.Clear();
        Application.nLoadedLevel = -1;
        foreach (var t in typeof(G_Signal_Data).Assembly.GetTypes().Concat(typeof(GoogleMobileAds.Api.RewardBasedVideoAd).Assembly.GetTypes()))
        {
            // The singletons, and the store the purchase manager holds, start anew.
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if ((f.Name == "me" && f.FieldType == t) || f.Name.StartsWith("m_Store")) f.SetValue(null, null);
        }
        if (Directory.Exists("./SaveData/")) Directory.Delete("./SaveData/", true);
        Directory.CreateDirectory("./SaveData/");
    }

    // A full save set, as the home screen leaves it, so that a load reads back what a room saved.
    protected static void Saved()
    {
        G_SaveCtr.Instance.Save_ItemData();
        G_SaveCtr.Instance.Save_BabyState();
        G_SaveCtr.Instance.Save_Avatar();
        G_SaveCtr.Instance.Save_CoinData();
        G_SaveCtr.Instance.Save_BabyColor();
    }

    // A new start of the game: the data held is gone and must come back from the save.
    protected static void NewStart()
    {
        typeof(G_Signal_Data).GetField("me", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }

    public virtual void Dispose()
    {
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    // A scene root, off until it is wired, as the engine wakes a loaded scene.
    protected static GameObject SceneRoot()
    {
        var go = new GameObject("Scene");
        go.SetActive(false);
        return go;
    }
    protected static GameObject Make(string name, GameObject parent, params Type[] types) { return HomeScene.Make(name, parent, types); }

    // Runs frames in real time until the condition holds, at most nMax ms.
    protected static void Until(Func<bool> condition, int nMax = 15000)
    {
        DateTime end = DateTime.Now.AddMilliseconds(nMax);
        while (!condition() && DateTime.Now < end) { Host.Frame(); System.Threading.Thread.Sleep(10); }
        Assert.True(condition());
    }

    protected static FieldInfo Field(object o, string name)
    {
        for (var t = o.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f;
        }
        throw new MissingFieldException(o.GetType().Name, name);
    }
    protected static T Get<T>(object o, string name) { return (T)Field(o, name).GetValue(o); }
    protected static void Set(object o, string name, object value) { Field(o, name).SetValue(o, value); }

    // The baby as every room holds it: head, body, arms, legs, face parts, hat, accessory and the
    // head-shake animation, whose renderer shows a frame sprite as the animation would.
    protected static ProcessBaby Baby(GameObject parent = null)
    {
        var go = Make("Baby", parent, typeof(BoxCollider2D));
        go.SetActive(false);
        var b = go.AddComponent<ProcessBaby>();
        b.cvs_Head = Make("Head", go, typeof(Canvas), typeof(Image)).GetComponent<Canvas>();
        b.go_Body = Make("Body", go, typeof(Image));
        b.cvs_Arm_L = Make("ArmL", go, typeof(Canvas), typeof(Image)).GetComponent<Canvas>();
        b.cvs_Arm_R = Make("ArmR", go, typeof(Canvas), typeof(Image)).GetComponent<Canvas>();
        b.go_Leg_L = Make("LegL", go, typeof(Image));
        b.go_Leg_R = Make("LegR", go, typeof(Image));
        b.go_Mouse = Make("Mouth", b.cvs_Head.gameObject, typeof(SpriteRenderer));
        b.go_Eye_L = Make("EyeL", b.cvs_Head.gameObject, typeof(Image));
        b.go_Eye_R = Make("EyeR", b.cvs_Head.gameObject, typeof(Image));
        b.go_EyePoint_L = Make("EyePointL", b.go_Eye_L, typeof(Image));
        b.go_EyePoint_R = Make("EyePointR", b.go_Eye_R, typeof(Image));
        b.go_EyeLid_L = Make("EyeLidL", b.cvs_Head.gameObject, typeof(Image));
        b.go_EyeLid_R = Make("EyeLidR", b.cvs_Head.gameObject, typeof(Image));
        b.go_Hat = Make("Hat", b.cvs_Head.gameObject, typeof(Image));
        b.go_Acc = Make("Acc", b.cvs_Head.gameObject, typeof(Image));
        b.Ani_HeadShake = Make("HeadShake", b.cvs_Head.gameObject, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>();
        b.Ani_HeadShake.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("baby/head_shake/head_shake_0001");
        go.SetActive(true);
        return b;
    }

    protected static G_Signal_Data Data { get { return G_Signal_Data.Instance; } }
    protected static G_Signal_Common Common { get { return G_Signal_Common.Instance; } }
}
