/*
 * Plays the example's scenes through Engine the way a player would. Each test starts afresh with
 * Scenes.Start; Play then clicks Play and steps two frames, so the game scene's scripts have
 * awoken, started and updated once. From there a test presses buttons, sets axes and steps frames,
 * then checks script fields, object positions and everything printed. The constructor sends the
 * console into a StringWriter, and Count matches a pattern against all text printed so far, so
 * script and sound prints can be counted. StopRain turns the stone spawner off so that platform
 * weights change only as the test makes them.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DigitalRuby.PyroParticles;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game through the example's scenes as a player would, one test a job.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test's text starts empty.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // This redirects the console for the whole process, so prints from the stubs and the
        // scripts all land in output.
        Console.SetOut(output);
    }

    [Fact]
    public void PlayStartsARoundWithOnePlayerPerConnectedPad()
    {
        // Three names with an empty one in the middle give two players, Player 0 and Player 1,
        // each on the platform with its own index.
        GameObject cam = Play("Pad 1", "", "Pad 3");
        Assert.Equal(4, cam.GetComponent<GameController>().platforms.Count);
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        Assert.Equal(new[] { "Player 0", "Player 1" }, players.Select(p => p.name));
        for (int i = 0; i < 2; i++)
        {
            Assert.Same(Scenes.Platforms[i].transform, players[i].transform.parent);
            Assert.Equal(1, Platform(i).totalWeight);
            // Each player first aims at the next platform, and its indicator over that platform
            // sits at z 0. Indicator 3 over platform 3, with no player 3, sits at z 140.
            Assert.Equal(i + 1, players[i].GetComponent<Player>().targetPlattformIndex);
            Assert.Equal(0, IndicatorZ(i + 1, i));
        }
        Assert.Equal(140, IndicatorZ(3, 3));
        Assert.Contains("Sound: 01 start", output.ToString());
    }

    [Fact]
    public void PauseStopsPlatformsPlayersAndRainUntilPressedAgain()
    {
        Play("Pad 1", "Pad 2");
        // Press steps one frame, so the game is already paused before the heights and counts are
        // read.
        Press("Pause");
        float height = Scenes.Platforms[0].transform.position.y;
        int stones = Count("stone at");
        Press("Jump0");
        Frames(60);
        Assert.Equal(height, Scenes.Platforms[0].transform.position.y);
        Assert.Equal(0, Count("jump at"));
        Assert.Equal(stones, Count("stone at"));
        Press("Pause");
        // A single frame after the second press, the platform has started sinking again.
        Assert.True(Scenes.Platforms[0].transform.position.y < height);
    }

    [Fact]
    public void StonesRainOverPlatformsAndCountWhereTheyLand()
    {
        Play();
        // Together with Play's two frames, this makes 120 frames.
        Frames(118);
        int spawned = Count("stone at");
        Assert.InRange(spawned, 9, 10);
        Transform falling = GameObject.Find("Spawned Stones").transform;
        for (int i = 0; i < falling.childCount; i++)
        {
            // Each stone still falling hangs within 0.01 of some platform's x.
            Assert.Contains(Scenes.Platforms, p => Math.Abs(p.transform.position.x - falling.GetChild(i).position.x) < 0.01f);
        }
        int landed = 0;
        for (int i = 0; i < 4; i++)
        {
            Transform models = Scenes.Platforms[i].transform.GetChild(0);
            Assert.Equal(Platform(i).currStones, Platform(i).totalWeight);
            Assert.Equal(Platform(i).currStones, Enumerable.Range(0, models.childCount).Count(j => models.GetChild(j).gameObject.activeSelf));
            landed += Platform(i).currStones;
        }
        Assert.True(landed > 0);
        // Every spawned stone is either still under Spawned Stones or has been counted as landed.
        Assert.Equal(spawned - falling.childCount, landed);
    }

    [Fact]
    public void PlatformSinksUnderItsWeightAndLeavesTheGame()
    {
        GameObject cam = Play("Pad 1");
        StopRain(cam);
        float height = Scenes.Platforms[0].transform.position.y;
        Frames(1);
        // One frame with the player's weight of 1 lowers platform 0 by 0.005, checked to four
        // decimals.
        Assert.Equal(height - 0.005f, Scenes.Platforms[0].transform.position.y, 4);
        for (int i = 0; i < 10; i++)
        {
            // Ten stones on empty platform 2 sink it within one frame.
            Platform(2).AttachStone();
        }
        Frames(1);
        Assert.True(Platform(2).isSunk);
        Frames(600);
        Assert.DoesNotContain(Scenes.Platforms[2], cam.GetComponent<GameController>().platforms);
        Assert.False(Scenes.Platforms[2].activeSelf);
        // From target 1, the step right passes gone platform 2 and lands on 3.
        Axis("Horizontal0", 1);
        Assert.Equal(3, GameObject.Find("Player 0").GetComponent<Player>().targetPlattformIndex);
        Assert.Equal(0, IndicatorZ(3, 0));
    }

    [Fact]
    public void HorizontalAxisAimsAtOtherPlatformsSkippingItsOwnAndWrapping()
    {
        Play("Pad 1", "Pad 2", "Pad 3", "Pad 4");
        Player second = GameObject.Find("Player 1").GetComponent<Player>();
        // Player 1 aims at 2. One step left skips its own platform 1 and gives 0, the next wraps
        // to 3, and a step right wraps back to 0.
        Axis("Horizontal1", -1);
        Assert.Equal(0, second.targetPlattformIndex);
        Assert.Equal(0, IndicatorZ(0, 1));
        Assert.NotEqual(0, IndicatorZ(2, 1));
        Assert.False(second.anim.GetBool("isRight"));
        Axis("Horizontal1", -1);
        Assert.Equal(3, second.targetPlattformIndex);
        Assert.True(second.anim.GetBool("isRight"));
        Axis("Horizontal1", 1);
        Assert.Equal(0, second.targetPlattformIndex);
        Player last = GameObject.Find("Player 3").GetComponent<Player>();
        Axis("Horizontal3", -1);
        Assert.Equal(2, last.targetPlattformIndex);
    }

    [Fact]
    public void JumpCarriesThePlayerAndItsWeightToTheTarget()
    {
        StopRain(Play("Pad 1", "Pad 2"));
        Axis("Horizontal0", 1);
        Press("Jump0");
        Frames(120);
        GameObject player = GameObject.Find("Player 0");
        Assert.Same(Scenes.Platforms[2].transform, player.transform.parent);
        // The player lands 6.5 above platform 2. Its weight of 1 moves from platform 0 to platform
        // 2, and the aim moves on to 3.
        Assert.Equal(6.5f, player.transform.position.y - Scenes.Platforms[2].transform.position.y, 3);
        Assert.Equal(0, Platform(0).totalWeight);
        Assert.Equal(1, Platform(2).totalWeight);
        Assert.Equal(3, player.GetComponent<Player>().targetPlattformIndex);
        Assert.Equal(1, Count("jump at"));
    }

    [Fact]
    public void FireThrowsAStoneFromTheOwnPlatformToTheTarget()
    {
        StopRain(Play("Pad 1", "Pad 2"));
        Press("Fire0");
        // With no stone on platform 0, Fire throws nothing.
        Frames(60);
        Assert.Equal(0, Platform(1).currStones);
        Platform(0).AttachStone();
        Press("Fire0");
        // The stone leaves the own platform in the same frame as the press.
        Assert.Equal(0, Platform(0).currStones);
        Frames(60);
        Assert.Equal(1, Platform(1).currStones);
        // The landed stone adds to the standing player's weight: 1 + 1 = 2.
        Assert.Equal(2, Platform(1).totalWeight);
        Assert.Equal(1, Count("throw at"));
    }

    [Fact]
    public void APlayerDiesWithItsPlatformAndTheSecondLastDeathEndsTheRound()
    {
        GameController gc = Play("Pad 1", "Pad 2", "Pad 3").GetComponent<GameController>();
        // With three players, the first death leaves two, and the round goes on.
        SinkUntilDeath(gc);
        Frames(1);
        Assert.False(gc.gameOver);

        gc = Play("Pad 1", "Pad 2").GetComponent<GameController>();
        StopRain(gc.gameObject);
        Frames(1200);
        SinkUntilDeath(gc);
        Assert.True(gc.gameOver);
        Assert.True(gc.endScreen.activeSelf);
        float height = Scenes.Platforms[1].transform.position.y;
        // After game over the platforms stop moving. 122 frames after game over is checked, the
        // Main Camera found is a new object whose GameController is not over, so the game scene
        // has been loaded again.
        Frames(60);
        Assert.Equal(height, Scenes.Platforms[1].transform.position.y);
        Frames(62);
        GameObject cam = GameObject.Find("Main Camera");
        Assert.NotSame(gc.gameObject, cam);
        Assert.False(cam.GetComponent<GameController>().gameOver);
    }

    [Fact]
    public void MenuPlayLoadsTheGameKeepingTheMusicAndExitQuits()
    {
        Scenes.Start("Pad 1");
        GameObject music = GameObject.Find("Music");
        Scenes.Click("Play");
        // The load happens at the end of this frame.
        Frames(1);
        Assert.NotNull(GameObject.Find("Main Camera"));
        Assert.Null(GameObject.Find("Menu"));
        Assert.Same(music, GameObject.Find("Music"));
        // Exit quits at once, without stepping a frame.
        Scenes.Start("Pad 1");
        Scenes.Click("Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void FireCollisionForwardScriptHandsEachCollisionOnWithItsObject()
    {
        Scenes.Start();
        GameObject target = new GameObject("Target");
        target.AddComponent<BoxCollider>();
        Handler handler = new Handler();
        target.AddComponent<FireCollisionForwardScript>().CollisionHandler = handler;
        GameObject stone = new GameObject("Stone");
        // The unit boxes touch once the stone has fallen more than 1. Under 9.81 that takes about
        // sqrt(2 / 9.81) = 0.45 s, roughly 27 frames, which is well within 60.
        stone.transform.position = new Vector3(0, 2, 0);
        stone.AddComponent<BoxCollider>();
        stone.AddComponent<Rigidbody>();
        Frames(60);
        Assert.Same(target, handler.obj);
        // The handler gets the forwarding object, and the collision names the other object, the
        // stone.
        Assert.Same(stone, handler.collision.gameObject);
    }

    [Fact]
    public void OccupiedPlatformTakesNoMoreWeightAndStonesStopAtMaxWeightPlusOne()
    {
        StopRain(Play("Pad 1", "Pad 2"));
        Press("Jump0");
        Frames(120);
        Assert.Same(Scenes.Platforms[1].transform, GameObject.Find("Player 0").transform.parent);
        Assert.Equal(1, Platform(1).totalWeight);
        Press("Jump0");
        Frames(120);
        // Player 0's second jump leaves platform 1's weight at 1, and Player 1 is its
        // CurrentPlayer.
        Assert.Equal(1, Platform(1).totalWeight);
        Assert.Same(GameObject.Find("Player 1"), Platform(1).CurrentPlayer);
        for (int i = 0; i < 12; i++)
        {
            Platform(2).AttachStone();
        }
        // Twelve stones stop at 10, the number of stone models on a platform.
        Assert.Equal(10, Platform(2).currStones);
    }

    static GameObject Play(params string[] pads)
    {
        Scenes.Start(pads);
        Scenes.Click("Play");
        // The load runs at the end of the first frame; the second frame runs the new scripts'
        // Start and Update.
        Frames(2);
        return GameObject.Find("Main Camera");
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step();
        }
    }

    static void Press(string button)
    {
        Engine.Press(button);
        // A pressed button is down for exactly this one frame.
        Frames(1);
    }

    static void Axis(string axis, float value)
    {
        Engine.SetAxis(axis, value);
        // Input clears axes at each frame's end, so the value lasts only the first of these frames
        // and the second runs with it back at 0.
        Frames(2);
    }

    static void StopRain(GameObject cam)
    {
        cam.GetComponent<StoneSpawner>().spawnStonesBool = false;
    }

    static void SinkUntilDeath(GameController gc)
    {
        SelectCharacter sc = gc.GetComponent<SelectCharacter>();
        int alive = sc.playersAlive;
        for (int i = 0; i < 9; i++)
        {
            Platform(0).AttachStone();
        }
        // Stepping stops as soon as a player dies, after 600 frames at most, and exactly one death
        // is then required.
        for (int i = 0; i < 600 && sc.playersAlive == alive; i++)
        {
            Frames(1);
        }
        Assert.Equal(alive - 1, sc.playersAlive);
    }

    static PlattformBehaviour Platform(int index)
    {
        return Scenes.Platforms[index].GetComponent<PlattformBehaviour>();
    }

    static float IndicatorZ(int platform, int player)
    {
        // Finds the player's indicator within the platform's group and returns its world z.
        return GameObject.Find("Indicators " + platform).transform.Find("Indicator " + player).position.z;
    }

    int Count(string text)
    {
        // The argument is a regular expression, not plain text.
        return Regex.Matches(output.ToString(), text).Count;
    }

    class Handler : ICollisionHandler
    {
        public GameObject obj;
        public Collision collision;

        /// <summary>
        /// Keeps only the last collision handed on.
        /// </summary>
        public void HandleCollision(GameObject obj, Collision c)
        {
            this.obj = obj;
            collision = c;
        }
    }
}
