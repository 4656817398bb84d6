using UnityEngine;

public class moveCamera : MonoBehaviour {

   

    // Use this for initialization
    void Start () {
        // Logs a greeting to the Unity console once when the component starts.
        print("Moi");

    }

    // Update is called once per frame
    void Update () {
	
	}
}
