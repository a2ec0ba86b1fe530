/*
 * Exercises the segment obstacles by building a scene with Play.Start or by hand, stepping frames
 * through Engine and asserting on component state. Most tests lay out the moving segment with the
 * debug buttons, press Play, run for set spans and then toggle the obstacle's GameObject off and
 * on to check that it resets. The hand-built tests begin with Engine.Reset and create their root
 * objects inactive through Asleep, so no component sets itself up before every field is assigned;
 * only the final SetActive or Generate call starts it. Each scene test ends with
 * Play.NoExceptions.
 */
using System.Collections.Generic;
using System.Linq;
using CoinRush.Components;
using CoinRush.Components.SegmentComponents;
using CoinRush.Enums;
using UnityEngine;
using Xunit;

public class ObstacleTests
{
    /// <summary>
    /// A parentless object is left inactive and a parented one active, so children built under an
    /// inactive root wake only when that root is switched on. SetActive runs before SetParent,
    /// which is why a child is active in itself though not in the hierarchy.
    /// </summary>
    private static GameObject Asleep(string name, Transform parent = null)
    {
        var entity = new GameObject(name);
        entity.SetActive(parent != null);
        entity.transform.SetParent(parent);
        return entity;
    }

    /// <summary>
    /// Switching off and then on fires the disable and enable callbacks in that order, which is how
    /// the tests make an obstacle reset.
    /// </summary>
    private static void Toggle(Component obstacle)
    {
        obstacle.gameObject.SetActive(false);
        obstacle.gameObject.SetActive(true);
    }

    // Lays level 1 out as NewStart, Moving with the debug segment buttons, as a user can, and finds that obstacle.
    private static T InTheMovingSegment<T>(SceneBuilder scene) where T : Component
    {
        scene.Tap("Moving");
        scene.Tap("CreateLayout");
        // Takes the first instance found, so the check relies on the Moving segment holding the
        // obstacle sought.
        return Object.FindObjectsOfType<T>()[0];
    }

    [Theory]
    [InlineData(EnemyCoin.MovementType.Pursue)]
    [InlineData(EnemyCoin.MovementType.Slalom)]
    public void EnemyCoinWakesNearTheCoinSteersLeavesATrailTumblesOnAHitAndResets(EnemyCoin.MovementType type)
    {
        SceneBuilder scene = Play.Start();
        var enemy = InTheMovingSegment<EnemyCoin>(scene);
        var body = enemy.GetComponent<Rigidbody>();
        var leader = enemy.GetComponent<Leader>();
        Vector3 start = enemy.transform.position;
        enemy.movementType = type;

        // Held to the right, so the coin is off the enemy's line.
        scene.Tap("Play");
        // The extra frame between FingerDown and FingerMove gives the drag its starting point; 540
        // to 600 is a 60 pixel move to the right, which keeps the coin off the enemy's line.
        Engine.FingerDown(540f, 400f);
        Engine.Frame();
        Engine.FingerMove(600f, 400f);
        Engine.Run(0.3f);
        // After 0.3 the enemy is still asleep and kinematic; by 1.0 the coin is close enough for
        // it to wake and start moving.
        Assert.True(!enemy.alive && body.isKinematic);

        Engine.Run(0.7f);
        Assert.True(enemy.alive && !body.isKinematic);
        // A positive x angle on Graphic shows the enemy's graphic has turned while it moves.
        Assert.True(enemy.Graphic.localEulerAngles.x > 0f);
        // Pursuit turns toward the coin on the right; a slalom first swings to the left.
        Assert.InRange(enemy.transform.forward.x * (type == EnemyCoin.MovementType.Pursue ? 1f : -1f), 0.01f, 1f);
        // Only the horizontal speed is measured, since y is dropped, so any falling does not count
        // toward the 19 to 20 range.
        Assert.InRange(new Vector3(body.velocity.x, 0f, body.velocity.z).magnitude, 19f, 20f);
        Assert.Equal(3, leader.FollowerList.Count);
        for (int i = 0; i < 3; i++)
        {
            Assert.True(leader.FollowerList[i].GetComponent<Rigidbody>().isKinematic);
            // Follower i sits on the recorded pose 5*(i+1) entries back from the newest one:
            // follower 0 at Count-5, follower 2 at Count-15, so the trail spaces followers five
            // records apart.
            Assert.Equal(leader.PosRotList[leader.PosRotList.Count - 5 * (i + 1)].pos, leader.FollowerList[i].transform.position);
        }

        // The rotation is captured right after the hit, so the check shows the heading does not
        // change over the next 0.5, while constraints are cleared and drag drops to 0.
        enemy.HitObstacle(scene.Coin.gameObject);
        Quaternion heading = enemy.transform.rotation;
        Engine.Run(0.5f);
        Assert.True(body.constraints == RigidbodyConstraints.None && body.drag == 0f);
        Assert.Equal(heading, enemy.transform.rotation);

        // The followers are copied first because the reset empties FollowerList; the copy lets the
        // test check that each one was deactivated.
        List<Follower> followers = leader.FollowerList.ToList();
        Toggle(enemy);
        Assert.True(!enemy.alive && body.isKinematic && body.drag == 1f);
        // The reset puts the enemy back at the position it had before Play, restores drag 1 and
        // makes the body kinematic again.
        Assert.Equal(start, enemy.transform.position);
        Assert.Empty(leader.FollowerList);
        Assert.All(followers, one => Assert.False(one.gameObject.activeSelf));
        Play.NoExceptions();
    }

