/*
 * Polls the SteamVR controller on this object every frame and records whether its hair trigger is
 * held, exposing that flag and the object's world position to other scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViveController : MonoBehaviour {
    private SteamVR_TrackedObject trackedObj;
    private bool triggered = false;

    // Use this for initialization
    void Awake () {
        // The Controller property reads trackedObj on every access, so a SteamVR_TrackedObject
        // must sit on the same GameObject.
        trackedObj = GetComponent<SteamVR_TrackedObject>();
    }
	// Update is called once per frame
	void Update () {
        if(Controller.GetAxis() != Vector2.zero)
        {
        }
        // The flag goes true on the press frame and stays true until the release frame, so
        // isTriggered reports a held trigger rather than a one-frame event.
        if (Controller.GetHairTriggerDown())
        {
            triggered = true;
        }
        if (Controller.GetHairTriggerUp())
        {
            triggered = false;
        }
        if (Controller.GetPressDown(SteamVR_Controller.ButtonMask.ApplicationMenu))
        {
        }
        if (Controller.GetPressUp(SteamVR_Controller.ButtonMask.ApplicationMenu))
        {
        }
    }
    
    private SteamVR_Controller.Device Controller
    {
        // The device is looked up anew on each access, using the tracked index cast to int.
        get { return SteamVR_Controller.Input((int)trackedObj.index); }
    }
    public Vector3 getPosition()
    {
        return gameObject.transform.position;
    }

    public bool isTriggered()
    {
        return triggered;
    }

}
