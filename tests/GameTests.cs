/*
 * xUnit tests that each build a fresh scene through scene, drive it with run, and wait on work
 * done on other threads with until. Scenes share the engine's static behaviour list and the static
 * controller devices. For that reason scene's finally releases both triggers and quits, leaving
 * nothing behind for the next test. The board test plays the feed's side over a loopback TCP
 * listener.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps static state: the tests share one class, so they run one at a time.
public class GameTests {
    // Builds the scene as play/ does; the quit also stops BoardClient's reader thread.
    static void scene(Action<Game> test) {
        Game game = new Game();
        try {
            test(game);
        } finally {
            // The devices live in a static dictionary that outlives the scene. A trigger left held
            // would be seen as already down in the next test.
            SteamVR_Controller.Input(1).hairTrigger = SteamVR_Controller.Input(2).hairTrigger = false;
            Application.Quit();
        }
    }

    /// <summary>
    /// Frames run back to back without sleeping; game time still advances by 1/90 s per frame.
    /// </summary>
    static void run(int frames) {
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    /// <summary>
    /// Polls every 10 ms for up to 5 s. The closing assert makes a timeout fail the test instead of
    /// letting it pass silently.
    /// </summary>
    static void until(Func<bool> done) {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.ElapsedMilliseconds < 5000) Thread.Sleep(10);
        Assert.True(done());
    }

    /// <summary>
    /// Blocks until the board connects. AutoFlush sends each write at once, and "\n" matches the
    /// line ends that Write uses below.
    /// </summary>
    static StreamWriter accept(TcpListener listener) {
        return new StreamWriter(listener.AcceptTcpClient().GetStream()) { AutoFlush = true, NewLine = "\n" };
    }

    [Fact]
    public void boardReadsTheFeedAndReconnectsAfterABadLine() {
        // Listening starts before the scene is built, so the board's thread, started by the
        // scene's first frame, finds it.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 8081);
        listener.Start();
        try {
            scene(game => {
                StreamWriter feed = accept(listener);
                feed.Write("hat0x:0.5\nhat0y:-0.25\nhat1x:1\nhat1y:-1\n");
                // Waits on the last field written, then checks all four together.
                until(() => game.board.hat1y == -1);
                Assert.Equal(new[] { 0.5f, -0.25f, 1f, -1f }, new[] { game.board.hat0x, game.board.hat0y, game.board.hat1x, game.board.hat1y });
                float next = 2;
                // The three bad lines are a missing colon, an unknown name and a value that is not
                // a number.
                foreach (string bad in new[] { "hat0x", "hat2x:1", "hat0x:half" }) {
                    feed.WriteLine(bad);
                    Stopwatch watch = Stopwatch.StartNew();
                    feed = accept(listener);
                    // The time from the bad line to the next connection must fall between 800 and
                    // 3000 ms.
                    Assert.InRange(watch.ElapsedMilliseconds, 800, 3000);
                    // ++next gives 3, 4 and 5, a new value each round, so until cannot pass on a
                    // stale one.
                    feed.WriteLine("hat0y:" + ++next);
                    until(() => game.board.hat0y == next);
                }
            });
        } finally {
            listener.Stop();
        }
    }

    [Fact]
    public void groundWavesScrollsAndSinksUnderMomentum() {
        scene(game => {
            Mesh mesh = game.wave.GetComponent<MeshFilter>().mesh;
            Assert.Equal(256 * 256, mesh.vertices.Length);
            // The 256 by 256 grid has 255 by 255 cells, each made of two triangles of three
            // indices.
            Assert.Equal(6 * 255 * 255, mesh.triangles.Length);
            float height = mesh.vertices[1000].y;
            Vector2 offset = game.wave.textureOffset;
            run(1);
            Assert.NotEqual(height, mesh.vertices[1000].y);
            Assert.Equal(offset.x - 0.2f, game.wave.textureOffset.x, 4);
            Assert.Equal(offset.y, game.wave.textureOffset.y);
            game.wave.applyMomentum(1);
            run(1);
            Assert.Equal(-0.8f, game.wave.transform.position.y, 4);
            run(1);
            Assert.Equal(-0.62f, game.wave.transform.position.y, 4);
            run(5);
            // Index 128 * 256 + 128 is the centre vertex, under a board at the origin.
            Assert.Equal(-mesh.vertices[128 * 256 + 128].y, game.wave.transform.position.y);
        });
    }

    [Fact]
    public void groundFollowsTheVertexUnderThePlayer() {
        scene(game => {
            // Each 100-unit side spans 256 vertices, so 25 units is 64 vertices from the centre
            // 128: x 25 gives 192 and z -25 gives 64.
            game.player.waveboard.position = new Vector3(25, 0, -25);
            run(1);
            // Column 192, row 64.
            Assert.Equal(-game.wave.GetComponent<MeshFilter>().mesh.vertices[192 * 256 + 64].y, game.wave.transform.position.y);
        });
    }

    [Fact]
    public void handsSteerTheBoardAndTheTriggerDrivesIt() {
        scene(game => {
            Transform board = game.player.waveboard;
            game.player.viveController1.transform.position = new Vector3(0.5f, 1, 0);
            game.player.viveController2.transform.position = new Vector3(-0.5f, 1, 0);
            run(3);
            Assert.Equal(270, game.player.testiVitunKuutio.rotation.eulerAngles.z, 3);
            Assert.Equal(3, board.rotation.eulerAngles.z, 3);
            // Hands across the board: no more roll.
            game.player.viveController1.transform.position = new Vector3(0, 1, 0.5f);
            game.player.viveController2.transform.position = new Vector3(0, 1, -0.5f);
            SteamVR_Controller.Input(1).hairTrigger = true;
            run(90);
            // π/60 rad is the board's 3° roll. One second of trigger moves it one unit along the
            // rolled -x direction.
            Assert.Equal(-Math.Cos(Math.PI / 60), board.position.x, 3);
            Assert.Equal(-Math.Sin(Math.PI / 60), board.position.y, 3);
            SteamVR_Controller.Input(1).hairTrigger = false;
            run(10);
            // After 10 frames without the trigger, the distance from the origin must lie between
            // 0.8 and 0.95.
            Assert.InRange(Vector3.Distance(Vector3.zero, board.position), 0.8f, 0.95f);
        });
    }

    [Fact]
    public void controllerIsTriggeredWhileTheTriggerIsDown() {
        // Triggered holds from the first frame after the press until the first frame after the
        // release. Sync compares each frame with the one before.
        scene(game => {
            ViveController hand = game.player.viveController2;
            Assert.False(hand.isTriggered());
            SteamVR_Controller.Input(2).hairTrigger = true;
            run(1);
            Assert.True(hand.isTriggered());
            run(5);
            Assert.True(hand.isTriggered());
            SteamVR_Controller.Input(2).hairTrigger = false;
            run(1);
            Assert.False(hand.isTriggered());
        });
    }

    [Fact]
    public void countdownFadesEachTextInTurnThenStops() {
        scene(game => {
            countdownStart c = game.countdown;
            Text[] texts = { c.kolmone, c.kakone, c.ykone, c.mene };
            // Without startCountdown, 50 frames leave every alpha as Game set it.
            run(50);
            Assert.Equal(new float[] { 1, 0, 0, 0 }, Array.ConvertAll(texts, t => t.color.a));
            c.fadeSpeed = 0.2f;
            c.startCountdown();
            run(1);
            // A fadeSpeed of 0.2 takes one frame's fade from 1 to 0.8.
            Assert.Equal(0.8f, c.kolmone.color.a, 4);
            float[] shown = new float[4];
            for (int i = 0; i < 2000 && c.enabled; i++) {
                run(1);
                for (int t = 1; t < 4; t++) {
                    // Color == counts colors as equal within 1e-5, so a fade that ends near zero
                    // still counts as clear.
                    if (texts[t].color.a > 0) Assert.True(texts[t - 1].color == Color.clear);
                    shown[t] = Math.Max(shown[t], texts[t].color.a);
                }
            }
            Assert.False(c.enabled);
            // shown keeps each later text's peak alpha; index 0 is never tracked and stays 0.
            Assert.Equal(new float[] { 0, 1, 1, 1 }, shown);
            Assert.True(c.mene.color == Color.clear);
        });
    }

    [Fact]
    public void cameraGreetsOnceAsItStarts() {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // A synchronized writer takes the lines of all threads under one lock.
        Console.SetOut(TextWriter.Synchronized(output));
        try {
            scene(game => run(10));
        } finally {
            Console.SetOut(console);
        }
        // TrimEnd drops any "\r" that WriteLine adds on some platforms.
        Assert.Single(output.ToString().Split('\n'), line => line.TrimEnd() == "Moi");
    }

    [Fact]
    public void scoreGrowsTenASecondUntilReset() {
        scene(game => {
            run(89);
            // 89 frames are just under a second, so the range allows the score to round either
            // way.
            Assert.InRange(game.player.getScore(), 9, 10);
            game.player.resetGame();
            Assert.Equal(0, game.player.getScore());
        });
    }
}
