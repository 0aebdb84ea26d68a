/*
 * Creates GameObjects and their components in code, laid out the way a scene file would hold them.
 * Obj makes a named object under an optional parent at a local position, and the other helpers
 * build on it to add Text, Image, Button, Animator or Camera setups, or to load sprites and sounds
 * from Resources. Each helper returns the new object or component, so the scene builders can keep
 * wiring it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Small helpers the scene builders use to lay out objects as a scene file would hold them.</summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // Passing false keeps the local transform, so the localPosition set next is relative to
        // the parent; with no parent it is the world position.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static GameObject Inactive(string name, Transform parent = null)
    {
        var go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
    {
        var c = go.AddComponent<T>();
        // The setup callback runs right after AddComponent, so callers can fill fields inline and
        // still get the component back.
        setup?.Invoke(c);
        return c;
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent)
    {
        var i = Obj(name, parent).AddComponent<Image>();
        // The sprite is looked up by the object's own name under Graphics; Resources.Load yields
        // null when no such asset exists.
        i.sprite = Resources.Load<Sprite>("Graphics/" + name);
        return i;
    }

    /// <summary>A UI button with an Image and a child Text, wired to what the scene's OnClick would call.</summary>
    public static Button Button(string name, Transform parent, UnityAction onClick = null, string label = null)
    {
        var go = Obj(name, parent);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        // Only a null label skips the child; an empty string still creates a child named "Text",
        // which callers fetch with transform.Find("Text").
        if (label != null) Text("Text", go.transform, label);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>An Animator whose controller holds clips of these names and lengths (name, seconds, name, seconds, ...).</summary>
    public static Animator Animator(GameObject go, params object[] clips)
    {
        var a = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
        // Arguments are read in pairs by index: clip i takes clips[2i] as its name and clips[2i+1]
        // as its length. An odd trailing item is dropped, so 5 arguments give 2 clips. Each name
        // must be a string, or the cast throws.
        var list = Enumerable.Range(0, clips.Length / 2).Select(i => new AnimationClip((string)clips[2 * i], Convert.ToSingle(clips[2 * i + 1]))).ToArray();
        a.runtimeAnimatorController = new RuntimeAnimatorController(go.name + "Controller", list);
        return a;
    }

    public static AudioClip Clip(string name, float length = 1f)
    {
        var clip = Resources.Load<AudioClip>("Sounds/" + name);
        clip.length = length;
        return clip;
    }

    public static Camera Camera(float size = 5f)
    {
        var go = Obj("Main Camera");
        go.tag = "MainCamera";
        // z -10 puts the camera in front of the objects Obj places at z 0.
        go.transform.position = new Vector3(0, 0, -10);
        var cam = go.AddComponent<Camera>();
        cam.orthographicSize = size;
        return cam;
    }
}
