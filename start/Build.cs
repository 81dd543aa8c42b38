using System;
using UnityEngine;
using UnityEngine.UI;

// Small helpers the scene builders share: make an object, add components, make a text.
public static partial class Scenes
{
    // Registers every scene's builder with the engine stand-in (the host's part).
    public static void RegisterAll()
    {
        Host.RegisterScene("Title", Title);
        Host.RegisterScene("TitleSkip", TitleSkip);
        Host.RegisterScene("Lobby", Lobby);
        Host.RegisterScene("IntroScene", IntroScene);
        Host.RegisterScene("Ingame", Ingame);
        Host.RegisterScene("LoadBossScene", LoadBossScene);
        Prefabs();
    }

    public static GameObject Obj(string name, GameObject parent = null, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        if (tag != null) go.tag = tag;
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null, string tag = null) where T : Component
    {
        return Obj(name, parent, tag).AddComponent<T>();
    }

    public static Text Txt(string name, GameObject parent = null, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }
}
