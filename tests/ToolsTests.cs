/*
 * Checks the debug tools and a set of utilities. It covers the debug view during a run,
 * FloatRange, arc-length points on an LTBezier, StringInList reflection, reading a
 * LeanAudioStream, the LeanTester timeout, default prefs, transform jitter, cloning helpers, zip
 * round trips and the slow-motion curve. The tests that stand alone begin with Engine.Reset so
 * logs and prefs from earlier tests do not leak in.
 */
using System.IO;
using System.Linq;
using CoinRush.Components;
using CoinRush.Data;
using CoinRush.Utilities;
using CoinRush.Utilities.GameUtilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolsTests
{
    private static string Label(string button)
    {
        // Finds the first button with that name and reads its child label.
        return Object.FindObjectsOfType<Button>().First(one => one.name == button).GetComponentInChildren<Text>().text;
    }

    [Fact]
    public void DebugToolsShowTheRunHideTheMenuDuringItAndToggle()
    {
        SceneBuilder scene = Play.Start();
        var debug = scene.Run.GetComponent<LevelDebugManager>();
        var display = debug.DebugView.GetComponent<LevelDebugDisplay>();
        Assert.True(debug.DebugView.activeSelf && debug.DebugMenu.activeSelf && !debug.DebugCameraSetup.activeSelf);
        Assert.Equal("LevelListA", display.LevelNameDisplay.text);
        Assert.Equal("StartSegment", display.SegmentNameDisplay.text);
        // The start segment is the first of three.
        Assert.Equal("1/3", display.SegmentCountDisplay.text);

        scene.Tap("Play");
        Engine.Run(3f);
        Assert.False(debug.DebugMenu.activeSelf);
        Assert.Equal("Gate", display.SegmentNameDisplay.text);
        Assert.Equal("2/3", display.SegmentCountDisplay.text);
        // At 60 frames per second each frame takes 1000/60, about 16.7 ms.
        Assert.Equal("60fps\n[16.7ms]", display.FPSDisplay.text);

        Engine.Run(6f);
        // The debug menu hides during the run and shows again once the run ends.
        Assert.True(debug.DebugMenu.activeSelf);
        Assert.True(scene.Tap("ToggleDebugView"));
        Assert.False(debug.DebugView.activeSelf);
        // After hiding, each button's label offers to show again.
        Assert.Equal("Show\nDebug View", Label("ToggleDebugView"));
        Assert.True(scene.Tap("FadeDebug"));
        Assert.False(debug.DebugMenu.transform.Find("DebugNote").gameObject.activeSelf);
        Assert.Equal("Show\nDebug Toggle", Label("FadeDebug"));
        Play.NoExceptions();

        scene = SceneBuilder.Build();
        Engine.SetDebugBuild(false);
        Engine.Run(0.1f);
        // In a non-debug build the toggle cannot be tapped and the debug view is not active in the
        // hierarchy.
        Assert.False(scene.Tap("ToggleDebugView"));
        Assert.False(scene.Run.GetComponent<LevelDebugManager>().DebugView.activeInHierarchy);
    }

    [Fact]
    public void FloatRangeRandomDrawsWithinTheRangeAsTheDisperserUsesIt()
    {
        var range = new FloatRange(2f, 6f);
        for (int i = 0; i < 20; i++)
            Assert.InRange(range.Random, 2f, 6f);
    }

    [Fact]
    public void LTBezierPlacesPointsByArcLength()
    {
        // With control points on the ends the curve is a straight line of length 10, so point(t).x
        // is 10t when points are placed by arc length.
        var curve = new LTBezier(Vector3.zero, Vector3.zero, new Vector3(10f, 0f, 0f), new Vector3(10f, 0f, 0f), 0.01f);
        Assert.Equal(10f, curve.length, 3);
        foreach (float at in new[] { 0f, 0.25f, 0.5f, 1f })
            Assert.Equal(10f * at, curve.point(at).x, 1);
    }

    /// <summary>
    /// Public and static so that StringInList can call it by name.
    /// </summary>
    public static string[] Colours()
    {
        return new[] { "red", "blue" };
    }

    [Fact]
    public void StringInListTakesItsValuesFromAStaticMethodOrLogsThatTheMethodIsMissing()
    {
        Engine.Reset();
        Assert.Equal(Colours(), new StringInList(typeof(ToolsTests), "Colours").List);
        // A missing method gives a null list and logs its name and type.
        Assert.Null(new StringInList(typeof(ToolsTests), "Missing").List);
        Assert.True(Play.Logged("NO SUCH METHOD Missing FOR ToolsTests"));
    }

    [Fact]
    public void LeanAudioStreamReadsOnFromItsPosition()
    {
        var stream = new LeanAudioStream(new[] { 0.1f, 0.2f, 0.3f, 0.4f, 0.5f });
        var data = new float[2];
        stream.OnAudioRead(data);
        Assert.Equal(new[] { 0.1f, 0.2f }, data);
        stream.OnAudioRead(data);
        Assert.Equal(new[] { 0.3f, 0.4f }, data);
        // Setting position 1 rereads from the second sample, so the next read gives 0.2 and 0.3.
        stream.OnAudioSetPosition(1);
        stream.OnAudioRead(data);
        Assert.Equal(new[] { 0.2f, 0.3f }, data);
    }

    [Fact]
    public void LeanTesterReportsATimeoutInRealTime()
    {
        Engine.Echo = false;
        Engine.Reset();
        // Time is stopped, yet the timeout fires between 0.9 and 1.1, so it counts real time.
        Time.timeScale = 0f;
        new GameObject("Tester").AddComponent<LeanTester>().timeout = 1f;
        Engine.Run(0.9f);
        Assert.False(Play.Logged("Tests timed out!"));
        Engine.Run(0.2f);
        Assert.True(Play.Logged("<b>Tests timed out!</b>"));
        Assert.True(Play.Logged("LeanTest::Overview"));
    }

    [Fact]
    public void PrefsWriteTheDefaultOnFirstRead()
    {
        Engine.Echo = false;
        Engine.Reset();
        // The first read stores the default 20 and logs the missing key once; the second read
        // finds the stored value.
        Assert.Equal(20, GamePrefs.Currency.Get());
        Assert.Equal(20, PlayerPrefs.GetInt("currency"));
        Assert.Equal(20, GamePrefs.Currency.Get());
        Assert.Single(Engine.Log, line => line.Contains("Missing Key::currency"));
    }

    [Fact]
    public void RandomizeTransformDataJittersBackgroundElementsWhenTheGameStarts()
    {
        Engine.Echo = false;
        SceneBuilder scene = SceneBuilder.Build();
        Transform hill = scene.Run.GetComponentInChildren<RandomizeTransformData>().transform;
        Engine.Run(0.1f);
        Vector3 position = hill.localPosition;
        // The hill moves off its base local position by up to 3 on x and keeps y at 0, and its y
        // scale lands between 0.5 and 1.5.
        Assert.True(position != new Vector3(15f, 0f, 60f) && position.y == 0f);
        Assert.InRange(position.x, 12f, 18f);
        Assert.InRange(hill.localScale.y, 0.5f, 1.5f);
        Play.NoExceptions();
    }

    [Fact]
    public void InGameUIAndInstantiateEntityCloneUnderTheSourceName()
    {
        Engine.Reset();
        var level = new GameObject("Level");
        level.AddComponent<Text>();
        var ui = new InGameUI { Level = level };
        ui.Generate();
        // Generate replaces Level with a copy that keeps its Text; LevelFailed, never set, stays
        // null.
        Assert.NotSame(level, ui.Level);
        Assert.NotNull(ui.Level.GetComponent<Text>());
        Assert.Null(ui.LevelFailed);

        Text text = InstantiateEntity.AndGet<Text>(level);
        // The copy keeps the source's name; a missing component gives null.
        Assert.Equal("Level", text.name);
        Assert.NotSame(level, text.gameObject);
        Assert.Null(InstantiateEntity.AndGet<Button>(level));
    }

    [Fact]
    public void ZipUtilZipsFilesAndUnzipsThemElsewhere()
    {
        // A fresh temp folder, deleted with its contents in finally even if an assert fails.
        string folder = Directory.CreateTempSubdirectory().FullName;
        try
        {
            File.WriteAllText(Path.Combine(folder, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(folder, "b.txt"), "beta");
            string zip = Path.Combine(folder, "pack.zip");
            ZipUtil.Zip(zip, Path.Combine(folder, "a.txt"), Path.Combine(folder, "b.txt"));
            ZipUtil.Unzip(zip, Path.Combine(folder, "out"));
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(folder, "out", "a.txt")));
            Assert.Equal("beta", File.ReadAllText(Path.Combine(folder, "out", "b.txt")));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void TimeEffectManagerDrivesTheTimeScaleByItsCurveInRealTime()
    {
        Engine.Echo = false;
        Engine.Reset();
        var effects = new GameObject("Effects").AddComponent<TimeEffectManager>();
        // A linear curve from 0.2 to 1 over one second: at 0.5 it gives 0.2 + 0.8 × 0.5 = 0.6.
        effects.SlowMoCurve = AnimationCurve.Linear(0f, 0.2f, 1f, 1f);
        Engine.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);

        TimeEffectManager.Inst.ActivateSlowMo();
        Engine.Run(0.5f);
        Assert.InRange(Time.timeScale, 0.55f, 0.65f);
        Engine.Run(1f);
        // Once the curve ends the scale is back to 1, and a scale set by hand is then left alone.
        Assert.Equal(1f, Time.timeScale);
        Time.timeScale = 0.5f;
        Engine.Run(0.5f);
        Assert.Equal(0.5f, Time.timeScale);
    }
}
