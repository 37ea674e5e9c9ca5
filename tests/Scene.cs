using System;
using System.IO;
using System.Reflection;
using UnityEngine;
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
        foreach (var t in typeof(G_Signal_Data).Assembly.GetTypes())
        {
            var me = t.GetField("me", BindingFlags.Static | BindingFlags.NonPublic);
            if (me != null && me.FieldType == t) me.SetValue(null, null);
        }
        if (Directory.Exists("./SaveData/")) Directory.Delete("./SaveData/", true);
        Directory.CreateDirectory("./SaveData/");
    }

    public virtual void Dispose()
    {
        Assert.Empty(Host.Errors);
    }

    // An object under a parent, at a place, with the components given.
    protected static GameObject Make(string name, GameObject parent = null, Vector3? pos = null, params Type[] types)
    {
        var go = new GameObject(name);
        foreach (var t in types) go.AddComponent(t);
        if (parent != null) go.transform.parent = parent.transform;
        if (pos.HasValue) go.transform.position = pos.Value;
        return go;
    }

    protected static T Add<T>(string name, GameObject parent = null, Vector3? pos = null) where T : Component
    {
        var go = Make(name, parent, pos);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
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

    protected static G_Signal_Data Data { get { return G_Signal_Data.Instance; } }
    protected static G_Signal_Common Common { get { return G_Signal_Common.Instance; } }
}
