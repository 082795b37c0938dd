/*
 * Checks the example's scenes end to end: each test loads a scene by name, advances it with
 * Engine.Step, presses or releases space, and asserts the player's position, velocity or
 * components. The static constructor registers the scenes before any test runs. Load must come
 * before body is read, since it fetches the Rigidbody2D again from the newly made player.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in keeps its scene in static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    Rigidbody2D body;
    Vector3 player => Program.player.transform.position;

    static JobTests() => Program.AddScenes();

    void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        body = Program.player?.GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// The closure counts down once per check, so Step(2) checks 2, 1 and 0 and runs exactly two
    /// steps, and Step(0) runs none.
    /// </summary>
    static void Step(int steps = 1) => StepUntil(() => steps-- == 0);

    static void StepUntil(Func<bool> done)
    {
        // At most 1000 steps are run, so a condition that never comes true ends the loop and
        // leaves the assertions to fail.
        for (int i = 0; i < 1000 && !done(); i++) Engine.Step();
    }

    void AssertVelocity(float x, float y)
    {
        Assert.Equal(x, body.linearVelocityX, 3);
        Assert.Equal(y, body.linearVelocityY, 3);
    }

    void JumpFromGroundAt(float x)
    {
        StepUntil(() => player.x >= x);
        Keyboard.Press("space");
        // 25 steps are 0.5 s at 0.02 s each.
        Step(25);
    }

    [Fact]
    public void ZipZapClimbsWhileHeldAndFallsWhenReleased()
    {
        Load("ZipZap");
        Step(10);
        Assert.Equal(-9f, player.x, 3);
        // -9 is -10 plus 5 × 10 × 0.02, and -0.8 is a steady -4 × 10 × 0.02.
        Assert.Equal(-0.8f, player.y, 3);
        Keyboard.Press("space");
        Step(10);
        Assert.Equal(0f, player.y, 3);
        AssertVelocity(5, 4);
        Keyboard.Release("space");
        Step();
        AssertVelocity(5, -4);
    }

    [Fact]
    public void GravityFlipsOnEachPressCapsSpeedHalvesItOnAFlipAndDropsItAtABound()
    {
        // One step's speed change at gravity scale 3 is about -0.5886.
        const float gravityStep = -9.81f * 3 * 0.02f;
        Load("Gravity");
        Step(15);
        AssertVelocity(5, -7 + gravityStep);
        Keyboard.Press("space");
        Step();
        Assert.Equal(-3f, body.gravityScale);
        // -7/2 - gravityStep = -3.5 + 0.5886 = -2.9114.
        AssertVelocity(5, -7 / 2f - gravityStep);
        StepUntil(() => player.y > 2.9f);
        Step(5);
        AssertVelocity(5, -gravityStep);
        Keyboard.Press("space");
        Step();
        Assert.Equal(3f, body.gravityScale);
    }

    [Theory]
    [InlineData("ZipZap", 10, 3)]
    [InlineData("Gravity", -10, -3)]
    [InlineData("JumpDash", 10, 4.66)]
    public void EachModeKeepsYWithinItsBounds(string scene, float y, float bound)
    {
        Load(scene);
        Program.player.transform.position = new Vector3(-10, y, 0);
        Step();
        // For Gravity the range is -3.1 to -2.999.
        Assert.InRange(player.y, bound - 0.1f, bound + 0.001f);
    }

    [Fact]
    public void JumpDashJumpsOnTheGroundAndDashesFlatOnceUntilLanding()
    {
        Load("JumpDash");
        JumpFromGroundAt(-5);
        Assert.True(player.y > -2.5f);
        Keyboard.Press("space");
        // This is checked with no step after the press, and 6.92 is Lerp(7, 5, 0.02 / 0.5 = 0.04)
        // = 7 - 2 × 0.04.
        AssertVelocity(6.92f, 0);
        Step(12);
        // Lerp(7, 5, 0.52) = 5.96.
        AssertVelocity(Mathf.Lerp(7, 5, 13 * 0.02f / 0.5f), 0);
        Step(13);
        AssertVelocity(5, -9.81f * 0.02f);
        Keyboard.Press("space");
        Step();
        Assert.Equal(5f, body.linearVelocityX);
        StepUntil(() => body.linearVelocityY == 0);
        JumpFromGroundAt(0);
        Keyboard.Press("space");
        Assert.True(body.linearVelocityX > 6.9f);
    }

    [Theory]
    [InlineData("ZipZap")]
    [InlineData("Gravity")]
    [InlineData("JumpDash")]
    public void ObstacleSendsThePlayerBackToTheStart(string scene)
    {
        Load(scene);
        var trail = Program.player.GetComponent<TrailRenderer>();
        StepUntil(() => !trail.emitting);
        Assert.Equal(-10f, player.x);
        Assert.Equal(0f, player.y);
        Step();
        Assert.True(trail.emitting);
    }

    [Fact]
    public void StrictEnemyBouncesADashAndTheDashComesBack()
    {
        Load("JumpDash");
        JumpFromGroundAt(0);
        Keyboard.Press("space");
        StepUntil(() => body.linearVelocityY > 0);
        AssertVelocity(3.75f, 6.25f);
        Step(4);
        Keyboard.Press("space");
        Assert.Equal(3.75f, body.linearVelocityX);
        Step(2);
        Keyboard.Press("space");
        Assert.True(body.linearVelocityX > 6.9f);
    }

    [Theory]
    [InlineData(2, 5)]
    [InlineData(9, 3.75)]
    public void AJumpIntoAnEnemyBouncesOnlyOffThePlainOne(float jumpAt, float speedAfter)
    {
        Load("JumpDash");
        JumpFromGroundAt(jumpAt);
        Assert.Equal(speedAfter, body.linearVelocityX);
    }

    [Fact]
    public void CameraFollowsThePlayerSideways()
    {
        Load("Gravity");
        Step(20);
        var camera = Program.camera.transform.position;
        Assert.Equal((player.x + 5, 0f, -10f), (camera.x, camera.y, camera.z));
    }

    [Fact]
    public void ButtonsLoadTheNamedSceneAndZipZap()
    {
        Load("Menu");
        Program.buttons.BtnLoadScene("Gravity");
        Assert.NotNull(Program.player.GetComponent<GravityMovement>());
        Program.buttons.LoadZipZap();
        Assert.Equal("ZipZap", Program.scene);
        var player = Program.player;
        // An unknown name is refused before the old objects are cleared, so the scene and player
        // stay.
        Program.buttons.BtnLoadScene("Nowhere");
        Assert.Equal("ZipZap", Program.scene);
        Assert.Same(player, Program.player);
    }
}
