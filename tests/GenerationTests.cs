/*
 * Generation tests check how levels are built, in two groups. The first plays the scene: segments
 * laid end to end from the origin, the A/B toggle picking the level list, colour schemes tinting
 * fog, background and materials, and the debug segment buttons. The second calls the data classes
 * directly to pin their selection rules with small hand-made lists. Those rule tests call
 * Engine.Reset, and where Random is involved they compare sets or results across seeds rather than
 * exact orders.
 */
using System.Collections.Generic;
using System.Linq;
using CoinRush.Components;
using CoinRush.Components.ABTest;
using CoinRush.Data;
using CoinRush.Enums;
using CoinRush.Extensions;
using HyperCasual.Core.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GenerationTests
{
    private static LevelLayoutManager Layout(SceneBuilder scene)
    {
        // The layout manager sits on the run object that SceneBuilder exposes.
        return scene.Run.GetComponent<LevelLayoutManager>();
    }

    private static string Names(IEnumerable<GameObject> segments)
    {
        // Joins the names with single spaces, so a whole layout can be compared as one string.
        return string.Join(" ", segments.Select(segment => segment.name));
    }

    private static SegmentListData List(ShuffleType shuffle, params string[] names)
    {
        // Builds a segment list whose segments are bare GameObjects named after the given names,
        // with the given shuffle type.
        var list = ScriptableObject.CreateInstance<SegmentListData>();
        list.Shuffle = shuffle;
        list.Segments.AddRange(names.Select(name => new GameObject(name)));
        return list;
    }

    private static ColorSchemeData Scheme(string name)
    {
        // Only the name is set; the rule tests identify schemes by name alone.
        var scheme = ScriptableObject.CreateInstance<ColorSchemeData>();
        scheme.name = name;
        return scheme;
    }

    //+
    // The jobs, played through the scene
    //+

    [Fact]
    public void EachLevelIsLaidEndToEndFromTheOriginWithSegmentsOfItsGenerator()
    {
        SceneBuilder scene = Play.Start();
        LevelLayoutManager layout = Layout(scene);

        // Segments start at 0, 10 and 30, so the second one is 20 m long, and the end segment
        // follows at 50.
        Assert.Equal(new[] { 0f, 10f, 30f }, layout.Layout.Select(segment => segment.transform.position.z));
        Assert.Equal(50f, layout.EndSegment.transform.position.z);
        Assert.All(layout.Layout.Skip(1), segment => Assert.Contains(segment.name, new[] { "Straight", "Gate" }));

        // Skip moves on to level 2, whose generator lays four segments drawn from its own pool.
        Assert.True(scene.Tap("Skip"));
        Engine.Run(0.1f);

        Assert.Equal(4, layout.Layout.Count);
        Assert.All(layout.Layout.Skip(1), segment => Assert.Contains(segment.name, new[] { "Left", "Right", "Center", "Zigzag", "Moving" }));
        Play.NoExceptions();
    }

    [Fact]
    public void ToggleABBeforeTheGameInitializesLoadsTheOptimizedList()
    {
        Engine.Echo = false;
        SceneBuilder scene = SceneBuilder.Build();
        // One frame creates the toggle but does not initialize the game yet; the tap must come
        // before the Run that does.
        Engine.Frame();

        Assert.True(scene.Tap("ToggleAB"));
        Engine.Run(0.1f);

        Assert.Equal("LevelListB", scene.Run.GetComponent<LevelFunnelManager>().LevelList.name);
        Assert.Equal("B Funnel", Object.FindObjectsOfType<ToggleAB>().Single().Button.GetComponentInChildren<Text>().text);
        Play.NoExceptions();
    }

    [Fact]
    public void TheLevelsSchemeColoursFogBackgroundAndSegmentsAndTheDebugPanelOverridesIt()
    {
        SceneBuilder scene = Play.Start();
        LevelLayoutManager layout = Layout(scene);
        Camera camera = scene.Run.GetComponent<LevelCamaraManager>().MainCamera.GetComponent<Camera>();
        Renderer floor = layout.Layout[1].GetComponentInChildren<SegmentFloor>().GetComponent<Renderer>();
        Renderer block = layout.Layout.SelectMany(segment => segment.GetComponentsInChildren<Renderer>()).First(renderer => renderer.CompareTag("Enemy"));

        // With no override the level uses Day: white fog, cyan background and the Day materials.
        Assert.Equal("Day", layout.ColorScheme.name);
        Assert.Equal(Color.white, RenderSettings.fogColor);
        Assert.Equal(Color.cyan, camera.backgroundColor);
        Assert.Equal("Day Floor", floor.sharedMaterial.name);
        Assert.Equal("Day Obstacle", block.sharedMaterial.name);

        // Tapping a scheme button applies it at once, with no rebuild.
        Assert.True(scene.Tap("Dusk"));
        Assert.Equal(Color.gray, RenderSettings.fogColor);
        Assert.Equal(Color.magenta, camera.backgroundColor);
        Assert.Equal("Dusk Floor", floor.sharedMaterial.name);
        Assert.Equal("Dusk Obstacle", block.sharedMaterial.name);

        // Tapping the same button again clears the selection and restores the level's own scheme.
        Assert.True(scene.Tap("Dusk"));
        Assert.Null(ColorSchemeSelection.Scheme);
        Assert.Equal(Color.white, RenderSettings.fogColor);
        Assert.Equal("Day Floor", floor.sharedMaterial.name);
        Play.NoExceptions();
    }

    [Fact]
    public void TheTestSegmentButtonsChooseTheSegmentsOfTheRebuiltLevelInTheirOrder()
    {
        SceneBuilder scene = Play.Start();
        LevelLayoutManager layout = Layout(scene);
        GameObject oldEnd = layout.EndSegment.gameObject;

        Assert.True(scene.Tap("CreateLayout"));
        // With no segment queued, CreateLayout does nothing and logs no refresh.
        Assert.False(Play.Logged("DebugLevelRefresh::Performing"));

        Assert.True(scene.Tap("Zigzag"));
        Assert.True(scene.Tap("Center"));
        // The label shows the button's zero-based place in the queue: Center was tapped second, so
        // it reads [1].
        Assert.Equal("Center [1]", Object.FindObjectsOfType<SegmentSelectionButton>().Single(button => button.name == "Center").GetComponentInChildren<Text>().text);
        Assert.True(scene.Tap("CreateLayout"));

        Assert.Equal("NewStart Zigzag Center", Names(layout.Layout));
        Assert.Equal(new[] { 0f, 10f, 30f }, layout.Layout.Select(segment => segment.transform.position.z));
        // The check uses ==, under which a destroyed object counts as null, so it confirms the
        // rebuild destroyed the old end segment.
        Assert.True(oldEnd == null);
        Play.NoExceptions();
    }

    //+
    // The rules
    //+

    [Theory]
    [InlineData(2, 0)]
    [InlineData(3, 1)]
    [InlineData(9, 1)]
    public void LevelRangesAddUpFromLevelZeroAndTheLastGeneratorTakesTheRest(int level, int generator)
    {
        var list = ScriptableObject.CreateInstance<LevelListData>();
        // Ranges of 3 and 2 cover levels 0–2 and 3–4. Any later level, such as 9, falls to the
        // last generator.
        list.Levels.Add(new LevelGeneratorData { LevelRange = 3 });
        list.Levels.Add(new LevelGeneratorData { LevelRange = 2 });

        Assert.Same(list.Levels[generator], list.GetGenerator(level));
    }

    [Theory]
    [InlineData(40, 0)]
    [InlineData(41, 1)]
    [InlineData(71, 1)]
    public void ARollTakesTheFirstPackageWhoseWeightReachesItAndTheLastPastThemAll(int roll, int package)
    {
        // Weights act as thresholds, not running sums: roll 40 meets 40, roll 41 passes it and
        // meets 70, and 71 passes both and takes the last.
        var packages = new List<LevelSegmentListData> { new LevelSegmentListData { Weight = 40 }, new LevelSegmentListData { Weight = 70 } };

        Assert.Same(packages[package], packages.GetPackage(roll));
    }

    [Fact]
    public void AnOptimizedResponseShowsOnTheToggleWhichSwitchesBackToTheDefaultList()
    {
        Engine.Echo = false;
        SceneBuilder scene = SceneBuilder.Build();
        // An active response switches the config to list B.
        LevelOptimizationConfig.Instance.HandleResponse(LevelOptimizationConfig.AbTest.active);
        // A second copy, as a scene reload brings, keeps the optimized choice.
        new GameObject("LevelOptimization").AddComponent<LevelOptimizationConfig>();
        Assert.Same(scene.LevelListB, LevelOptimizationConfig.Instance.LevelsList);
        // One frame lets the toggle read the state and show "B Funnel".
        Engine.Frame();
        Text label = Object.FindObjectsOfType<ToggleAB>().Single().Button.GetComponentInChildren<Text>();
        Assert.Equal("B Funnel", label.text);

        Assert.True(scene.Tap("ToggleAB"));
        Engine.Run(0.1f);

        Assert.Equal("A Funnel", label.text);
        Assert.Equal("LevelListA", scene.Run.GetComponent<LevelFunnelManager>().LevelList.name);
    }

    [Fact]
    public void ASequenceDrawsFromPackagesSortedByWeightInListOrderRefillingEmptiedOnes()
    {
        Engine.Reset();
        // The heavy package is linear, so its segments come out a1, a2, a3 and then repeat once
        // the list is emptied and refilled.
        SegmentListData heavy = List(ShuffleType.Linear, "a1", "a2", "a3");
        var generator = new LevelGeneratorData
        {
            SegmentCount = new RandomInt(20, 20),
            Packages = new List<LevelSegmentListData> { new LevelSegmentListData { Weight = 100, Target = heavy }, new LevelSegmentListData { Weight = 50, Target = List(ShuffleType.Linear, "b1") } }
        };

        // A count of 20 is fixed by giving RandomInt equal bounds.
        List<string> sequence = generator.GenerateSequence().Select(segment => segment.name).ToList();

        Assert.Equal(20, sequence.Count);
        Assert.Contains("b1", sequence);
        // With b1 removed, the remaining names must cycle a1, a2, a3 in order (index % 3). Drawing
        // also must not shrink the asset's own list, which still holds three segments.
        Assert.All(sequence.Where(name => name != "b1").Select((name, index) => name == heavy.Segments[index % 3].name), Assert.True);
        Assert.Equal(3, heavy.Segments.Count);

        // With a count of 0 and only the heavy package, the sequence is the package's full list in
        // order.
        generator.SegmentCount = new RandomInt(0, 0);
        generator.Packages.RemoveAt(1);
        Assert.Equal("a1 a2 a3", Names(generator.GenerateSequence()));
    }

    [Fact]
    public void RandomPicksAvoidThePreviousLevelsSegments()
    {
        Engine.Reset();
        var generator = new LevelGeneratorData
        {
            SegmentCount = new RandomInt(2, 2),
            Packages = new List<LevelSegmentListData> { new LevelSegmentListData { Weight = 100, Target = List(ShuffleType.Random, "s1", "s2", "s3", "s4", "s5", "s6", "s7", "s8") } }
        };
        // With 8 segments and 2 per level, each new level must share no segment with the one
        // before.
        List<GameObject> previous = generator.GenerateSequence();

        for (int level = 0; level < 10; level++)
        {
            List<GameObject> sequence = generator.GenerateSequence();
            Assert.Empty(sequence.Intersect(previous));
            previous = sequence;
        }
    }

    [Fact]
    public void LevelsWithoutAForcedSchemeUseEachAvailableOneOnceBeforeAnyRepeats()
    {
        Engine.Reset();
        var map = ScriptableObject.CreateInstance<ColorSchemeMap>();
        // Three schemes over six levels: levels 0–2 must use each scheme once, and so must levels
        // 3–5.
        map.AvailableSchemesTemplate.AddRange(new[] { Scheme("A"), Scheme("B"), Scheme("C") });
        map.UpdateLists();

        List<string> shown = Enumerable.Range(0, 6).Select(level => map.GetScheme(level).name).ToList();
        Assert.Equal(new[] { "A", "B", "C" }, shown.Take(3).OrderBy(name => name));
        Assert.Equal(new[] { "A", "B", "C" }, shown.Skip(3).OrderBy(name => name));
    }

    [Fact]
    public void AChangeLevelAddsOneSchemeTheFirstTimeAndTheNextGameRestoresTheAddedOnes()
    {
        // Twelve seeds keep the check independent of any one random pick.
        for (int seed = 0; seed < 12; seed++)
        {
            Engine.Reset();
            Random.InitState(seed);
            var map = ScriptableObject.CreateInstance<ColorSchemeMap>();
            map.AvailableSchemesTemplate.Add(Scheme("Day"));
            map.AdditionalSchemesTemplate.AddRange(new[] { Scheme("A"), Scheme("B"), Scheme("C") });
            map.UpdateLists();

            // Level 9 adds one additional scheme. Asking again returns the same one, and level 19
            // adds a different one, so the available list grows from Day to 3, with level 9's pick
            // at index 1.
            ColorSchemeData added = map.GetScheme(9);
            Assert.Same(added, map.GetScheme(9));
            Assert.NotSame(added, map.GetScheme(19));
            Assert.Equal(3, map.AvailableSchemes.Count);
            Assert.Same(added, map.AvailableSchemes[1]);

            ColorSchemeMap next = Object.Instantiate(map);
            // A copy of the map rebuilds its lists and must end with the same available schemes,
            // added ones included.
            next.UpdateLists();
            Assert.Equal(map.AvailableSchemes, next.AvailableSchemes);
        }
    }

    [Theory]
    [InlineData(ShuffleType.Linear, true)]
    [InlineData(ShuffleType.Random, false)]
    public void ATestSegmentListKeepsItsOrderOnlyWhenLinear(ShuffleType shuffle, bool inOrder)
    {
        Engine.Reset();
        SegmentListData list = List(shuffle, "s1", "s2", "s3", "s4", "s5", "s6");
        List<GameObject> original = list.Segments.ToList();

        List<GameObject> layout = CoinRush.Utilities.TestUtilities.GenerateTestSegmentList.Perform(list);

        // Perform must keep the given order only for a Linear list. Either way it returns the same
        // members, and it leaves the source list unchanged.
        Assert.Equal(inOrder, layout.SequenceEqual(original));
        Assert.Equal(original.OrderBy(segment => segment.name), layout.OrderBy(segment => segment.name));
        Assert.Equal(original, list.Segments);
    }
}