    [Fact]
    public void RollingShapeSpinsAboutItsRightAxisOnceTheCoinIsNear()
    {
        SceneBuilder scene = Play.Start();
        var shape = InTheMovingSegment<RollingShape>(scene);
        var body = shape.GetComponent<Rigidbody>();

        scene.Tap("Play");
        // Before the coin comes near, the shape has no spin; after 0.5 of play it spins at 100
        // about its own right axis.
        Assert.Equal(Vector3.zero, body.angularVelocity);
        Engine.Run(0.5f);
        Assert.Equal(shape.transform.right * 100f, body.angularVelocity);

        Toggle(shape);
        // The toggle clears the spin, so a reused shape starts still.
        Assert.Equal(Vector3.zero, body.angularVelocity);
        Play.NoExceptions();
    }

    // The segment's mover slides from x -2.5 to -1.5 and back in a second, once the coin is within 8 of it.
    [Theory]
    [InlineData(false, false, false, -1.5f)]
    [InlineData(false, true, false, -2.5f)]
    [InlineData(true, false, false, float.NaN)]
    [InlineData(false, false, true, -2.5f)]
    public void MoverFollowsItsCurveOnceTheCoinIsNear(bool repeat, bool reverse, bool dud, float endX)
    {
        // Rows: a plain run ends at -1.5; reverse ends at -2.5; a repeating mover is still between
        // the ends, which NaN marks; a dud with DudChance 1 stays at -2.5.
        SceneBuilder scene = Play.Start();
        var mover = InTheMovingSegment<Mover>(scene);
        var box = mover.GetComponent<BoxCollider>();
        mover.Repeat = repeat;
        mover.Reverse = reverse;
        mover.DudChance = dud ? 1f : 0f;
        mover.DisableColliderOnActivation = true;
        // The toggle after setting the fields puts the mover through its disable and enable
        // callbacks with the new values already in place.
        Toggle(mover);

        scene.Tap("Play");
        Engine.Run(0.3f);
        // At 0.3 the coin is not yet near, so the collider is still on; by 0.8 activation has
        // switched it off, except for a dud, which keeps it.
        Assert.True(box.enabled);
        Engine.Run(0.5f);
        Assert.Equal(dud, box.enabled);
        Engine.Run(1.5f);
        // A repeating mover keeps cycling, so only a range strictly inside both ends is checked.
        if (float.IsNaN(endX))
            Assert.InRange(mover.transform.position.x, -2.49f, -1.51f);
        else
            Assert.Equal(endX, mover.transform.position.x, 3);

        Toggle(mover);
        // The toggle turns the collider back on, whatever activation did to it.
        Assert.True(box.enabled);
        Play.NoExceptions();
    }

    [Fact]
    public void AnObstacleJustPassedGetsAFadedMaterialCopyOnce()
    {
        SceneBuilder scene = Play.Start();
        // An Enemy-tagged trigger at z 25 lies on the coin's straight path, so the coin passes
        // through it within the 3 second run.
        var block = new GameObject("Block") { tag = "Enemy" };
        block.transform.position = new Vector3(0f, 0.5f, 25f);
        block.AddComponent<BoxCollider>().isTrigger = true;
        var shared = new Material(Shader.Find("Standard")) { color = Color.red };
        var renderer = block.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = shared;

        scene.Tap("Play");
        Engine.Run(3f);

        // One component and one log line show that the fade is applied only once, even though the
        // coin stays in the trigger over several frames.
        Assert.Single(block.GetComponents<FadedObstacle>());
        // The renderer gets its own copy with alpha 0.2, while the shared material keeps its
        // opaque red for every other user.
        Assert.NotSame(shared, renderer.sharedMaterial);
        Assert.Equal(0.2f, renderer.sharedMaterial.GetColor("_Color").a, 3);
        Assert.Equal(Color.red, shared.color);
        Assert.Single(Engine.Log, line => line.Contains("Fading::Block"));
        Play.NoExceptions();
    }

