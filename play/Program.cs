/*
 * Builds the scene, then plays it from standard input, one move per line, until the input ends.
 * Each line is split into words and dispatched on its first word: the first four moves change what
 * the player holds or call into the game directly, while "run N" advances N engine frames and then
 * prints the state. Moves take effect only when frames are run.
 */
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: does the engine's part and the player's, reading the player's moves from standard input.
/// </summary>
static class Program {
    const string Moves = "moves: hands X1 Y1 Z1 X2 Y2 Z2 | trigger on|off | countdown | push M | reset | run N";

    static void Main() {
        // Invariant culture makes float.Parse read "0.5" and the printed numbers use a point,
        // whatever the machine's locale.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        Game game = new Game();
        string line;
        while ((line = Console.ReadLine()) != null) {
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // A blank or all-space line splits into no words and falls to the default, which
            // prints the list of moves.
            switch (w.Length > 0 ? w[0] : "") {
            case "hands":
                game.player.viveController1.transform.position = new Vector3(float.Parse(w[1]), float.Parse(w[2]), float.Parse(w[3]));
                game.player.viveController2.transform.position = new Vector3(float.Parse(w[4]), float.Parse(w[5]), float.Parse(w[6]));
                break;
            case "trigger":
                SteamVR_Controller.Input(1).hairTrigger = w[1] == "on";
                break;
            case "countdown":
                game.countdown.startCountdown();
                break;
            case "push":
                game.wave.applyMomentum(float.Parse(w[1]));
                break;
            case "reset":
                game.player.resetGame();
                break;
            case "run":
                for (int i = int.Parse(w[1]); i > 0; i--) {
                    Engine.Frame();
                    // 1000 / 90 is 11 ms in integer division. The frame's time step is fixed at
                    // 1/90 s in any case, so the sleep paces only real time.
                    Thread.Sleep(1000 / 90);
                }
                print(game);
                break;
            default:
                Console.WriteLine(Moves);
                break;
            }
        }
        // End of input sends OnApplicationQuit to every behaviour and clears the engine's list.
        Application.Quit();
    }

    /// <summary>
    /// Writes one line with the frame count, the board's pose, the ground and its wave state, each
    /// countdown text's alpha, and the four feed values.
    /// </summary>
    static void print(Game g) {
        countdownStart c = g.countdown;
        Console.WriteLine($"frame {Time.frameCount} score {g.player.getScore()} board {g.player.waveboard.position} roll {g.player.waveboard.rotation.eulerAngles.z}"
            + $" ground {g.wave.transform.position.y} momentum {GroundWave.momentum} slope {g.wave.getSlope()} offset ({g.wave.textureOffset.x}, {g.wave.textureOffset.y})"
            + $" countdown {c.kolmone.color.a} {c.kakone.color.a} {c.ykone.color.a} {c.mene.color.a} {(c.enabled ? "on" : "off")}"
            + $" feed {g.board.hat0x} {g.board.hat0y} {g.board.hat1x} {g.board.hat1y}");
    }
}
