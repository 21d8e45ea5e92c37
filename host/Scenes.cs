// The host's scene builders, in place of Unity's scene files: "Main" holds the camera, the canvas
// with the nine boards and every manager; "Levels" holds the level's four platforms. Each object
// gets only the fields its scripts read. Art is blank placeholders: empty sprites, clips and
// materials with the names the code looks for.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Register()
    {
        // Program.Main calls this before loading "Main", so these names must match the ones passed
        // to SceneManager.LoadScene.
        Engine.AddScene("Main", BuildMain);
        Engine.AddScene("Levels", BuildLevels);
    }

    // ---- helpers ----

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // Passing false keeps local values, so the localPosition set next is relative to the
        // parent. A null parent leaves the object at the root.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component =>
        Obj(name, parent, x, y, z).AddComponent<T>();

    static RectTransform Rect(string name, Transform parent, float x = 0, float y = 0, float width = 400, float height = 100)
    {
        // Constructing with typeof(RectTransform) makes the transform a RectTransform, which is
        // why the cast holds.
        var rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rt.SetParent(parent, false);
        rt.localPosition = new Vector3(x, y, 0);
        rt.sizeDelta = new Vector2(width, height);
        return rt;
    }

    static T UI<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component =>
        Rect(name, parent, x, y).gameObject.AddComponent<T>();

    static Text Label(string name, Transform parent, float y, string text = "")
    {
        Text t = UI<Text>(name, parent, 0, y);
        t.text = text;
        return t;
    }

    static GuiRectAnim Slide(Transform t, GuiRectAnim.AnimDirection direction, bool hiddenAtStart)
    {
        var anim = t.gameObject.AddComponent<GuiRectAnim>();
        anim.myDirection = direction;
        anim.hideImmediatelyAtAwake = hiddenAtStart;
        // Every slide built here disables its object when hidden; only the direction and start
        // state vary.
        anim.disableObjectOnHide = true;
        return anim;
    }

    /// <summary>
    /// Panels are 1000 by 400 and centred horizontally, so only y places them.
    /// </summary>
    static GuiRectAnim Panel(string name, Transform parent, float y, GuiRectAnim.AnimDirection direction, bool hiddenAtStart = false) =>
        Slide(Rect(name, parent, 0, y, 1000, 400), direction, hiddenAtStart);

    static Button ButtonAt(string name, Transform parent, float x, float y, UnityAction onClick)
    {
        // Buttons are 300 by 120. The Image is added before the Button on the same object.
        RectTransform rt = Rect(name, parent, x, y, 300, 120);
        rt.gameObject.AddComponent<Image>();
        var button = rt.gameObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A button that slides in with its board and is clickable once it has arrived.</summary>
    static GuiRectAnim Control(string name, Transform parent, float x, float y, UnityAction onClick) =>
        Slide(ButtonAt(name, parent, x, y, onClick).transform, GuiRectAnim.AnimDirection.down, false);

    static BoardAnim Board(string name, Transform canvas, bool dimmer = false)
    {
        var board = Rect(name, canvas, 0, 0, 1080, 1920).gameObject.AddComponent<BoardAnim>();
        if (dimmer)
            board.guiImageAnims = new[] { UI<Image>("Dimmer", board.transform).gameObject.AddComponent<GuiImageAnim>() };
        return board;
    }

    /// <summary>
    /// A 1 by 1 texture with its pivot at the bottom-left corner.
    /// </summary>
    static Sprite Blank() => Sprite.Create(new Texture2D(1, 1), new UnityEngine.Rect(0, 0, 1, 1), Vector2.zero);

    /// <summary>
    /// Each call builds a new instance, so two calls with the same name never share a material.
    /// </summary>
    static Material Mat(string name) => new Material(Shader.Find("Standard")) { name = name };

    static ParticleSystem[] Particles(string name, Transform parent, int count)
    {
        var list = new ParticleSystem[count];
        for (int i = 0; i < count; i++)
            list[i] = Add<ParticleSystem>(name + i, parent, i * 2);
        return list;
    }

    static T[] Each<T>(int count, Func<int, T> make)
    {
        var list = new T[count];
        // make runs in index order, so builders that create objects create them in that order. A
        // count of 0 gives an empty array.
        for (int i = 0; i < count; i++)
            list[i] = make(i);
        return list;
    }
}
