// Stand-in for the SteamVR plugin's controller input (SteamVR_TrackedObject, SteamVR_Controller):
// there are no controllers here, so whoever plays a device (play/, a test) sets what it holds.
using System.Collections.Generic;
using UnityEngine;

public class SteamVR_TrackedObject : MonoBehaviour {
    public enum EIndex { Hmd, Device1, Device2 }
    public EIndex index;
}

public static class SteamVR_Controller {
    public static class ButtonMask {
        public const ulong ApplicationMenu = 1ul << 1;
    }

    static readonly Dictionary<int, Device> devices = new Dictionary<int, Device>();

    public static Device Input(int index) {
        if (!devices.TryGetValue(index, out Device device)) devices[index] = device = new Device();
        return device;
    }

    public class Device {
        // What the player holds now.
        public bool hairTrigger;
        public ulong buttons;
        public Vector2 axis;

        bool trigger, lastTrigger;
        ulong pressed, lastPressed;
        int frame = -1;

        // Takes the held state once a frame, keeping the previous frame's to compare against.
        void Sync() {
            if (frame == Time.frameCount) return;
            frame = Time.frameCount;
            lastTrigger = trigger;
            lastPressed = pressed;
            trigger = hairTrigger;
            pressed = buttons;
        }

        public Vector2 GetAxis() { return axis; }
        public bool GetHairTriggerDown() { Sync(); return trigger && !lastTrigger; }
        public bool GetHairTriggerUp() { Sync(); return !trigger && lastTrigger; }
        public bool GetPressDown(ulong mask) { Sync(); return (pressed & mask) != 0 && (lastPressed & mask) == 0; }
        public bool GetPressUp(ulong mask) { Sync(); return (pressed & mask) == 0 && (lastPressed & mask) != 0; }
    }
}
