/*
 * Drives game components frame by frame through the Frames helper and checks what they show: tween
 * positions and rotations, sprite and UV frame animations, typed and counted text, size fitting
 * and paging, transitions and dialogs, loading progress, task queues, pointer, cursor and download
 * helpers. Lua callbacks come from Callback, which defines a global call counter that Calls reads
 * back. Spawn builds a component on an inactive object so its fields are set before it activates.
 * Destroy steps a frame so Unity's deferred destroys finish before the next check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using DG.Tweening;
using GameLogic;
using GameLogic.BYComponent;
using GameLogic.Common;
using LuaInterface;
using Manager;
using UnityDLL.GameLogic.BYComponent;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Progress = HuoyueAnimation.PlayProgress;

namespace Game.Tests;

/// <summary>Tweens, frame animations, layout, transitions and dialogs, input helpers.</summary>
[Collection("Game")]
public class ComponentTests
{
    /// <summary>A Lua function that counts its calls in the global name_n.</summary>
    private static LuaFunction Callback(string name)
    {
        // Redefining the function also resets name_n to 0, so a name reused by another test starts
        // counting from zero.
        UnityDLL.LuaCustom.Lua.lua.DoString(name + "_n = 0 function " + name + "() " + name + "_n = " + name + "_n + 1 end");
        return UnityDLL.LuaCustom.Lua.GetFunction(name);
    }

    /// <summary>
    /// Lua numbers come back boxed as doubles; Convert turns them into an int for exact comparison.
    /// </summary>
    private static int Calls(string name) => Convert.ToInt32(LuaTest.Eval(name + "_n")[0]);

    private static GameObject Ui(string name, Transform parent = null, float w = 100, float h = 100)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>().sizeDelta = new(w, h);
        // SetParent with false keeps the local size and position rather than preserving world
        // placement.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    private static void Destroy(params GameObject[] gos)
    {
        foreach (GameObject go in gos) GameObject.Destroy(go);
        Frames.Step();
    }

    /// <summary>Adds T to a new inactive object, sets it as the inspector would, then activates it.</summary>
    private static T Spawn<T>(string name, Action<T> set) where T : Component
    {
        var go = new GameObject(name);
        // An inactive object defers Awake and OnEnable until SetActive(true). That happens after
        // set has filled in the fields, as values from the inspector would be.
        go.SetActive(false);
        var c = go.AddComponent<T>();
        set(c);
        go.SetActive(true);
        return c;
    }

    private static PointerEventData Pointer => new PointerEventData(EventSystem.current);
    /// <summary>
    /// Execute reports whether a handler on the object received the event. The guide test uses a
    /// false result to show its handler was removed.
    /// </summary>
    private static bool Click(Component c) => ExecuteEvents.Execute(c.gameObject, Pointer, ExecuteEvents.pointerClickHandler);
    private static void Enter(GameObject go) => ExecuteEvents.Execute(go, Pointer, ExecuteEvents.pointerEnterHandler);
    private static void Exit(GameObject go) => ExecuteEvents.Execute(go, Pointer, ExecuteEvents.pointerExitHandler);

    private static void Near(float expected, float actual, float tolerance = 0.05f)
    {
        // The tolerance is absolute, and the failure message shows both values.
        Assert.True(Math.Abs(expected - actual) <= tolerance, "expected " + expected + " got " + actual);
    }

    // ---- tweens ----

    [Fact]
    public void PositionAnimationAutoPlaysToTheWrittenBackEndAndCallsBackOnce()
    {
        // The start is StartPos plus StartOffset, (10, 5, 0). The written-back EndPos adds
        // EndOffset on top: 5 + 2 gives y 7.
        var anim = Spawn<PositionAnimation>("PosAnim", a =>
        {
            a.AutoPlay = true;
            a.StartPos = new(10, 0, 0);
            a.StartOffset = new(0, 5, 0);
            a.EndOffset = new(0, 2, 0);
            a.Duration = 1;
            a.m_Ease = Ease.Linear;
        });
        GameObject go = anim.gameObject;
        Assert.Equal(new Vector3(10, 5, 0), go.transform.localPosition);
        Assert.Equal(new Vector3(10, 7, 0), anim.EndPos);
        // The tween runs linearly from y 5 to 7 over one second. The assertion expects 6 after 15
        // frames, which is halfway.
        Frames.Step(15);
        Near(6, go.transform.localPosition.y);
        Frames.RunFor(0.6f);
        Assert.Equal(new Vector3(10, 7, 0), go.transform.localPosition);

        LuaFunction done = Callback("PosDone");
        // Play snaps back to the start position. The callback must not fire at 0.5 s, and must
        // fire exactly once by 1.1 s.
        anim.Play(done);
        Assert.Equal(new Vector3(10, 5, 0), go.transform.localPosition);
        Frames.RunFor(0.5f);
        Assert.Equal(0, Calls("PosDone"));
        Frames.RunFor(0.6f);
        Assert.Equal(new Vector3(10, 7, 0), go.transform.localPosition);
        Assert.Equal(1, Calls("PosDone"));
        // After its single call the function can no longer be called from C#, so Call throws
        // LuaException.
        Assert.Throws<LuaException>(() => done.Call());

        // A later play without a callback ends cleanly: the disposed one is not called again.
        var log = new System.IO.StringWriter();
        // Console output is captured so that a LuaException logged during a play without a
        // callback would show up in the text.
        var console = System.Console.Out;
        System.Console.SetOut(log);
        try { anim.Play(); Frames.RunFor(1.1f); }
        finally { System.Console.SetOut(console); }
        Assert.DoesNotContain("LuaException", log.ToString());
        Destroy(go);
    }

    [Fact]
    public void PositionAnimationEaseCurveAndUnset()
    {
        var eased = new GameObject("Eased");
        var a = eased.AddComponent<PositionAnimation>();
        // With no StartPos the tween starts from the current x of 0. InQuad at half time gives
        // 0.5² × 100 = 25.
        a.EndPos = new(100, 0, 0);
        a.Duration = 1;
        a.m_Ease = Ease.InQuad;
        a.Play();
        Frames.Step(15);
        Near(25, eased.transform.localPosition.x, 1);

        var curved = new GameObject("Curved");
        curved.transform.localPosition = new(0, 3, 0);
        var c = curved.AddComponent<PositionAnimation>();
        c.StartOffset = new(50, 0, 0); // StartPos unset: the offset is not applied
        c.EndPos = new(100, 3, 0);
        c.Duration = 1;
        // The curve reaches 1 at half time, so about 16 frames, just over half a second, are
        // expected to bring x near 100.
        c.m_UseType = PositionAnimation.AnimationType.AnimationCurve;
        c.m_AnimationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 1));
        c.Play();
        // Right after Play, the object stays at its own position, (0, 3, 0).
        Assert.Equal(new Vector3(0, 3, 0), curved.transform.localPosition);
        Frames.Step(16);
        Near(100, curved.transform.localPosition.x, 0.5f);

        var unset = new GameObject("Unset");
        unset.transform.localPosition = new(1, 1, 0);
        var u = unset.AddComponent<PositionAnimation>();
        u.StartPos = new(4, 0, 0);
        u.Duration = 0.1f;
        // With UnSet the object jumps to StartPos and EndPos takes that value. The callback is
        // expected never to run.
        u.m_UseType = PositionAnimation.AnimationType.UnSet;
        u.Play(Callback("UnsetDone"));
        Frames.RunFor(0.5f);
        Assert.Equal(new Vector3(4, 0, 0), unset.transform.localPosition);
        Assert.Equal(new Vector3(4, 0, 0), u.EndPos);
        Assert.Equal(0, Calls("UnsetDone"));
        Destroy(eased, curved, unset);
    }

    [Fact]
    public void RotationAnimationSpinsThenEndsAndLoopNeverEnds()
    {
        var go = new GameObject("Spin");
        var r = go.AddComponent<RotationAnimation>();
        // RotationSpeed 10 applied RotationTime 3 times gives 30 degrees. EndOffset adds 5, for
        // the 35 expected as the final angle and as EndPos.
        r.RotationSpeed = new(0, 0, 10);
        r.RotationTime = 3;
        r.DurationSpeed = 0.1f;
        r.EndOffset = new(0, 0, 5);
        r.Duration = 0.2f;
        r.m_Ease = Ease.Linear;
        r.Play(Callback("SpinDone"));
        Frames.RunFor(0.2f);
        float mid = go.transform.localRotation.eulerAngles.z;
        // Partway through, the angle must lie strictly between 5 and 30.
        Assert.True(mid > 5 && mid < 30);
        Frames.RunFor(1);
        Near(35, go.transform.localRotation.eulerAngles.z, 0.01f);
        Assert.Equal(new Vector3(0, 0, 35), r.EndPos);
        Assert.Equal(1, Calls("SpinDone"));

        var loop = new GameObject("Loop");
        var l = loop.AddComponent<RotationAnimation>();
        l.RotationSpeed = new(0, 0, 10);
        l.RotationTime = 2;
        l.DurationSpeed = 0.1f;
        // A looping spin is expected to pass 50 degrees within a second, leave EndPos at zero and
        // never call back. DOKill stops its tweens before the object is destroyed.
        l.IsLoop = true;
        l.Play(Callback("LoopDone"));
        Frames.RunFor(1);
        Assert.True(loop.transform.localRotation.eulerAngles.z > 50);
        Assert.Equal(Vector3.zero, l.EndPos);
        Assert.Equal(0, Calls("LoopDone"));
        loop.transform.DOKill();
        Destroy(go, loop);
    }

    [Fact]
    public void RotationAnimationEndOffsetAddsUpAndUnsetSkipsTheCallback()
    {
        var go = new GameObject("Turn");
        var r = go.AddComponent<RotationAnimation>();
        // Each Play adds EndOffset to the stored EndPos: 90 + 10 = 100, then 110. The later UnSet
        // play still advances EndPos to 120, but neither moves the object nor calls back.
        r.EndPos = new(0, 90, 0);
        r.EndOffset = new(0, 10, 0);
        r.Duration = 0.1f;
        r.Play(Callback("TurnOne"));
        Frames.RunFor(0.3f);
        Near(100, go.transform.localRotation.eulerAngles.y, 0.01f);
        r.Play(Callback("TurnTwo"));
        Frames.RunFor(0.3f);
        Near(110, go.transform.localRotation.eulerAngles.y, 0.01f);
        Assert.Equal(1, Calls("TurnOne"));
        Assert.Equal(1, Calls("TurnTwo"));

        r.m_UseType = RotationAnimation.AnimationType.UnSet;
        r.Play(Callback("TurnThree"));
        Frames.RunFor(0.3f);
        Assert.Equal(new Vector3(0, 120, 0), r.EndPos);
        Near(110, go.transform.localRotation.eulerAngles.y, 0.01f);
        Assert.Equal(0, Calls("TurnThree"));
        Destroy(go);
    }

    [Fact]
    public void HuoyueAnimationRunsItsPhasesAndStopsNearTheEnd()
    {
        var go = new GameObject("Huoyue");
        var h = go.AddComponent<HuoyueAnimation>();
        // The z speed starts at 100, and StartFactor 1.1 is expected to push it past 200 within
        // 0.3 s of the start phase. The object then spins through the running phase and into the
        // end phase.
        h.StartSpeed = new(0, 0, 100);
        h.StartFactor = new(0, 0, 1.1f);
        h.Limit = new(360, 60);
        h.EndFactor = new(0, 0, 0.9f);
        h.StartTime = 0.5f;
        h.EndTime = 0.5f;
        h.EndPos = new(0, 0, -200); // compared as a positive angle
        h.Play(Callback("HuoyueDone"));
        h.Play(Callback("HuoyueIgnored")); // already spinning: ignored
        Frames.RunFor(0.3f);
        Assert.Equal(Progress.Start, h.cuProgress);
        Assert.True(h.StartSpeed.z > 200);
        Frames.RunFor(0.3f);
        Assert.Equal(Progress.Runing, h.cuProgress);
        Frames.RunFor(0.5f);
        Assert.NotEqual(Progress.Runing, h.cuProgress);

        float endFrom = -1;
        // Frames step until Stop or 600 frames, recording the angle on the first End frame.
        for (int i = 0; i < 600 && h.cuProgress != Progress.Stop; i++)
        {
            Frames.Step();
            if (endFrom < 0 && h.cuProgress == Progress.End) endFrom = go.transform.localRotation.eulerAngles.z;
        }
        Assert.InRange(endFrom, 160, 178); // End starts about 30 degrees early
        Assert.Equal(Progress.Stop, h.cuProgress);
        float z = go.transform.localRotation.eulerAngles.z;
        // The final angle must land in [190, 200.5] and stay unchanged over the following 0.3 s.
        Assert.True(z >= 190 && z <= 200.5f);
        Assert.Equal(1, Calls("HuoyueDone"));
        Assert.Equal(0, Calls("HuoyueIgnored"));
        Frames.RunFor(0.3f);
        Assert.Equal(z, go.transform.localRotation.eulerAngles.z);
        Destroy(go);
    }

    // ---- frame animations ----

    private static Sprite[] Faces()
    {
        // Takes the first three face sprites in the order LoadAll returns them.
        Sprite[] all = Resources.LoadAll<Sprite>("face");
        return new[] { all[0], all[1], all[2] };
    }

    [Fact]
    public void SpriteAnimationLoopsWithAPauseOnTheSpriteRenderer()
    {
        Sprite[] f = Faces();
        var go = new GameObject("SpriteAnim");
        var sr = go.AddComponent<SpriteRenderer>();
        var image = go.AddComponent<Image>();
        var anim = go.AddComponent<SpriteAnimation>();
        // At fps 30, one frame step advances one sprite. After wrapping to f[0], the 0.5 s
        // interval holds it for the 12 checked steps, and it moves on within 5 more.
        anim.frames = f;
        anim.fps = 30;
        anim.isLoop = true;
        anim.interval = 0.5f;
        anim.playOnStart = true;
        Frames.Step();
        Assert.Same(f[1], sr.sprite);
        Frames.Step();
        Assert.Same(f[2], sr.sprite);
        Frames.Step();
        Assert.Same(f[0], sr.sprite);
        for (int i = 0; i < 12; i++)
        {
            Frames.Step();
            Assert.Same(f[0], sr.sprite); // the pause after a loop
        }
        Frames.Step(5);
        Assert.NotSame(f[0], sr.sprite);
        // With both a SpriteRenderer and an Image on the object, only the renderer receives
        // frames.
        Assert.Null(image.sprite);
        Destroy(go);
    }

    [Fact]
    public void SpriteAnimationWithoutLoopStopsOnTheLastFrame()
    {
        Sprite[] f = Faces();
        var go = new GameObject("ImageAnim");
        var image = go.AddComponent<Image>();
        var anim = go.AddComponent<SpriteAnimation>();
        anim.frames = f;
        anim.fps = 30;
        // Without playOnStart nothing is shown until Play, which sets the first frame at once.
        Frames.Step(3);
        Assert.Null(image.sprite); // not started
        anim.Play();
        Assert.Same(f[0], image.sprite);
        Frames.Step();
        Assert.Same(f[1], image.sprite);
        Frames.Step(2);
        // Without loop, isStart turns false after the last frame, and that frame stays shown. A
        // new Play restarts from f[0].
        Assert.False(anim.isStart);
        Frames.Step(5);
        Assert.Same(f[2], image.sprite);
        anim.Play();
        Assert.Same(f[0], image.sprite);
        Frames.Step();
        Assert.Same(f[1], image.sprite);
        Destroy(go);
    }

    [Fact]
    public void UVAnimationScrollsItsMaterial()
    {
        var go = new GameObject("UV");
        // The test expects the material to step through a 4×4 grid of quarter tiles at 5 frames
        // per second. Frame n = floor(time × 5) gives column n % 4 and row floor(n / 4) % 4. For
        // example, n = 6 gives an offset of (0.5, 0.25).
        var r = go.AddComponent<Renderer>();
        go.AddComponent<UVAnimation>();
        var ys = new HashSet<float>();
        for (int i = 0; i < 30; i++)
        {
            Frames.Step();
            float n = Mathf.Floor(Time.time * 5);
            Vector2 offset = r.material.GetTextureOffset("_MainTex");
            Near((n % 4) / 4f, offset.x, 1e-4f);
            Near((Mathf.Floor(n / 4) % 4) / 4f, offset.y, 1e-4f);
            ys.Add(offset.y);
        }
        Assert.True(ys.Count > 1);
        Assert.Equal(new Vector2(0.25f, 0.25f), r.material.mainTextureScale);
        Destroy(go);
    }

    [Fact]
    public void ShaderPropertyPulsesNumTimes()
    {
        ShaderProperty sp = Spawn<ShaderProperty>("Shader", c => c.material = new Material());
        Frames.Step();
        // _cuTime reads -1 when no pulse is running.
        Assert.Equal(-1f, sp.material.GetFloat("_cuTime"));

        // A pulse is counted each time _cuTime drops from positive to -1. SetNum(2) yields exactly
        // two pulses, and Num counts down to 0.
        sp.SetNum(2);
        int pulses = 0;
        float last = -1;
        for (int i = 0; i < 30; i++)
        {
            Frames.Step();
            float now = sp.material.GetFloat("_cuTime");
            if (last > 0 && now == -1) pulses++;
            last = now;
        }
        Assert.Equal(2, pulses);
        Assert.Equal(0, sp.Num);
        Assert.Equal(-1f, last);

        // After SetNum(-1), Num keeps falling, below -5 after 30 frames. Clearing TimeFlag freezes
        // it.
        sp.SetNum(-1);
        Frames.Step(30);
        Assert.True(sp.Num < -5);
        sp.TimeFlag = false;
        int num = sp.Num;
        Frames.Step(10);
        Assert.Equal(num, sp.Num);
        Destroy(sp.gameObject);
    }

    [Fact]
    public void TextInTypesPerDelayOrAllAtOnce()
    {
        GameObject go = Ui("TextIn");
        var t = go.AddComponent<Text>();
        t.text = "A";
        var ti = go.AddComponent<TextIn>();
        ti.t = t;
        ti.s = "bcd";
        ti.time = 0.2f;
        // Play appends s one character at a time to the existing "A". The text is still "A" at 5
        // frames and "Ab" by 11, and is complete by 25. The component removes itself some frames
        // later.
        ti.Play();
        Frames.Step(5); // a character each 7 or 8 frames (0.2 s counted up, then one frame to type)
        Assert.Equal("A", t.text);
        Frames.Step(6);
        Assert.Equal("Ab", t.text);
        Frames.Step(14);
        Assert.Equal("Abcd", t.text);
        Assert.NotNull(go.GetComponent<TextIn>());
        Frames.Step(10);
        Assert.Null(go.GetComponent<TextIn>());
        Assert.Equal("Abcd", t.text);

        var now = go.AddComponent<TextIn>();
        now.t = t;
        now.s = "xyz";
        // A negative time replaces the text with the whole string at once, giving "xyz" rather
        // than "Axyz". The component is gone after one frame.
        now.time = -1;
        now.Play();
        Assert.Equal("xyz", t.text);
        Frames.Step();
        Assert.Null(go.GetComponent<TextIn>());
        Destroy(go);
    }

    [Fact]
    public void SmoothTextSmoothsToTheTarget()
    {
        var go = new GameObject("Smooth");
        Text label = Ui("Label", go.transform).AddComponent<Text>();
        // Create finds the child Text and shows 7 immediately. Smoothing from 5 to 105 is expected
        // to read about 55–57 after one second and exactly 105 after two, with isStart false.
        SmoothText st = SmoothText.Create(go, 2, 7);
        Assert.Equal("7", label.text);
        st.Set(5);
        Assert.Equal("5", label.text);
        st.Smooth(105);
        Frames.RunFor(1);
        int half = int.Parse(label.text);
        Assert.InRange(half, 55, 57);
        Frames.RunFor(1.1f);
        Assert.Equal("105", label.text);
        Assert.False(st.isStart);

        // Creating again on the same object returns the existing component and shows the new
        // value, 3.
        Assert.Same(st, SmoothText.Create(go, 1, 3));
        Assert.Equal("3", label.text);
        label.text = "n/a";
        // Smooth starts from the label's current text, so non-numeric text throws FormatException.
        Assert.Throws<FormatException>(() => st.Smooth(10));
        Destroy(go);
    }

    // ---- layout and paging ----

    [Fact]
    public void SizeFitterSumsChildrenOnCountChange()
    {
        GameObject go = Ui("Fitter", null, 10, 40);
        // The fitter resums only when the child count changes. A (100) plus B (50) gives width
        // 150, and height keeps its 40. Resizing A to 500 changes nothing. Adding C with height on
        // gives 500 + 50 + 25 = 575 and 20 + 30 + 10 = 60.
        var fitter = go.AddComponent<SizeFitter>();
        fitter.width = true;
        GameObject a = Ui("A", go.transform, 100, 20);
        Ui("B", go.transform, 50, 30);
        Frames.Step();
        RectTransform rt = (RectTransform)go.transform;
        Assert.Equal(new Vector2(150, 40), rt.sizeDelta);
        ((RectTransform)a.transform).sizeDelta = new(500, 20);
        Frames.Step();
        Assert.Equal(new Vector2(150, 40), rt.sizeDelta);
        fitter.height = true;
        Ui("C", go.transform, 25, 10);
        Frames.Step();
        Assert.Equal(new Vector2(575, 60), rt.sizeDelta);
        Destroy(go);
    }

    [Fact]
    public void FollowAmountMovesOnlyAboveItsMinimum()
    {
        GameObject label = Ui("Amount", null, 80, 20);
        ((RectTransform)label.transform).anchoredPosition = new(20, 0);
        var text = label.AddComponent<Text>();
        GameObject icon = Ui("Icon");
        ((RectTransform)icon.transform).anchoredPosition = new(0, 7);
        // "99999" and non-numeric text leave the icon in place. "100000" moves it to x 100, the
        // label's x 20 plus its width 80, keeping y 7.
        icon.AddComponent<FollowAmount>().follow = text;
        text.text = "99999";
        Frames.Step();
        Assert.Equal(new Vector2(0, 7), ((RectTransform)icon.transform).anchoredPosition);
        text.text = "abc";
        Frames.Step();
        Assert.Equal(new Vector2(0, 7), ((RectTransform)icon.transform).anchoredPosition);
        text.text = "100000";
        Frames.Step();
        Assert.Equal(new Vector2(100, 7), ((RectTransform)icon.transform).anchoredPosition);
        Destroy(label, icon);
    }

    [Fact]
    public void BackHideComponentShowsOnlyFacingForward()
    {
        var go = new GameObject("Card");
        var container = new GameObject("container");
        container.transform.SetParent(go.transform, false);
        go.AddComponent<BackHideComponent>();
        // The container is expected active at 80, 300 and -20 degrees about y, and hidden at 95,
        // 180 and 260.
        foreach (var c in new[] { (y: 80f, shown: true), (y: 180f, shown: false), (y: 95f, shown: false), (y: 300f, shown: true), (y: 260f, shown: false), (y: -20f, shown: true) })
        {
            go.transform.localRotation = Quaternion.Euler(0, c.y, 0);
            Frames.Step();
            Assert.True(c.shown == container.activeSelf);
        }
        Destroy(go);
    }

    [Fact]
    public void ScrollGridPagesByArrowsAndShowsThemByPage()
    {
        GameObject root = Ui("ScrollGrid", null, 400, 100);
        // Inactive during setup so the component sees every field when it activates. Pages step by
        // 110, cell 100 plus spacing 10. With five cells the last page sits at -220, and the left
        // arrow is hidden on the first page.
        root.SetActive(false);
        var sg = root.AddComponent<ScrollGrid>();
        sg.LeftButton = Ui("Left", root.transform).AddComponent<Button>();
        sg.RightButton = Ui("Right", root.transform).AddComponent<Button>();
        sg.viewRect = (RectTransform)Ui("View", root.transform, 350, 100).transform;
        sg.grid = Ui("Grid", sg.viewRect).AddComponent<GridLayoutGroup>();
        sg.grid.cellSize = new(100, 100);
        sg.grid.spacing = new(10, 0);
        sg.grid.padding = new RectOffset { left = 5, right = 5 };
        for (int i = 0; i < 5; i++) Ui("Cell" + i, sg.grid.transform);
        sg.ScrollView = root.AddComponent<ScrollRect>();
        root.SetActive(true);
        Frames.Step(2);
        RectTransform grid = (RectTransform)sg.grid.transform;
        GameObject left = sg.LeftButton.gameObject, right = sg.RightButton.gameObject;
        Assert.False(left.activeSelf);
        Assert.True(right.activeSelf);

        Click(sg.RightButton);
        // The scroll view is disabled while a page tween runs and re-enabled when it ends.
        Assert.False(sg.ScrollView.enabled);
        Frames.Step(3);
        float x = grid.anchoredPosition.x;
        Assert.True(x < 0 && x > -110);
        Frames.RunFor(0.3f);
        Assert.Equal(-110f, grid.anchoredPosition.x);
        Assert.True(sg.ScrollView.enabled && left.activeSelf && right.activeSelf);

        Click(sg.RightButton);
        Frames.RunFor(0.3f);
        Assert.Equal(-220f, grid.anchoredPosition.x);
        Assert.False(right.activeSelf);
        Click(sg.RightButton); // hidden: nothing
        Frames.RunFor(0.3f);
        Assert.Equal(-220f, grid.anchoredPosition.x);

        Click(sg.LeftButton);
        Frames.Step();
        Click(sg.LeftButton); // mid-tween: the first move snaps, the second goes on
        Frames.RunFor(0.3f);
        Assert.Equal(0f, grid.anchoredPosition.x);
        Assert.True(!left.activeSelf && right.activeSelf && sg.ScrollView.enabled);
        Enter(right);
        Frames.RunFor(0.2f);
        // Hovering an arrow scales it to 1.1, and leaving restores it.
        Assert.Equal(new Vector3(1.1f, 1.1f, 1), right.transform.localScale);
        Exit(right);
        Frames.RunFor(0.2f);
        Assert.Equal(Vector3.one, right.transform.localScale);

        grid.anchoredPosition = new(-90, 0); // dragged: padding and spacing round it to page 1
        Click(sg.RightButton);
        Frames.RunFor(0.3f);
        Assert.Equal(-220f, grid.anchoredPosition.x);

        sg.grid.transform.GetChild(4).gameObject.SetActive(false); // one cell fewer: page 1 is the last
        Click(sg.LeftButton);
        Frames.RunFor(0.3f);
        Assert.Equal(-110f, grid.anchoredPosition.x);
        Assert.False(right.activeSelf);
        Destroy(root);
    }

    [Fact]
    public void ObjectDataSetFindsFirstAndIgnoresHighIndexes()
    {
        var go = new GameObject("DataSet");
        var set = go.AddComponent<ObjectDataSet>();
        var m = new Material();
        // Find returns the first entry with the name. The typed Find yields null because that
        // first "a" is a GameObject; it does not fall through to the later Material. Out-of-range
        // Get returns null and out-of-range Remove does nothing.
        set.Add(new ReferenceEntity { Name = "a", Reference = go });
        set.Add(new ReferenceEntity { Name = "b", Reference = m });
        set.Add(new ReferenceEntity { Name = "a", Reference = m });
        Assert.Same(go, set.Find("a"));
        Assert.Null(set.Find<Material>("a"));
        Assert.Null(set.Get(3));
        set.Remove(5);
        Assert.Equal(3, set.References.Count);
        set.Remove(0);
        Assert.Same(m, set.Find("a"));
        Assert.Equal("b", set[0].Name);
        Destroy(go);
    }

    // ---- transitions and dialogs ----

    [Fact]
    public void UICutPlaysAfterDelayAndTweenShowsThenHides()
    {
        UICut.CreateInstance();
        GameObject cut = GameObject.Find("Cut_UI");
        Animator animator = cut.GetComponentInChildren<Animator>();
        // Of these three calls, the assertions show nothing played at 0.4 s and "Cut1" at 0.6 s,
        // matching the first call's 0.5 s delay.
        UICut.CutIn(false, 0.5f);
        UICut.CutIn(true, 0);
        UICut.CutOut(true, -1);
        Frames.RunFor(0.4f);
        Assert.Null(animator.playedState);
        Frames.RunFor(0.2f);
        Assert.Equal("Cut1", animator.playedState);
        animator.Play("none");
        Frames.RunFor(1);
        Assert.Equal("none", animator.playedState);
        UICut.CutOut(true, 0.2f);
        Frames.RunFor(0.3f);
        // A cut-out plays one of the states Cut1 to Cut10.
        Assert.Matches("^Cut([1-9]|10)$", animator.playedState);

        animator.Play("none");
        var holder = new GameObject("CutHolder");
        // Tween is expected to play a cut state between 0.1 and 0.3 s, keep the cut shown through
        // 0.6 s and then hide it. Once hidden, GameObject.Find no longer finds it, because Find
        // skips inactive objects.
        holder.AddComponent<UICut>().Tween(0.2f, 0.2f, true, 0.3f);
        Frames.RunFor(0.1f);
        Assert.Equal("none", animator.playedState);
        Frames.RunFor(0.2f);
        Assert.Matches("^Cut([1-9]|10)$", animator.playedState);
        Frames.RunFor(0.3f);
        Assert.True(cut.activeSelf);
        Frames.RunFor(0.2f);
        Assert.False(cut.activeSelf);
        Assert.Null(GameObject.Find("Cut_UI"));
        UICut.CutIn(false, 0.1f); // after Hide: shown again
        Frames.RunFor(0.2f);
        Assert.True(cut.activeSelf);
        Destroy(cut, holder);
    }

    [Fact]
    public void MessageBoxRunsTheClickedCallbackThenHides()
    {
        MessageBox box = MessageBox.Instance;
        int confirmed = 0, cancelled = 0;
        // The clicked button's callback runs once, then the box hides. Null callbacks just hide,
        // and confirm never runs the cancel callback.
        box.Show("first", () => confirmed++, () => cancelled++);
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal("first", box.txtContent.text);
        Click(box.btnConfirm);
        Assert.Equal(1, confirmed);
        Assert.Equal(0, cancelled);
        Assert.False(box.gameObject.activeSelf);

        box.Show("second", null, null);
        box.btnCancel.onClick.Invoke();
        Assert.False(box.gameObject.activeSelf);
        box.Show("third", null, () => cancelled++);
        box.btnConfirm.onClick.Invoke();
        Assert.Equal(1, confirmed);
        Assert.Equal(0, cancelled);
        Assert.False(box.gameObject.activeSelf);

        box.Show("fourth", null, () => box.Show("fifth", null, null)); // a callback shows the next message
        box.btnCancel.onClick.Invoke();
        // The callback's Show is what remains: the box stays visible with the new text.
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal("fifth", box.txtContent.text);
        box.Hide();
    }

    [Fact]
    public void LoadingPopupAndRedpaperOnEnterAndExit()
    {
        // Depends on the launcher scene tree. Entering Popup shows Redpaper, and leaving Redpaper
        // hides it.
        GameObject loading = GameObject.Find("Launcher/UIManager/UILoading");
        GameObject redpaper = loading.transform.Find("Redpaper").gameObject;
        Assert.False(redpaper.activeSelf);
        Enter(loading.transform.Find("Popup").gameObject);
        Assert.True(redpaper.activeSelf);
        Exit(redpaper);
        Assert.False(redpaper.activeSelf);
    }

    [Fact]
    public void GameSplashRaisesProgressFromOnePercentToFull()
    {
        UILoading loading = GameObject.Find("Launcher/UIManager/UILoading").GetComponent<UILoading>();
        var go = new GameObject("Splash");
        go.AddComponent<GameSplash>();
        var seen = new List<float>();
        // Over 130 frames, progress is expected to take exactly 100 distinct, strictly rising
        // values, starting at 0.01 and ending at 1 with "100%".
        for (int i = 0; i < 130; i++)
        {
            Frames.Step();
            if (seen.Count == 0 || seen[seen.Count - 1] != loading.progress) seen.Add(loading.progress);
        }
        Assert.Equal(0.01f, seen[0]);
        Assert.Equal(100, seen.Count);
        for (int i = 1; i < seen.Count; i++) Assert.True(seen[i] > seen[i - 1]);
        Assert.Equal(1f, loading.progress);
        Assert.Equal("100%", loading.txtProgress.text);
        Destroy(go);
    }

    [Fact]
    public void TaskQueueRunsOneLuaTaskAFrame()
    {
        UILoading loading = GameObject.Find("Launcher/UIManager/UILoading").GetComponent<UILoading>();
        UnityDLL.LuaCustom.Lua.lua.DoString("QueueRan = {} for i = 1, 3 do _G['QueueTask' .. i] = function() table.insert(QueueRan, i) end end");
        string Ran() => (string)LuaTest.Eval("table.concat(QueueRan, ',')")[0];
        LuaFunction[] fs = { null, null, null };
        for (int i = 0; i < 3; i++) fs[i] = UnityDLL.LuaCustom.Lua.GetFunction("QueueTask" + (i + 1));
        TaskQueue q = TaskQueue.Instance;
        q.Clear();
        // Load runs the first task immediately, giving progress 1 of 2. The task added while
        // loading makes the total 3, so after the second task progress is 2/3.
        q.AddTask(fs[0]);
        q.AddTask(fs[1]);
        q.Load();
        Assert.Equal("1", Ran());
        Assert.Equal(0.5f, loading.progress);
        q.AddTask(fs[2]); // added while loading: runs in this pass
        Frames.Step();
        Assert.Equal("1,2", Ran());
        Near(2f / 3, loading.progress, 1e-5f);
        Frames.Step();
        Assert.Equal("1,2,3", Ran());
        Assert.Equal("载入中 100%", loading.txtProgress.text);
        Frames.Step();
        // One more frame empties the queue. The Lua functions are disposed because the test owns
        // them.
        Assert.Empty(q.Tasks);
        foreach (LuaFunction f in fs) f.Dispose();
    }

    [Fact]
    public void TaskManagerDrainsIncludingTasksAddedWhileDraining()
    {
        TaskManager tm = TaskManager.Instance;
        var ran = new List<object>();
        // A null task and an empty task are expected to pass without error. A task added from
        // inside a running task still runs in the same frame.
        tm.AddTask(null);
        tm.AddTask(new TaskManager.Task());
        tm.AddTask(new TaskManager.Task(p =>
        {
            ran.Add(p);
            tm.AddTask(new TaskManager.Task(q => ran.Add(q), "second"));
        }, "first"));
        Assert.Empty(ran);
        Frames.Step();
        Assert.Equal(new object[] { "first", "second" }, ran.ToArray());
        Assert.Empty(tm.tasks);
    }

    // ---- input helpers ----

    [Fact]
    public void ToggleSleepCoolsDownAndResetsWhenDisabled()
    {
        GameObject go = Ui("ToggleSleep");
        var ts = go.AddComponent<ToggleSleep>();
        Toggle toggle = go.GetComponent<Toggle>();
        // A click disables the toggle. Sleep(0.5) during the cooldown does not extend it, so it is
        // interactable again by 0.55 s. Disabling the object restores interactability at once.
        Click(ts);
        Assert.False(toggle.interactable);
        Frames.RunFor(0.3f);
        ts.Sleep(0.5f); // does not extend the running cooldown
        Assert.False(toggle.interactable);
        Frames.RunFor(0.25f);
        Assert.True(toggle.interactable);

        Click(ts);
        go.SetActive(false);
        Assert.True(toggle.interactable);
        go.SetActive(true);
        Click(ts);
        Assert.False(toggle.interactable);
        Frames.RunFor(0.6f);
        Assert.True(toggle.interactable);
        Destroy(go);
    }

    [Fact]
    public void GuideEventRunsOnceAndRemovesItself()
    {
        var go = new GameObject("Guide");
        LuaFunction f = Callback("GuideDone");
        // The callback runs once and then can no longer be called. The component removes itself on
        // the next frame, after which a click finds no handler. Without a callback it removes
        // itself as well.
        go.AddComponent<GuideEvent>().AddEvent(f);
        Click(go.transform);
        Assert.Equal(1, Calls("GuideDone"));
        Assert.Throws<LuaException>(() => f.Call());
        Frames.Step();
        Assert.Null(go.GetComponent<GuideEvent>());
        Assert.False(Click(go.transform));

        go.AddComponent<GuideEvent>();
        Click(go.transform);
        Frames.Step();
        Assert.Null(go.GetComponent<GuideEvent>());
        Destroy(go);
    }

    [Fact]
    public void ImageProIsHitOnlyOnItsOwnCollider()
    {
        Camera cam = new GameObject("ProCamera").AddComponent<Camera>();
        GameObject mine = Ui("ImagePro");
        mine.transform.position = new(1000, 1000, 0);
        var pro = mine.AddComponent<ImagePro>();
        mine.AddComponent<BoxCollider2D>().size = new(50, 50);
        var other = new GameObject("OtherCollider");
        other.transform.position = new(1200, 1000, 0);
        other.AddComponent<BoxCollider2D>().size = new(50, 50);
        // The button is released first so no stale press counts. The checks expect the result to
        // be re-evaluated only on a frame where the button goes down, and otherwise to repeat the
        // last one. It is true only when the ImagePro's own collider is under the pointer.
        Input.SetMouseButton(0, false);
        Frames.Step();
        bool Valid() => pro.IsRaycastLocationValid(Vector2.zero, cam);
        try
        {
            Input.SetMouse(new Vector3(1010, 990, 0), false);
            Assert.False(Valid()); // no click yet
            Input.SetMouse(new Vector3(1010, 990, 0), true);
            Assert.True(Valid());
            Frames.Step();
            Input.SetMouseButton(0, false);
            Input.SetMouse(new Vector3(1200, 1000, 0), false);
            Assert.True(Valid()); // no new click: last result
            Input.SetMouse(new Vector3(1200, 1000, 0), true);
            Assert.False(Valid());
            Frames.Step();
            Input.SetMouseButton(0, false);
            Input.SetMouse(new Vector3(1010, 990, 0), true);
            Assert.True(Valid());
            Frames.Step();
            Input.SetMouseButton(0, false);
            Input.SetMouse(new Vector3(500, 500, 0), true); // no collider there
            Assert.False(Valid());
        }
        finally
        {
            Input.SetMouseButton(0, false);
            Input.SetMouse(Vector3.zero, false);
            Destroy(cam.gameObject, mine, other);
        }
    }

    [Fact]
    public void Empty4RaycastEmitsNoVertices()
    {
        GameObject go = Ui("Empty4Raycast");
        var e = go.AddComponent<Empty4Raycast>();
        var vh = new VertexHelper();
        ((List<Vector3>)typeof(VertexHelper).GetField("m_positions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(vh)).Add(Vector3.one);
        // A vertex is seeded into the helper's private list, then the protected OnPopulateMesh is
        // invoked through reflection. The helper ends with no vertices.
        typeof(Empty4Raycast).GetMethod("OnPopulateMesh", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(e, new object[] { vh });
        Assert.Equal(0, vh.currentVertCount);
        Destroy(go);
    }

    [Fact]
    public void CursorStyleFollowsHoverAndTurnsFishingOffTheUi()
    {
        // Scene, pointer-over-UI flag, cursor and visibility are saved here and restored in
        // finally.
        string scene = SceneManager.GetActiveScene().name;
        bool overUi = EventSystem.pointerOverUI;
        Texture2D cursor = Cursor.current;
        bool visible = Cursor.visible;
        Texture2D[] click = { new Texture2D(16, 16), new Texture2D(16, 16) };
        Texture2D[] fishing = { new Texture2D(40, 20) };
        Texture2D[] other = { new Texture2D(8, 8) };
        var go = new GameObject("CursorStyle");
        var button = new GameObject("Hover");
        try
        {
            EventSystem.pointerOverUI = true;
            // The Other cursor is set on creation. Hovering a CanClick handler shows the first
            // click frame and moves to the second within 0.25 s.
            CursorStyle style = CursorStyle.Create(go, click, fishing, other);
            Assert.Same(other[0], Cursor.current);
            button.AddComponent<CursorEventHandler>().style = CursorStyle.Style.CanClick;
            Enter(button);
            Assert.Same(click[0], Cursor.current);
            Frames.RunFor(0.25f);
            Assert.Same(click[1], Cursor.current);
            Exit(button);
            Assert.Same(other[0], Cursor.current);

            // In the Fishing scene the style switches to Fishing only once the pointer is off the
            // UI. The hardware cursor is hidden and the texture is drawn centred on the mouse: x
            // 300 - 40/2 = 280, y Screen.height - 200 - 20/2.
            SceneManager.LoadScene("Fishing");
            Frames.Step();
            Assert.Equal(CursorStyle.Style.Other, style._Style); // on the UI
            EventSystem.pointerOverUI = false;
            Input.SetMouse(new Vector3(300, 200, 0), false);
            Frames.Step();
            Assert.Equal(CursorStyle.Style.Fishing, style._Style);
            Assert.False(Cursor.visible);
            Assert.Same(fishing[0], GUI.lastTexture);
            Assert.Equal(280f, GUI.lastRect.x);
            Assert.Equal(Screen.height - 200 - 10f, GUI.lastRect.y);
        }
        finally
        {
            SceneManager.LoadScene(scene);
            EventSystem.pointerOverUI = overUi;
            Input.SetMouse(Vector3.zero, false);
            Cursor.visible = visible;
            Cursor.SetCursor(cursor, Vector2.zero, CursorMode.Auto);
            Destroy(go, button);
        }
    }

    [Fact]
    public void AutoDestroyAfterDelayOrAtOnceWhenLaunched()
    {
        // Unity's overloaded == reports destroyed objects as null. The 0.5 s delay keeps Later
        // alive at 0.4 s and gone by 0.6 s, while destroyAfterLaunchered removes AtOnce on the
        // first frame despite its 10 s delay.
        GameObject later = Spawn<AutoDestroy>("Later", a => a.delay = 0.5f).gameObject;
        GameObject atOnce = Spawn<AutoDestroy>("AtOnce", a => { a.delay = 10; a.destroyAfterLaunchered = true; }).gameObject;
        Frames.Step();
        Assert.True(atOnce == null);
        Frames.RunFor(0.4f);
        Assert.True(later != null);
        Frames.RunFor(0.2f);
        Assert.True(later == null);
    }

    private static int FreePort()
    {
        // Port 0 makes the OS pick a free port, which is read back and released so the HTTP
        // listener can bind it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    [Fact]
    public void NetImageDownloadsCachesAndFallsBack()
    {
        byte[] png = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "face", "face1_1_01.png"));
        // The GUID query makes the URL unique, so NetImage.buffer, a static cache that persists
        // across tests, cannot already hold it.
        string url = "http://127.0.0.1:" + FreePort() + "/face.png?" + Guid.NewGuid().ToString("N");
        var server = new HttpListener();
        server.Prefixes.Add(url.Substring(0, url.IndexOf("face.png")));
        server.Start();
        int requests = 0;
        new Thread(() =>
        {
            try
            {
                // Every request gets the same PNG and is counted. GetContext throws once the
                // server is closed, which ends the thread through the empty catch.
                for (HttpListenerContext ctx; (ctx = server.GetContext()) != null; ctx.Response.Close())
                {
                    Interlocked.Increment(ref requests);
                    ctx.Response.OutputStream.Write(png, 0, png.Length);
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        GameObject a = new GameObject("NetImageA"), b = new GameObject("NetImageB"), c = new GameObject("NetImageC");
        try
        {
            var first = a.AddComponent<NetImage>();
            first.url = url;
            // The downloaded sprite is 35 pixels wide and stored in the buffer under its URL. A
            // second NetImage with the same URL gets that sprite immediately, without a second
            // request.
            Assert.True(Frames.RunUntil(() => first.sprite != null));
            Assert.Equal(35, first.sprite.texture.width);
            Assert.Same(first.sprite, NetImage.buffer[url]);
            var second = b.AddComponent<NetImage>();
            second.url = url;
            Assert.Same(first.sprite, second.sprite);
            Assert.Equal(1, requests);
        }
        finally
        {
            server.Close();
        }

        // Nothing listens on this fresh port, so the download fails. The default sprite is shown
        // and cached under the failing URL.
        string bad = "http://127.0.0.1:" + FreePort() + "/missing.png?" + Guid.NewGuid().ToString("N");
        var failing = c.AddComponent<NetImage>();
        failing.defaultSprite = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
        failing.url = bad;
        Assert.True(Frames.RunUntil(() => NetImage.buffer.ContainsKey(bad)));
        Assert.Same(failing.defaultSprite, failing.sprite);
        Assert.Same(failing.defaultSprite, NetImage.buffer[bad]);
        Destroy(a, b, c);
    }
}
