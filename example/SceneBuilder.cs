/*
 * Builds the whole game scene in code and offers two probes, Tap and Show, through which the
 * console driver acts and observes. Create makes each top-level object through Root, which leaves
 * it inactive and records it. It makes each template through Prefab, under a holder that is never
 * activated. All components, data assets and button calls are wired while nothing is awake. Build
 * then activates the recorded roots in creation order, so the game's components wake only once
 * every reference they read is in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using CoinRush.Components;
using CoinRush.Components.ABTest;
using CoinRush.Components.GameComponents;
using CoinRush.Components.UIComponents;
using CoinRush.Components.UIComponents.DebugUI;
using CoinRush.Currency;
using CoinRush.Data;
using CoinRush.Skins;
using CoinRush.UIComponents;
using HyperCasual.Core;
using HyperCasual.Core.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part of loading the game: builds in code the scene, the prefabs (children of an
/// inactive holder, so they get no messages) and the data assets that the game's code looks up, with
/// the buttons wired as the inspector would. Art is blank placeholders.
/// </summary>
public class SceneBuilder
{
    /// <summary>
    /// Handles for the console driver and for later build steps: Show reads Run's components and
    /// the Coin, and CreateLevels fills both level lists before the optimization config takes them
    /// at the end of Create.
    /// </summary>
    public RunManager Run;
    public Coin Coin;
    public LevelListData LevelList;
    public LevelListData LevelListB;
    public SkinsData Skins;
    /// <summary>
    /// Set inactive before any template is added beneath it, so no component on a template ever
    /// wakes.
    /// </summary>
    public GameObject Prefabs;

    /// <summary>
    /// Top-level objects in the order Root made them. Build activates them in this order, so
    /// SoundManager and SkinsState, made first, wake before Input, Game and the rest.
    /// </summary>
    private readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// LevelInterfaceManager has no field for this panel, so it is kept here for Show to list
    /// beside the screens.
    /// </summary>
    private GameObject noInternetPanel;
    /// <summary>
    /// One empty mesh shared by every solid, the hill and the enemy trail; skins get meshes of
    /// their own.
    /// </summary>
    private readonly Mesh mesh = new Mesh { name = "Placeholder" };

    /// <summary>
    /// Starts the engine afresh, on an Android device of that API level, builds the scene and wakes it, as
    /// loading the scene would.
    /// </summary>
    public static SceneBuilder Build(int androidSdkLevel = 0)
    {
        Engine.Reset();
        Engine.SetPlatform(RuntimePlatform.Android, androidSdkLevel);
        var scene = new SceneBuilder();
        scene.Create();

        // Activation waits until Create has finished, so no component wakes while a reference it
        // needs is still unset.
        foreach (GameObject root in scene.roots)
            root.SetActive(true);

        return scene;
    }

    //+
    // The commands of the start
    //+

    /// <summary>
    /// Clicks the active, interactable button of that name that was made last, then runs a frame.
    /// </summary>
    public bool Tap(string name)
    {
        // FindObjectsOfType skips inactive objects, so templates under the Prefabs holder and
        // hidden screens never match. Several screens have a button named Close, which is why the
        // choice among active matches matters. A disabled button is passed over, so an enabled one
        // of the same name can still be found.
        Button button = Object.FindObjectsOfType<Button>().LastOrDefault(candidate => candidate.name == name && candidate.interactable);

        if (button == null)
            return false;

        // A throwing handler is logged rather than ending the session, and the frame still runs
        // afterwards, so true means only that a button was found and clicked, not that its
        // handlers succeeded.
        try
        {
            button.onClick.Invoke();
        }
        catch (Exception exception)
        {
            Debug.LogException(exception.InnerException ?? exception);
        }

        Engine.Frame();
        return true;
    }

    /// <summary>
    /// Gathers a text report, one item per line: each active screen with its visible texts, the
    /// debug view and menu when shown, then the coin's position and whether it is alive, the level
    /// and the coin balance.
    /// </summary>
    public string Show()
    {
        var lines = new List<string>();

        LevelInterfaceManager screens = LevelInterfaceManager.Instance;
        GameObject[] all =
        {
            screens.StartRunMenu, screens.LevelHud, screens.TutorialHud, screens.LevelReviveHud, screens.LevelFailedMenu,
            screens.LevelCompletedMenu, screens.RateUsHud, screens.PauseHud, screens.SettingsMenu, screens.QuitHud,
            screens.SkinsScreen, screens.SkinConditionScreen, screens.PurchaseSkinScreen, noInternetPanel
        };

        // activeInHierarchy leaves out anything whose parent is inactive, such as the templates
        // under Prefabs, so only shown screen instances are listed.
        foreach (GameObject screen in all.Where(screen => screen.activeInHierarchy))
            lines.Add("screen " + screen.name + ": " + string.Join(" | ", Texts(screen)));

        GameObject debugView = Run.GetComponent<LevelDebugManager>().DebugView;
        if (debugView.activeInHierarchy)
            lines.Add("debug view: " + string.Join(" | ", Texts(debugView)).Replace("\n", " "));

        GameObject debugMenu = Run.GetComponent<LevelDebugManager>().DebugMenu;
        if (debugMenu.activeInHierarchy)
            lines.Add("debug menu: " + string.Join(" | ", Texts(debugMenu)));

        lines.Add(string.Format("coin: {0} {1}", Coin.transform.position, Coin.alive ? "rolling" : "stopped"));
        // CurrentLevel is printed plus one, so a CurrentLevel of 0 prints "level: 1".
        lines.Add(string.Format("level: {0}  coins: {1}", Run.GetComponent<LevelFunnelManager>().CurrentLevel + 1, GameCurrencyManager.Instance.CurrentAmount));
        return string.Join(Environment.NewLine, lines);
    }

    private static IEnumerable<string> Texts(GameObject screen)
    {
        // Walks the screen and its active children in hierarchy order and yields only non-empty UI
        // Text and TextMeshPro labels; images and empty labels, such as those Label makes by
        // default, give nothing.
        foreach (Graphic graphic in screen.GetComponentsInChildren<Graphic>())
        {
            if (graphic is Text text && text.text.Length > 0)
                yield return text.text;
            else if (graphic is TextMeshProUGUI tmp && tmp.text.Length > 0)
                yield return tmp.text;
        }
    }

    //+
    // The scene
    //+

    private void Create()
    {
        Prefabs = new GameObject("Prefabs");
        Prefabs.SetActive(false);

        // Sound and skins come first, so their roots head the wake order.
        CreateSound();
        CreateSkins();

        GameObject input = Root("Input");
        input.AddComponent<InputListener>();
        input.AddComponent<Joystick>();

        GameObject data = Root("DataHolder");
        data.AddComponent<DataHolder>();
        Root("Framerate").AddComponent<FramerateManager>();
        Root("bootstrap").AddComponent<AppsFlyerDemoScript>();

        GameObject noInternet = Root("NoInternet");
        noInternetPanel = Child(noInternet, "NoInternetPanel");
        noInternet.AddComponent<NoInternetHUD>().Panel = noInternetPanel;

        // The coin must exist before CreateCameras, which points the virtual cameras at
        // Coin.FollowTarget.
        Coin = CreateCoin();
        GameObject tail = Root("Tail");
        tail.AddComponent<PlayerTailManager>().coinTail = CreateTailPrefab();

        GameObject game = Root("Game");
        // Run is set here, before CreateScreens and CreateDebug, because their buttons call into
        // it. MakeButton adds no call when the target is null, so creating Run later would leave
        // those buttons with nothing to call.
        Run = game.AddComponent<RunManager>();
        // CreateLevels fills LevelList and LevelListB, which the optimization config takes at the
        // end of this method, so it must run before that point.
        CreateLevels(game.AddComponent<LevelLayoutManager>(), game.AddComponent<LevelFunnelManager>());
        CreateCameras(game.AddComponent<LevelCamaraManager>(), game.AddComponent<LevelFinishManager>());
        game.AddComponent<GameCurrencyManager>();
        game.AddComponent<NativeCampaignManager>();
        CreateScreens(game.AddComponent<LevelInterfaceManager>());
        CreateDebug(game.AddComponent<LevelDebugManager>());
        game.AddComponent<SpawnAreaController>();

        // A background element, jittered at each game start.
        GameObject hill = Child(game, "Hill", 15f, 0f, 60f);
        hill.AddComponent<MeshFilter>().mesh = mesh;
        hill.AddComponent<MeshRenderer>().sharedMaterial = Paint("Hill");
        var jitter = hill.AddComponent<RandomizeTransformData>();
        // Only X and Z position, Y rotation and the three scale axes are given a range; the other
        // components stay zero.
        jitter.PositionRange = new Vector3(3f, 0f, 10f);
        jitter.RotationRange = new Vector3(0f, 180f, 0f);
        jitter.ScaleRange = new Vector3(0.5f, 0.5f, 0.5f);

        GameObject config = Root("LevelOptimization");
        var optimization = config.AddComponent<LevelOptimizationConfig>();
        // LevelListB reaches the game only through this optimized slot; CreateLevels gives the
        // funnel LevelList.
        optimization.LevelsListDefault = LevelList;
        optimization.LevelsListOptimized = LevelListB;
    }

    // A scene object, woken with the rest once the scene is built.
    private GameObject Root(string name)
    {
        // Adding components to an inactive object does not wake them, so everything added to a
        // root waits to Awake until Build activates it.
        var root = new GameObject(name);
        root.SetActive(false);
        roots.Add(root);
        return root;
    }

    private GameObject Prefab(string name)
    {
        // Templates hang under the never-activated Prefabs holder.
        return Child(Prefabs, name);
    }

    private static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f, float z = 0f)
    {
        var child = new GameObject(name);
        // Passing false keeps the child's local values rather than its world ones. The position is
        // then set in the parent's space and is the origin unless given.
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = new Vector3(x, y, z);
        return child;
    }

    private static Material Paint(string name)
    {
        // Every material uses the built-in Standard shader, so only the name tells them apart.
        return new Material(Shader.Find("Standard")) { name = name };
    }

    private GameObject Solid(GameObject parent, string name, Vector3 position, Vector3 scale, Material material)
    {
        GameObject solid = Child(parent, name, position.x, position.y, position.z);
        solid.transform.localScale = scale;
        // The BoxCollider is added before any mesh, so it keeps the default unit size and takes
        // its extent from the scale. For example, a floor scaled 6 by 1 by 20 collides over 6
        // wide, 1 tall and 20 long.
        solid.AddComponent<BoxCollider>();
        solid.AddComponent<MeshFilter>().mesh = mesh;
        solid.AddComponent<MeshRenderer>().sharedMaterial = material;
        return solid;
    }

    private static GameObject Trigger(GameObject parent, string name, float z, float depth = 0.5f)
    {
        GameObject trigger = Child(parent, name, 0f, 0f, z);
        var box = trigger.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // The box is 8 wide, wider than the 6-wide floors, 4 tall, and depth long along the track,
        // 0.5 unless given.
        box.size = new Vector3(8f, 4f, depth);
        return trigger;
    }

    private static Button MakeButton(GameObject parent, string name, Object target = null, string method = null, object argument = null)
    {
        GameObject entity = Child(parent, name);
        entity.AddComponent<Image>();
        var button = entity.AddComponent<Button>();
        // The button's name doubles as its label text, so the word Show prints is the word Tap
        // takes.
        Label(entity, "Label", name);

        // Without a target the button gets no persistent call here; some callers add calls or
        // components to it afterwards.
        if (target != null)
            button.onClick.AddPersistentCall(target, method, argument);

        return button;
    }

    private static Text Label(GameObject parent, string name, string text = "")
    {
        var label = Child(parent, name).AddComponent<Text>();
        // Empty unless given, and Texts skips empty labels, so such a label shows nothing until
        // the game writes to it.
        label.text = text;
        return label;
    }

    private static TextMeshProUGUI Tmp(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<TextMeshProUGUI>();
    }

    //+
    // Sound, skins, the coin
    //+

    public static readonly string[] SoundNames =
    {
        "CoinRoll", "CoinTurn1", "HitObstacle1", "HitObstacle2", "HitObstacle3", "FallGround", "LevelFinished",
        "Land1", "Land2", "Jump", "StartLand", "NextLevel", "Tunnel", "EnterRegister", "Confetti"
    };

    private void CreateSound()
    {
        // Each clip is one second long, 44100 samples at 44100 Hz, mono, and plays at half volume.
        var list = ScriptableObject.CreateInstance<SoundEffectsList>();

        foreach (string sound in SoundNames)
            list.soundsList.Add(new SoundFile { soundName = sound, audioClip = AudioClip.Create(sound, 44100, 1, 44100, false), volume = 0.5f });

        GameObject holder = Root("SoundManager");
        var manager = holder.AddComponent<SoundManager>();
        manager.soundsList = list;
        // The music and three effect channels each get their own AudioSource on a child of the
        // manager.
        manager.musicSource = Child(holder, "Music").AddComponent<AudioSource>();
        manager.sfxSource = Child(holder, "Sfx").AddComponent<AudioSource>();
        manager.additionalSfxSource = Child(holder, "AdditionalSfx").AddComponent<AudioSource>();
        manager.overlappingSfxSource = Child(holder, "OverlappingSfx").AddComponent<AudioSource>();
    }

    private void CreateSkins()
    {
        Skins = ScriptableObject.CreateInstance<SkinsData>();
        // The second argument becomes the asset name, the skin's title, while the id stays
        // separate. Classic is the default, gold has a condition on highest_completed_level with
        // value 1, and ruby is premium with a condition value of 100.
        Skins.skins.Add(Skin("classic", "经典", skin => skin.isDefault = true));
        Skins.skins.Add(Skin("gold", "黄金", skin => skin.condition = new ConditionData { stat = "highest_completed_level", value = 1, description = "1 个关卡" }));
        Skins.skins.Add(Skin("ruby", "红宝石", skin =>
        {
            skin.isPremium = true;
            skin.condition.value = 100;
        }));

        Root("SkinsState").AddComponent<SkinsState>().skinsData = Skins;
    }

    private SkinConfig Skin(string id, string title, Action<SkinConfig> setUp)
    {
        var skin = ScriptableObject.CreateInstance<SkinConfig>();
        skin.name = title;
        skin.id = id;
        // Each skin gets its own empty mesh and a material named after its id.
        skin.mesh = new Mesh { name = id };
        skin.material = Paint(id);
        // setUp runs last, so it can override any default set above.
        setUp(skin);
        return skin;
    }

    private Coin CreateCoin()
    {
        GameObject entity = Root("Coin");
        // Tagged Player. Its start position (0, 0.5, 2) matches the CoinStartPosition that
        // CreateLevels gives CommonSegmentData.
        entity.tag = "Player";
        entity.transform.position = new Vector3(0f, 0.5f, 2f);
        entity.AddComponent<Rigidbody>().drag = 1f;
        // The box is 0.3 across the track, 1 tall and 1 long; the enemy coin and the tail body use
        // the same size.
        entity.AddComponent<BoxCollider>().size = new Vector3(0.3f, 1f, 1f);

        var coin = entity.AddComponent<Coin>();
        coin.AngleLerp = 5f;
        coin.MaxAngle = 60f;
        coin.FadedObstacleMaterial = Paint("Faded");
        coin.body = entity.transform;
        // body is the root transform itself, while the graphics, model holder, trail and markers
        // are children, so they move with it.
        coin.graphics = Child(entity, "Graphics").transform;
        coin.MaterialAndMeshHolder = Child(coin.graphics.gameObject, "Model");
        coin.MaterialAndMeshHolder.AddComponent<MeshFilter>();
        coin.MaterialAndMeshHolder.AddComponent<MeshRenderer>();
        coin.TrailRenderer = Child(entity, "Trail");
        coin.FollowTarget = Child(entity, "FollowTarget").transform;
        coin.VisibilityMarker = Child(entity, "VisibilityMarker").transform;

        var fall = entity.AddComponent<FallDetector>();
        fall.TimeWithNoGroundMax = 0.5f;
        fall.FallTimeMax = 0.3f;
        entity.AddComponent<CoinParticles>().HitParticles = Child(entity, "HitParticles");
        return coin;
    }

    private GameObject CreateTailPrefab()
    {
        GameObject tail = Prefab("CoinTail");
        var coinTail = tail.AddComponent<CoinTail>();
        // The tail template's body is a solid of the coin's size with its own Rigidbody;
        // PlayerTailManager is given this template, not an object in the scene.
        GameObject body = Solid(tail, "Body", Vector3.zero, new Vector3(0.3f, 1f, 1f), Paint("Tail"));
        body.AddComponent<Rigidbody>();
        coinTail.coinTailBody = body.transform;
        return tail;
    }

    //+
    // Segments and levels
    //+

    private void CreateLevels(LevelLayoutManager layout, LevelFunnelManager funnel)
    {
        var floor = Paint("Floor");
        var obstacle = Paint("Obstacle");
        GameObject spawnPoint = CreateSpawnPointPrefab();

        // A track segment 20 long: a floor, coins down the middle, blocks at the given x and z.
        GameObject Track(string name, params Vector2[] blocks)
        {
            // Floor and triggers come from Segment, so the track runs from z 0 to 20. The coin
            // area sits halfway, at z 10, with a 3 by 3 grid of spawn points.
            GameObject segment = Segment(name, 20f, floor);
            GameObject area = Child(segment, "Coins", 0f, 0f, 10f);
            var spawner = area.AddComponent<SpawnArea>();
            spawner.spawnRows = 3;
            spawner.spawnColumns = 3;
            spawner.spawnPointPrefab = spawnPoint;

            foreach (Vector2 block in blocks)
                Solid(segment, "Block", new Vector3(block.x, 0.5f, block.y), Vector3.one, obstacle).tag = "Enemy";

            return segment;
        }

        // Gate's blocks at x -2.5 and 2.5 each cover 2 to 3 on their side, leaving the middle open
        // from -2 to 2.
        var tutorial = Package("Tutorial", Track("Straight"), Track("Gate", new Vector2(-2.5f, 10f), new Vector2(2.5f, 10f)));
        // A single Moving segment is made and put in both easy and hard, so both packages refer to
        // the same template.
        GameObject moving = CreateMovingObstacles(Track("Moving"), obstacle);
        var easy = Package("Easy", Track("Left", new Vector2(-2f, 12f)), Track("Right", new Vector2(2f, 12f)), moving);
        var hard = Package("Hard", Track("Center", new Vector2(0f, 12f)), Track("Zigzag", new Vector2(-1.5f, 6f), new Vector2(1.5f, 14f)), moving);

        var coins = ScriptableObject.CreateInstance<LevelListCurrencyData>();
        // Level 0 gets 3 coins; levels 1 to 100 get 5, with an amountVariance of 1.
        coins.coinIntervals.Add(new CoinsPerLevelInterval { startLevel = 0, endLevel = 0, coinAmount = 3 });
        coins.coinIntervals.Add(new CoinsPerLevelInterval { startLevel = 1, endLevel = 100, coinAmount = 5, amountVariance = 1 });

        // Both lists share the tutorial generator and the coin table. After it, A asks for 3
        // segments per level from easy (weight 40) or hard (weight 100), while B asks for 2 from
        // easy alone.
        LevelList = Levels("LevelListA", coins,
            Generator(1, 2, new LevelSegmentListData { Weight = 100, Target = tutorial }),
            Generator(100, 3, new LevelSegmentListData { Weight = 40, Target = easy }, new LevelSegmentListData { Weight = 100, Target = hard }));
        LevelListB = Levels("LevelListB", coins,
            Generator(1, 2, new LevelSegmentListData { Weight = 100, Target = tutorial }),
            Generator(100, 2, new LevelSegmentListData { Weight = 100, Target = easy }));
        // Only list A goes to the funnel; B is handed to LevelOptimizationConfig at the end of
        // Create.
        funnel.LevelList = LevelList;

        // The common segments are a 10-long new-run start carrying LevelNewStartSegment, a 10-long
        // continue start, a 20-long revive segment and the 80-long end.
        var common = ScriptableObject.CreateInstance<CommonSegmentData>();
        common.CoinStartPosition = new Vector3(0f, 0.5f, 2f);
        common.StartNewRun = Segment("NewStart", 10f, floor);
        common.StartNewRun.AddComponent<LevelNewStartSegment>();
        common.StartContinueRun = Segment("ContinueStart", 10f, floor);
        common.Revive = Segment("Revive", 20f, floor);
        common.End = CreateEndSegment(floor);
        layout.CommonSegments = common;
        layout.SchemeMap = CreateSchemes();
        // The layout's test package points at the hard package.
        layout.TestPackage.Target = hard;
    }

    private GameObject Segment(string name, float length, Material floor)
    {
        GameObject segment = Prefab(name);
        var component = segment.AddComponent<Segment>();
        // StartPos is a trigger at z 0 and EndPos one at z length. The floor is centred at length
        // / 2 and is as long as the segment, so for End, 80 long, it spans z 0 to 80 with its top
        // at y 0.
        component.StartPos = Trigger(segment, "StartPos", 0f).transform;
        component.EndPos = Trigger(segment, "EndPos", length).transform;
        Solid(segment, "Floor", new Vector3(0f, -0.5f, length / 2f), new Vector3(6f, 1f, length), floor).AddComponent<SegmentFloor>();
        return segment;
    }

    // A block that slides to and fro on the left, a shape that rolls on the right and an enemy coin that comes down
    // the middle leaving a trail, each an Enemy named after what it does; a coin keeping to x 1 or 1.5 passes them all.
    private GameObject CreateMovingObstacles(GameObject segment, Material obstacle)
    {
        GameObject block = Solid(segment, "Mover", new Vector3(-2.5f, 0.5f, 6f), Vector3.one, obstacle);
        var mover = block.AddComponent<Mover>();
        // Keys of 0, 1 and 0 at times 0, 0.5 and 1 give a curve that rises and comes back to its
        // start value.
        mover.Curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
        mover.MoveEndPos = new Vector3(1f, 0f, 0f);
        mover.MoveDuration = 1f;
        mover.Repeat = true;
        // The activation distances differ: 8 for the slider, 15 for the rolling shape and 20 for
        // the enemy coin.
        mover.ActivationDistance = 8f;

        GameObject shape = Solid(segment, "RollingShape", new Vector3(2.5f, 0.5f, 10f), Vector3.one, obstacle);
        shape.AddComponent<Rigidbody>();
        shape.AddComponent<RollingShape>().ActivationDistance = 15f;

        // The enemy's followers come from a template under Prefabs: a rigid body with Follower,
        // the shared mesh and the obstacle material.
        GameObject trail = Prefab("EnemyTrail");
        trail.AddComponent<Rigidbody>();
        trail.AddComponent<Follower>();
        trail.AddComponent<MeshFilter>().mesh = mesh;
        trail.AddComponent<MeshRenderer>().sharedMaterial = obstacle;

        GameObject enemy = Solid(segment, "EnemyCoin", new Vector3(0f, 0.5f, 18f), new Vector3(0.3f, 1f, 1f), obstacle);
        // Placed at z 18, near the segment's far end, and turned 180 degrees about y so it faces
        // back towards the segment's start.
        enemy.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        enemy.AddComponent<Rigidbody>().drag = 1f;
        var coin = enemy.AddComponent<EnemyCoin>();
        coin.Graphic = Child(enemy, "Graphic").transform;
        coin.ActivationDistance = 20f;
        var leader = enemy.AddComponent<Leader>();
        leader.FollowerPrefab = trail;
        // The leader gets the trail template as FollowerPrefab, a FollowerCount of 3 and a
        // FollowerDif of 5.
        leader.FollowerCount = 3;
        leader.FollowerDif = 5;

        foreach (GameObject one in new[] { block, shape, enemy })
            one.tag = "Enemy";

        return segment;
    }

    private static SegmentListData Package(string name, params GameObject[] segments)
    {
        var list = ScriptableObject.CreateInstance<SegmentListData>();
        list.name = name;
        list.Segments.AddRange(segments);
        return list;
    }

    private static LevelGeneratorData Generator(int range, int count, params LevelSegmentListData[] packages)
    {
        // count is given as both bounds of the RandomInt, and the packages are copied into a new
        // list.
        return new LevelGeneratorData { LevelRange = range, SegmentCount = new RandomInt(count, count), Packages = packages.ToList() };
    }

    private static LevelListData Levels(string name, LevelListCurrencyData coins, params LevelGeneratorData[] generators)
    {
        var list = ScriptableObject.CreateInstance<LevelListData>();
        list.name = name;
        list.Levels.AddRange(generators);
        list.currencyData = coins;
        return list;
    }

    private GameObject CreateSpawnPointPrefab()
    {
        // The collectable coin is a trigger whose visible part is a child Body. The spawn point
        // keeps it as the template it places, plus a sprite child as its reference.
        GameObject coin = Prefab("CollectableCoin");
        var collectable = coin.AddComponent<CollectableCoin>();
        coin.AddComponent<BoxCollider>().isTrigger = true;
        collectable.collectableCoinBody = Child(coin, "Body");
        collectable.collectableCoinBody.AddComponent<MeshRenderer>();

        GameObject point = Prefab("SpawnPoint");
        var spawn = point.AddComponent<SpawnPoint>();
        spawn.collectableCoinPrefab = coin;
        spawn.refImage = Child(point, "Reference");
        spawn.refImage.AddComponent<SpriteRenderer>();
        return point;
    }

    // The end: finish line, ramp, landing marker, then the tunnel into the next level, which starts at End.
    private GameObject CreateEndSegment(Material floor)
    {
        // Positions along the 80-long end: finish line at z 5, ramp from 6 to 14, camera enter at
        // 20, landing target at x 1.5, z 30, register at 34, camera tunnel at 40, wall at 55,
        // tunnel camera start at 58, tunnel at 62, speed restore at 75, end at 80.
        GameObject segment = Segment("End", 80f, floor);
        var end = segment.AddComponent<LevelEndSegment>();
        // End reuses the EndPos trigger that Segment made at z 80.
        end.End = segment.GetComponent<Segment>().EndPos;

        GameObject confetti = Child(segment, "Confetti", 0f, 2f, 5f);
        // Confetti starts inactive; the finish line lists it under ActivateOnTouch.
        confetti.SetActive(false);
        Trigger(segment, "FinishLine", 5f).AddComponent<FinishLine>().ActivateOnTouch.Add(confetti);

        GameObject ramp = Solid(segment, "Ramp", new Vector3(0f, -0.5f, 10f), new Vector3(6f, 1f, 8f), floor);
        end.FinalJump = ramp.AddComponent<FinalJump>();
        end.LandingTarget = Child(segment, "LandingTarget", 1.5f, 0.5f, 30f).transform;
        end.CameraEnterTrigger = Trigger(segment, "CameraEnter", 20f).AddComponent<PlayerTrigger>();
        end.RegisterTrigger = Trigger(segment, "Register", 34f).AddComponent<PlayerTrigger>();
        end.CameraTunnelTrigger = Trigger(segment, "CameraTunnel", 40f).AddComponent<PlayerTrigger>();
        // The wall is 6 wide, 1 thick and 4 tall, centred at y 2, so it stands from the floor's
        // top at 0 up to 4.
        end.Wall = Solid(segment, "Wall", new Vector3(0f, 2f, 55f), new Vector3(6f, 4f, 1f), floor);
        end.EndTunnelEntryCamStart = Child(segment, "TunnelCamStart", 0f, 3f, 58f).transform;
        end.EndTunnel = Trigger(segment, "Tunnel", 62f).AddComponent<EndTunnelTrigger>();
        end.SpeedRestoreTrigger = Trigger(segment, "SpeedRestore", 75f).AddComponent<PlayerTrigger>();
        return segment;
    }

    private static ColorSchemeMap CreateSchemes()
    {
        ColorSchemeData Scheme(string name, Color fog, Color background)
        {
            var scheme = ScriptableObject.CreateInstance<ColorSchemeData>();
            scheme.name = name;
            scheme.FloorMaterial = Paint(name + " Floor");
            scheme.ObstacleMaterial = Paint(name + " Obstacle");
            scheme.FogColor = fog;
            scheme.BackgroundColor = background;
            return scheme;
        }

        var map = ScriptableObject.CreateInstance<ColorSchemeMap>();
        map.name = "ColorSchemeMap";
        ColorSchemeData day = Scheme("Day", Color.white, Color.cyan);
        // Day is both an available template and the one entry in LevelForcedSchemes.
        map.AvailableSchemesTemplate.Add(day);
        map.AvailableSchemesTemplate.Add(Scheme("Dusk", Color.gray, Color.magenta));
        map.LevelForcedSchemes.Add(day);
        map.AdditionalSchemesTemplate.Add(Scheme("Night", Color.black, Color.blue));
        map.AdditionalSchemesTemplate.Add(Scheme("Neon", Color.green, Color.black));
        // One additional scheme for each change level (10, 20 ... 50).
        map.AdditionalSchemesTemplate.Add(Scheme("Dawn", Color.yellow, Color.red));
        map.AdditionalSchemesTemplate.Add(Scheme("Storm", Color.gray, Color.black));
        map.AdditionalSchemesTemplate.Add(Scheme("Sunset", Color.red, Color.yellow));
        // AvailableSchemes is filled from the templates only after both are added, so it holds Day
        // and Dusk; filling it earlier would leave it short.
        map.AvailableSchemes.AddRange(map.AvailableSchemesTemplate);
        return map;
    }

    //+
    // Cameras
    //+

    private void CreateCameras(LevelCamaraManager cameras, LevelFinishManager finish)
    {
        // The main camera starts at (0, 5, -8) with a TransformReset, and like every camera here
        // it is a root that wakes with the rest.
        GameObject main = Root("Main Camera");
        main.transform.position = new Vector3(0f, 5f, -8f);
        main.AddComponent<Camera>();
        main.AddComponent<TransformReset>();
        cameras.MainCamera = main;

        foreach (string rig in new[] { "Rig Close", "Rig Far" })
        {
            // Both rigs, Close and Far, follow and look at the coin's FollowTarget. Each gets
            // noise, transposer and composer stages and a CameraController pointed at its own
            // virtual camera, and the manager lists both in Targets.
            CinemachineVirtualCamera virtualCamera = VirtualCamera(Root(rig), Coin.FollowTarget);
            virtualCamera.gameObject.AddComponent<CinemachineBasicMultiChannelPerlin>();
            virtualCamera.gameObject.AddComponent<CinemachineTransposer>();
            virtualCamera.gameObject.AddComponent<CinemachineComposer>();
            virtualCamera.gameObject.AddComponent<CameraController>().cinemachineVirtualCamera = virtualCamera;
            cameras.Targets.Add(virtualCamera.gameObject);
        }

        cameras.playerFollowCam = VirtualCamera(Root("Follow Camera"), Coin.FollowTarget);
        // The tunnel camera and the enter-tunnel camera get no follow or look-at target.
        cameras.tunnelCam = VirtualCamera(Root("Tunnel Camera"), null);
        GameObject holder = Root("Enter Tunnel Holder");
        cameras.enterTunnelCamHolder = holder.transform;
        cameras.enterTunnelCam = VirtualCamera(Child(holder, "Enter Tunnel Camera"), null);
        // The holder wakes with the roots, but this child keeps its own inactive state after
        // Build. The finish manager is given both it and the tunnel camera.
        cameras.enterTunnelCam.gameObject.SetActive(false);
        finish.EnterCamera = cameras.enterTunnelCam.gameObject;
        finish.TunnelCamera = cameras.tunnelCam.gameObject;
    }

    private static CinemachineVirtualCamera VirtualCamera(GameObject entity, Transform target)
    {
        // Every virtual camera starts at (0, 4, -6) with a TransformReset.
        entity.transform.position = new Vector3(0f, 4f, -6f);
        entity.AddComponent<TransformReset>();
        var virtualCamera = entity.AddComponent<CinemachineVirtualCamera>();
        virtualCamera.Follow = target;
        virtualCamera.LookAt = target;
        return virtualCamera;
    }

    //+
    // Screens
    //+

    private void CreateScreens(LevelInterfaceManager screens)
    {
        // Each screen is a template under Prefabs; LevelInterfaceManager receives the templates.
        screens.StartRunMenu = CreateStartMenu();
        screens.LevelHud = CreateHud();
        screens.LevelReviveHud = CreateReviveScreen();
        screens.LevelCompletedMenu = CreateCompletedMenu();
        screens.LevelFailedMenu = CreateFailedMenu();

        screens.TutorialHud = Prefab("TutorialHud");
        var finger = screens.TutorialHud.AddComponent<FingerTutorial>();
        finger.FadeTarget = screens.TutorialHud.AddComponent<Image>();
        finger.TimeUntilFade = 1f;
        finger.FadeTime = 0.5f;

        screens.RateUsHud = Prefab("RateUsHud");
        MakeButton(screens.RateUsHud, "Close", screens.RateUsHud.AddComponent<RateUsHud>(), "BakcButtonClicked");

        screens.PauseHud = Prefab("PauseHud");
        // Resume carries two calls in the order added: Run's PauseGame with false, then the
        // manager's PopScreen.
        MakeButton(screens.PauseHud, "Resume", Run, "PauseGame", false).onClick.AddPersistentCall(screens, "PopScreen");
        MakeButton(screens.PauseHud, "RetryFromPause", Run, "RetryFromPause");
        MakeButton(screens.PauseHud, "Settings", screens.PauseHud.AddComponent<SettingsButton>(), "SettingsButtonClicked");

        screens.SettingsMenu = CreateSettings();

        screens.QuitHud = Prefab("QuitHud");
        MakeButton(screens.QuitHud, "Quit", screens.QuitHud.AddComponent<QuitApplication>(), "OnApplicationQuit");
        CloseButton(screens.QuitHud);

        screens.SkinsScreen = CreateSkinsScreen();

        screens.SkinConditionScreen = Prefab("SkinConditionScreen");
        var condition = screens.SkinConditionScreen.AddComponent<SkinConditionView>();
        condition.levelsMessage = Tmp(screens.SkinConditionScreen, "LevelsMessage");
        condition.PremiumMessage = Tmp(screens.SkinConditionScreen, "PremiumMessage");
        condition.currencyIcon = Child(screens.SkinConditionScreen, "CurrencyIcon");
        CloseButton(screens.SkinConditionScreen);

        screens.PurchaseSkinScreen = Prefab("PurchaseSkinScreen");
        var purchase = screens.PurchaseSkinScreen.AddComponent<PurchaseSkinScreen>();
        purchase.spinningCoin = Child(screens.PurchaseSkinScreen, "SpinningCoin");
        purchase.spinningCoin.AddComponent<MeshFilter>();
        purchase.spinningCoin.AddComponent<MeshRenderer>();
        purchase.spinningCoinSecondFace = Child(purchase.spinningCoin, "SecondFace");
        purchase.coinName = Label(screens.PurchaseSkinScreen, "CoinName");
        purchase.priceText = Label(screens.PurchaseSkinScreen, "Price");
        // getButtonText is the Buy button's own label, looked up with inactive objects included.
        purchase.getButtonText = MakeButton(screens.PurchaseSkinScreen, "Buy", purchase, "PurchaseSkin").GetComponentInChildren<Text>(true);
        MakeButton(screens.PurchaseSkinScreen, "Close", purchase, "Close");
    }

    private static void CloseButton(GameObject screen)
    {
        MakeButton(screen, "Close", screen.AddComponent<PopupCloseButton>(), "PopupCloseClicked");
    }

    private GameObject CreateStartMenu()
    {
        GameObject menu = Prefab("StartRunMenu");
        GameObject canvas = Child(menu, "Canvas");
        GameObject window = Child(canvas, "Window");
        Child(window, "Logo");
        // The Settings and Skins buttons call components on the menu's own SettingsLink and
        // SkinsLink children, not on the buttons.
        MakeButton(window, "Settings", Child(menu, "SettingsLink").AddComponent<SettingsButton>(), "SettingsButtonClicked");
        MakeButton(window, "Skins", Child(menu, "SkinsLink").AddComponent<SkinsButton>(), "SkinsButtonClicked");
        GameObject hint = Child(canvas, "Panel-Text");
        hint.AddComponent<Image>();
        Label(hint, "Hint", "点击开始");
        // The play button hides the start menu, which lets the waiting run start.
        MakeButton(canvas, "Play", menu, "SetActive", false);

        // SafeArea is made with a RectTransform from the start, for IphoneCanvasFixer.
        GameObject safeArea = new GameObject("SafeArea", typeof(RectTransform));
        safeArea.transform.SetParent(canvas.transform, false);
        safeArea.AddComponent<IphoneCanvasFixer>();

        var campaign = Child(menu, "NativeCampaign").AddComponent<NativeCampaignElement>();
        campaign.Display = Child(campaign.gameObject, "Display");
        return menu;
    }

    private GameObject CreateHud()
    {
        GameObject hud = Prefab("LevelHud");
        // The canvas group is shared with EnableCanvasGroup below, which is also given the pause
        // button.
        var canvasGroup = hud.AddComponent<CanvasGroup>();
        var progress = hud.AddComponent<LevelProgressDisplay>();
        progress.CurrentDisplay = Tmp(hud, "CurrentLevel").gameObject;
        progress.NextDisplay = Tmp(hud, "NextLevel").gameObject;
        progress.Slider = Child(hud, "Progress").AddComponent<Slider>();
        hud.AddComponent<LevelNameDisplay>().Display = Tmp(hud, "LevelName").gameObject;

        var enable = hud.AddComponent<EnableCanvasGroup>();
        enable.cg = canvasGroup;
        // Pause calls the progress display's PauseBtnClicked.
        enable.button = MakeButton(hud, "Pause", progress, "PauseBtnClicked");

        GameObject coins = Child(hud, "Coins");
        coins.AddComponent<CoinsCounter>().coinAmmount = Label(coins, "Amount");
        return hud;
    }

    private GameObject CreateReviveScreen()
    {
        GameObject screen = Prefab("ReviveScreen");
        var revive = screen.AddComponent<ReviveScreen>();
        revive.counter = Tmp(screen, "Counter");
        revive.fill = Child(screen, "Fill").AddComponent<Image>();
        // Three choices, each calling back into ReviveScreen: Revive, which also carries
        // RVConsumableButton, ReviveWithCoins and NoThanks.
        revive.reviveButton = MakeButton(screen, "Revive", revive, "ClickedRevive").gameObject;
        revive.reviveButton.AddComponent<RVConsumableButton>();
        revive.reviveWithCurrencyButton = MakeButton(screen, "ReviveWithCoins", revive, "ClickedReviveWithCurrency").gameObject;
        revive.retryButton = MakeButton(screen, "NoThanks", revive, "ClickedRetry").gameObject;
        return screen;
    }

    private GameObject CreateCompletedMenu()
    {
        GameObject menu = Prefab("LevelCompletedMenu");
        Label(menu, "Title", "关卡完成");
        // Next gets no persistent call, only a LoadNextLevelOnClick component on the button
        // itself; Retry on the failed menu is built the same way.
        MakeButton(menu, "Next").gameObject.AddComponent<LoadNextLevelOnClick>();

        var newSkin = menu.AddComponent<NewSkinUnlocked>();
        Button skinButton = MakeButton(menu, "NewSkin");
        // NewSkin passes its own button as the argument of NewSkinUnlockedClicked.
        skinButton.onClick.AddPersistentCall(newSkin, "NewSkinUnlockedClicked", skinButton);
        newSkin.newSkinUnlocked = skinButton.gameObject.AddComponent<SkinUnlockedButton>();
        newSkin.newSkinUnlocked.skinName = Label(skinButton.gameObject, "SkinName");

        var balance = menu.AddComponent<ShowCurrentCurrency>();
        balance.Display = Label(menu, "Balance");
        balance.Format = "{0}";
        return menu;
    }

    private GameObject CreateFailedMenu()
    {
        GameObject menu = Prefab("LevelFailedMenu");
        menu.AddComponent<PercentageCompletedDisplay>().Display = Tmp(menu, "Percentage").gameObject;
        MakeButton(menu, "Retry").gameObject.AddComponent<RetryCurrentLevelOnClick>();
        // SkipLevel calls Run's SkipLevel, as the debug menu's Skip button does.
        MakeButton(menu, "SkipLevel", Run, "SkipLevel");
        return menu;
    }

    private GameObject CreateSettings()
    {
        GameObject menu = Prefab("SettingsMenu");
        var settings = menu.AddComponent<SettingsScreen>();
        settings.soundsButton = MakeButton(menu, "Sound", settings, "OnSoundButtonClicked").gameObject.AddComponent<ToggleButton>();
        settings.hapticsButton = MakeButton(menu, "Haptics", settings, "OnHapticButtonClicked").gameObject.AddComponent<ToggleButton>();

        // Each toggle gets On and Off children as its two graphics.
        foreach (ToggleButton toggle in new[] { settings.soundsButton, settings.hapticsButton })
        {
            toggle.onGraphic = Child(toggle.gameObject, "On");
            toggle.offGraphic = Child(toggle.gameObject, "Off");
        }

        // RateUs calls Run's ShowRateUs with true.
        MakeButton(menu, "RateUs", Run, "ShowRateUs", true);
        MakeButton(menu, "Privacy").gameObject.AddComponent<OnClickOpenURL>().Address = "https://example.com/privacy";
        CloseButton(menu);
        return menu;
    }

    private GameObject CreateSkinsScreen()
    {
        GameObject screen = Prefab("SkinsScreen");
        var skins = screen.AddComponent<SkinsManager>();
        // The template is one button inside Grid. Its own Image is the icon, and its Locked and
        // Selected children are its marks.
        Button template = MakeButton(Child(screen, "Grid"), "SkinTemplate");
        skins.Template = template.gameObject.AddComponent<SkinView>();
        skins.Template.icon = template.GetComponent<Image>();
        skins.Template.lockedMark = Child(template.gameObject, "Locked");
        skins.Template.selectedMark = Child(template.gameObject, "Selected");
        CloseButton(screen);
        return screen;
    }

    //+
    // Debug tools
    //+

    private void CreateDebug(LevelDebugManager debug)
    {
        // DebugView is a template with labels for level name, segment name, segment count and FPS;
        // Show prints them on one line when it is active.
        debug.DebugView = Prefab("DebugView");
        var display = debug.DebugView.AddComponent<LevelDebugDisplay>();
        display.LevelNameDisplay = Label(debug.DebugView, "LevelName");
        display.SegmentNameDisplay = Label(debug.DebugView, "SegmentName");
        display.SegmentCountDisplay = Label(debug.DebugView, "SegmentCount");
        display.FPSDisplay = Label(debug.DebugView, "FPS");

        GameObject menu = debug.DebugMenu = Prefab("DebugMenu");
        Button view = MakeButton(menu, "ToggleDebugView");
        var viewToggle = view.gameObject.AddComponent<ToggleDebugView>();
        // SenderText is the toggle button's own label, looked up with inactive objects included.
        viewToggle.SenderText = view.GetComponentInChildren<Text>(true);
        view.onClick.AddPersistentCall(viewToggle, "PerformToggle");

        Button fade = MakeButton(menu, "FadeDebug");
        var fadeToggle = fade.gameObject.AddComponent<FadeDebugToggle>();
        fadeToggle.SenderText = fade.GetComponentInChildren<Text>(true);
        fadeToggle.ToggleText = Label(menu, "DebugNote", "Debug");
        fade.onClick.AddPersistentCall(fadeToggle, "PerformFadeToggle");

        Button ads = MakeButton(menu, "ToggleAds");
        ads.onClick.AddPersistentCall(ads.gameObject.AddComponent<ToggleAds>(), "Toggle");
        // Each of these toggles is added along with its call, then fetched by GetComponent to be
        // given its button, so component and button refer to each other.
        ads.GetComponent<ToggleAds>().Button = ads;
        Button ab = MakeButton(menu, "ToggleAB");
        ab.onClick.AddPersistentCall(ab.gameObject.AddComponent<ToggleAB>(), "Toggle");
        ab.GetComponent<ToggleAB>().Button = ab;
        Button allSkins = MakeButton(menu, "ToggleSkins");
        allSkins.onClick.AddPersistentCall(allSkins.gameObject.AddComponent<ToggleSkins>(), "Toggle");
        allSkins.GetComponent<ToggleSkins>().Button = allSkins;

        Button add = MakeButton(menu, "AddCurrency");
        // The label starts as "+{0}"; AddCurrency is given the button and a Value of 100.
        add.GetComponentInChildren<Text>(true).text = "+{0}";
        var addCurrency = add.gameObject.AddComponent<AddCurrency>();
        addCurrency.Button = add;
        addCurrency.Value = 100;

        MakeButton(menu, "CameraToggle").gameObject.AddComponent<CameraToggle>();
        MakeButton(menu, "CameraSetup").gameObject.AddComponent<ActivateCameraSetupButtons>();
        MakeButton(menu, "Skip", Run, "SkipLevel");

        var schemes = Child(menu, "Schemes").AddComponent<ColorSchemeSelection>();
        schemes.Template = MakeButton(schemes.gameObject, "SchemeTemplate").gameObject;
        var tests = Child(menu, "TestSegments").AddComponent<TestSegmentSelection>();
        tests.Template = MakeButton(tests.gameObject, "SegmentTemplate").gameObject;
        MakeButton(menu, "CreateLayout", tests, "CreateNewLayout");

        debug.DebugCameraSetup = Prefab("DebugCameraSetup");
        var setup = debug.DebugCameraSetup.AddComponent<DebugCameraSetup>();

        // Two camera nodes are made. The buttons "Node 0" and "Node 1" have names with a space,
        // which Tap's rejoining keeps. The roots CameraNode0 and CameraNode1 join roots during
        // Create, so they wake with the others.
        for (int index = 0; index < 2; index++)
        {
            setup.CameraButtons.Add(MakeButton(debug.DebugCameraSetup, "Node " + index));
            debug.CameraNodes.Add(Root("CameraNode" + index));
        }
    }
}