    [Theory]
    [InlineData(EndlessGeneratorType.FromPrefabList)]
    [InlineData(EndlessGeneratorType.Shuffled)]
    public void SegmentHolderLaysSegmentsAheadRemovesPassedOnesAndStopsWhenTheCoinFell(EndlessGeneratorType type)
    {
        Engine.Echo = false;
        Engine.Reset();
        GameObject prefabs = Asleep("Prefabs");

        // Builds an inactive segment prefab under Prefabs whose EndPos sits length ahead on z, so
        // a segment of length 10 spans local z 0 to 10.
        GameObject Segment(string name, float length)
        {
            var segment = Asleep(name, prefabs.transform).AddComponent<Segment>();
            segment.StartPos = Asleep("StartPos", segment.transform).transform;
            segment.EndPos = Asleep("EndPos", segment.transform).transform;
            segment.EndPos.localPosition = new Vector3(0f, 0f, length);
            return segment.gameObject;
        }

        // The world starts inactive so that GameStateManager and SegmentHolder have every field
        // set before they wake on SetActive.
        GameObject world = Asleep("Endless");
        world.AddComponent<GameStateManager>();
        var holder = world.AddComponent<SegmentHolder>();
        holder.GeneratorType = type;
        holder.StartSegment = Segment("Start", 10f);
        holder.SegmentPrefabList.Add(Segment("Short", 10f));
        holder.SegmentPrefabList.Add(Segment("Long", 20f));
        holder.MaxSegmentCount = 4;
        holder.PlayerTransform = new GameObject("Player").transform;
        var manager = Asleep("Game").AddComponent<RunManager>();
        world.SetActive(true);
        Engine.Frame();

        Assert.Equal(4, holder.SegmentList.Count);
        Assert.Equal("Start", holder.SegmentList[0].name);
        for (int i = 1; i < 4; i++)
            Assert.Equal(holder.SegmentList[i - 1].EndPos.position, holder.SegmentList[i].StartPos.position);

        // At z 21 the player is past Start, which ends at z 10, so the holder drops it and lays
        // another segment to keep four.
        holder.PlayerTransform.position = new Vector3(0f, 0f, 21f);
        Engine.Run(0.05f);
        Assert.Equal(4, holder.SegmentList.Count);
        Assert.NotEqual("Start", holder.SegmentList[0].name);

        // Once the coin has fallen the state is GameOver, and moving the player far ahead to z 200
        // lays no new segments.
        manager.CoinFell();
        holder.PlayerTransform.position = new Vector3(0f, 0f, 200f);
        Engine.Run(0.5f);
        Assert.Equal(GameStateManager.State.GameOver, GameStateManager.gameStateManager.state);
        Assert.Equal(4, holder.SegmentList.Count);
        Play.NoExceptions();
    }

    [Fact]
    public void DisperserPlacesScaledThingsInsideItsBoundsWithoutOverlapAndClears()
    {
        Engine.Echo = false;
        Engine.Reset();
        // Thing prefab with bounds 2 by 2 on x and z, kept inactive under Prefabs so that
        // FindObjectsOfType will not count it later.
        var thing = Asleep("Rock", Asleep("Prefabs").transform).AddComponent<Thing>();
        thing.Bounds = Asleep("Bounds", thing.transform).transform;
        thing.Bounds.localScale = new Vector3(2f, 1f, 2f);

        var disperser = new GameObject("Disperser").AddComponent<Disperser>();
        // The area is scaled 20 by 20, a half extent of 10 around the centre at (100, 0, 50).
        disperser.transform.position = new Vector3(100f, 0f, 50f);
        disperser.Bounds = new GameObject("Area").transform;
        disperser.Bounds.localScale = new Vector3(20f, 1f, 20f);
        disperser.ThingPrefabList.Add(thing.gameObject);
        disperser.ThingBoundSize = new Vector3(2f, 1f, 2f);
        disperser.MaxThings = 30;
        disperser.Generate();

        List<Thing> things = disperser.ThingList;
        Assert.InRange(things.Count, 5, 30);
        foreach (Thing one in things)
        {
            Vector3 offset = one.transform.position - disperser.transform.position, scale = one.transform.localScale;
            // Each thing stays within 10 minus its own scale of the centre; a thing at scale 1.2
            // can sit at most 8.8 away on x or z.
            Assert.True(Mathf.Abs(offset.x) <= 10f - scale.x && Mathf.Abs(offset.z) <= 10f - scale.z);
            Assert.InRange(scale.x, 0.75f, 1.25f);
            foreach (Thing other in things.Where(other => other != one))
            {
                Vector3 gap = one.transform.position - other.transform.position, sum = scale + other.transform.localScale;
                // Two things do not overlap when they are apart on x or z by at least the sum of
                // their scales; scales 1 and 1.2 need a gap of 2.2 on one axis. The 1e-4 allows
                // for float rounding.
                Assert.True(Mathf.Abs(gap.x) >= sum.x - 1e-4f || Mathf.Abs(gap.z) >= sum.z - 1e-4f);
            }
        }

        disperser.Clear();
        // Clear empties the list and removes the instances from the scene.
        Assert.Empty(disperser.ThingList);
        Assert.Empty(Object.FindObjectsOfType<Thing>());
        Play.NoExceptions();
    }
}
