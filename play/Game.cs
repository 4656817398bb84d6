using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene's objects and wires them as the game's scene does, then runs its first frame.
/// </summary>
public class Game {
    public GroundWave wave;
    public PlayerController player;
    public countdownStart countdown;
    public BoardClient board;

    public Game() {
        GameObject ground = new GameObject("Ground");
        ground.AddComponent<MeshFilter>();
        ground.AddComponent<MeshRenderer>();
        wave = ground.AddComponent<GroundWave>();
        wave.width = wave.height = 256;
        wave.planeWidth = wave.planeHeight = 100;
        wave.playerObject = new GameObject("Waveboard").transform;

        // The hands are made first, so that a frame steers by what they hold in that frame.
        ViveController hand1 = hand(SteamVR_TrackedObject.EIndex.Device1), hand2 = hand(SteamVR_TrackedObject.EIndex.Device2);
        player = new GameObject("Player").AddComponent<PlayerController>();
        player.wave = wave;
        player.waveboard = wave.playerObject;
        player.testiVitunKuutio = new GameObject("Cube").transform;
        player.headset = new GameObject("Headset").transform;
        player.viveController1 = hand1;
        player.viveController2 = hand2;
        player.drag = 1;

        Color white = new Color(1, 1, 1, 1), unseen = new Color(1, 1, 1, 0);
        countdown = new GameObject("Countdown").AddComponent<countdownStart>();
        countdown.kolmone = text(white);
        countdown.kakone = text(unseen);
        countdown.ykone = text(unseen);
        countdown.mene = text(unseen);
        countdown.lahto = white;
        countdown.kohde = Color.clear;

        board = new GameObject("Board").AddComponent<BoardClient>();
        new GameObject("Camera").AddComponent<moveCamera>();
        // The first frame starts BoardClient's thread, which a quit then finds.
        Engine.Frame();
    }

    static ViveController hand(SteamVR_TrackedObject.EIndex index) {
        GameObject o = new GameObject("Controller " + index);
        o.AddComponent<SteamVR_TrackedObject>().index = index;
        return o.AddComponent<ViveController>();
    }

    static Text text(Color color) {
        Text t = new GameObject("Text").AddComponent<Text>();
        t.color = color;
        return t;
    }
}
