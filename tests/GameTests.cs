/*
 * Plays the example's scenes through Host.Run, with the same commands as the console, and checks
 * what the scripts leave on the scene objects: positions, velocities, arrow counts, Animator
 * triggers and flags. Each test begins with Host.Load, which rebuilds the scene, but statics such
 * as Counter.jump_count outlive it, so counts are checked against the value found at the start.
 * Times are counted in frames of 1/60 s, so 60 frames make one second.
 */
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time, each through the example's own scenes.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static void Run(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
    }

    static GameObject Player => GameObject.Find("Player_cube");
    static Rigidbody Body => Player.GetComponent<Rigidbody>();
    static Transform Camera => GameObject.Find("Main Camera").transform;
    static int Arrows => Engine.objects.FindAll(o => o.name == "Arrow(Clone)").Count;

    /// <summary>
    /// Two vectors pass as equal when they lie less than 0.01 apart.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
    }

    [Fact]
    public void TitleSubtitleBlinksAndSpaceStartsStage01()
    {
        Host.Load("Title");
        // The subtitle is expected to flip every 20 frames: shown after 19, hidden at the 20th,
        // shown again at the 40th.
        Run("frames 19");
        Assert.StartsWith("title: subtitle shown", Host.State());
        Run("frames 1");
        Assert.StartsWith("title: subtitle hidden", Host.State());
        Run("frames 20");
        Assert.StartsWith("title: subtitle shown", Host.State());
        Run("frames 20");
        Assert.StartsWith("title: subtitle hidden", Host.State());
        // The scene changes at the end of that one frame, and Stage01's player is still at its
        // built position because no frame has yet run there.
        Run("key space", "frames 1");
        Assert.StartsWith("Stage01: player (0.00, 1.00, 0.00)", Host.State());
    }

    [Fact]
    public void DragLaysArrowsAndReleaseLaunchesOppositeWithAFlame()
    {
        Host.Load("Stage01");
        int jumps = Counter.jump_count;
        Run("down 0 0", "move -100 -100");
        Assert.Equal(5, Arrows);
        float step = Mathf.Sqrt(0.5f);
        // With step = sqrt(0.5), about 0.7071, the first arrow is expected near (-0.283, 3.717,
        // 0), along the drag's down-left direction.
        Near(new Vector3(-0.4f * step, 4f - 0.4f * step, 0f), GameObject.Find("Arrow(Clone)").transform.position);
        Run("up");
        Assert.Equal(0, Arrows);
        // (5/6 * 220 + 300) = 483.33, times the 0.02 of AddForce gives 9.667, times 0.7071 gives
        // 6.84 on x and on y: up and right, opposite the drag.
        float speed = (5f / 6f * 220f + 300f) * 0.02f * step;
        Near(new Vector3(speed, speed, 0f), Body.velocity);
        Assert.Equal(jumps + 1, Counter.jump_count);
        Assert.Contains("jump", GameObject.Find("flame_huge").GetComponent<Animator>().triggers);
        Assert.Empty(GameObject.Find("flame_mid").GetComponent<Animator>().triggers);
    }

    [Fact]
    public void ArrowsStopAtSixAndGoBackWhenTheDragShortens()
    {
        Host.Load("Stage01");
        // A drag of 1000 pixels still gives only 6 arrows, and shortening it to 90 pixels takes
        // them back to 2.
        Run("down 0 0", "move 1000 0");
        Assert.Equal(6, Arrows);
        Run("move 90 0");
        Assert.Equal(2, Arrows);
    }

    [Fact]
    public void FourBoostsPushThenOnlyCountUntilLanding()
    {
        Host.Load("Stage01");
        int jumps = Counter.jump_count;
        string[] launch = { "down 0 0", "move 0 -50", "up" };
        // Four launches light all four flames; the fifth leaves the velocity unchanged while still
        // counting a jump, until land lets a launch push again.
        for (int i = 0; i < 4; i++) Run(launch);
        foreach (string flame in new[] { "flame_small", "flame", "flame_mid", "flame_huge" })
            Assert.Contains("jump", GameObject.Find(flame).GetComponent<Animator>().triggers);
        Vector3 before = Body.velocity;
        Run(launch);
        Assert.Equal(before, Body.velocity);
        Assert.Equal(jumps + 5, Counter.jump_count);
        Run("land");
        Run(launch);
        Assert.True(Body.velocity.y > 5f);
    }

    [Fact]
    public void CameraKeepsItsOffsetWithXCappedBeforeTheTurn()
    {
        Host.Load("Stage01");
        Player.transform.position = new Vector3(10f, 5f, 0f);
        Run("frames 1");
        // The camera is expected to keep an offset of (0, 3, -12) from the player; at player x 40
        // its x stops at 29.
        Near(Player.transform.position + new Vector3(0f, 3f, -12f), Camera.position);
        Player.transform.position = new Vector3(40f, 5f, 0f);
        Run("frames 1");
        Assert.Equal(29f, Camera.position.x);
    }

    [Fact]
    public void FoldTurnsTheCameraAndMovesPlayIntoTheYZPlane()
    {
        Host.Load("Stage01");
        int jumps = Counter.jump_count;
        Player.GetComponent<PlayerController>().autobed = false;
        // After Fold, a drag and release lays no arrows and counts no jump.
        Run("enter Fold", "frames 1", "down 0 0", "move -100 -100", "up");
        Assert.Equal(0, Arrows);
        Assert.Equal(jumps, Counter.jump_count);
        Run("key q", "frames 1");
        Assert.False(Body.useGravity);
        // AngleAxis puts sin 45°, about 0.7071, in the vector part of a 90° turn, so dividing by
        // it gives the unit axis (0, -1, 0).
        Near(new Vector3(0f, -1f, 0f), new Vector3(Player.transform.rotation.x, Player.transform.rotation.y, Player.transform.rotation.z) / 0.7071f);
        // 180 frames are 3 s, after which the turn is expected complete at 90 with the camera at
        // offset (12, 3, 0).
        Run("frames 180");
        Assert.Equal(90f, GameObject.Find("Main Camera").GetComponent<camearaChase>().rotation_record);
        Vector3 turned = Camera.position;
        Near(Player.transform.position + new Vector3(12f, 3f, 0f), turned);
        Run("frames 20");
        Near(turned + new Vector3(0f, 0f, 6f), Camera.position);
        Assert.True(Body.useGravity);
        Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY, Body.constraints);
        // In the turned play a drag along screen x moves the cube along z, with x velocity held at
        // 0.
        Run("down 0 0", "move -100 0", "up");
        Assert.Equal(0f, Body.velocity.x);
        Assert.True(Body.velocity.z > 5f);
    }

    [Fact]
    public void BedSlowsTheCubeAndCarriesItToItsEnd()
    {
        Host.Load("Stage01");
        Body.velocity = new Vector3(10f, 5f, 3f);
        Run("enter Bed");
        // (10, 5, 3) becomes (2, 1, 0): x and y scaled by 0.2 and z dropped.
        Near(new Vector3(2f, 1f, 0f), Body.velocity);
        Collider collider = Player.GetComponent<Collider>();
        Assert.Equal(0f, collider.material.bounciness);
        Assert.Equal(0.2f, collider.material.dynamicFriction, 4);
        Assert.False(collider.enabled);
        Assert.False(Body.useGravity);
        Body.velocity = Vector3.zero;
        Run("frames 60");
        // At 5 units a second, 60 frames move the cube 5 units from (0, 1, 0) toward (20, 2, 0),
        // to about (4.99, 1.25, 0); 240 more reach the end, about 20.02 away.
        Near(new Vector3(0f, 1f, 0f) + Vector3.Normalize(new Vector3(20f, 1f, 0f)) * 5f, Player.transform.position);
        Run("frames 240");
        Near(new Vector3(20f, 2f, 0f), Player.transform.position);
    }

    [Fact]
    public void DrinkSellsOnlyWithQHeld()
    {
        Host.Load("Stage01");
        GameObject machine = GameObject.Find("DrinkMachine");
        Run("stay Drink");
        Assert.True(machine.activeSelf);
        Assert.Equal(520f, Player.GetComponent<PlayerController>().powerMax);
        // q pressed on an earlier frame, still held when the physics step comes
        Run("hold q", "frames 1", "stay Drink", "release q");
        Assert.False(machine.activeSelf);
        Assert.Equal(2000f, Player.GetComponent<PlayerController>().powerMax);
    }

    [Fact]
    public void EndFliesTheCameraAndFadesToTheLeaderboardAndRRestartsTheCount()
    {
        Host.Load("Stage01");
        Run("down 0 0", "move 0 -50", "up", "enter End");
        Assert.True(Player.GetComponent<Collider>().enabled);
        Assert.True(Body.useGravity);
        // r resets the count to 0 and puts the camera back at (0, 4, -12).
        Run("key r", "frames 1");
        Assert.Equal(0, Counter.jump_count);
        Near(new Vector3(0f, 4f, -12f), Camera.position);
        // 8700 frames are 145 s of camera flight with the scene still Stage01; 400 more frames
        // bring the leaderboard.
        Run("enter End", "frames 8700");
        Near(new Vector3(65.76f, 53.06f, 105.74f), Camera.position);
        Assert.Equal("Stage01", Host.scene);
        Run("frames 400");
        Assert.Equal("LeaderBoard_Online", Host.scene);
    }

    [Fact]
    public void FlameTakesTheSpriteAtAResourcePathAndNoneWhereThereIsNoImage()
    {
        Host.Load("Stage01");
        SpriteRenderer renderer = GameObject.Find("flame_huge").GetComponent<SpriteRenderer>();
        // The fourth word is the argument: flame names an image found under Resources,
        // no_such_image names none and leaves the sprite null.
        Run("send flame_huge changeSpriteByImage flame");
        Assert.Equal("flame", renderer.sprite.name);
        Run("send flame_huge changeSpriteByImage no_such_image");
        Assert.Null(renderer.sprite);
    }
}
