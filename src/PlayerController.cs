using UnityEngine;

/// <summary>
/// Each frame turns the two Vive controllers' positions into a control vector, points an indicator
/// along it and rolls the waveboard by its x component. Holding either trigger slides the board
/// left; otherwise it is pulled back toward the world origin. Score rises by ten per second, and
/// resetGame clears it and the flags.
/// </summary>
public class PlayerController : MonoBehaviour {

    public GroundWave wave;

    public Vector3 controlVector;
    public Vector3 angle;
	public ViveController viveController1;
	public ViveController viveController2;
	public Transform headset;
	public Transform waveboard;
	public Transform testiVitunKuutio;
    public float drag;

    private float barrierRadius = 0f;
    private float distanceFromCenter = 0f;
    private bool gameOn = false;
    private bool gameOver = false;
    private float score = 0;

	// Use this for initialization
	void Start () {

	}

	
	// Update is called once per frame
	void Update () {
		controlVector = viveController1.getPosition()-viveController2.getPosition();
		// Perpendicular to the plane through the board and both controllers.
		angle = Vector3.Cross(viveController1.getPosition()-waveboard.position, viveController2.getPosition()-waveboard.position);
		testiVitunKuutio.transform.rotation = Quaternion.FromToRotation (Vector3.up, controlVector);
		// Rotate works in degrees about the local z axis, so the roll builds up every frame while
		// x is non-zero.
		waveboard.transform.Rotate(Vector3.forward, controlVector.x);

        // Uses the distance from the previous frame, since it is recomputed on the next line.
        if(distanceFromCenter < barrierRadius) gameOver = true;

        distanceFromCenter = Vector3.Distance(Vector3.zero, waveboard.transform.position);
        if(viveController1.isTriggered() || viveController2.isTriggered()) {
		    waveboard.transform.Translate(Vector3.left * Time.deltaTime);
        } else waveboard.transform.position = Vector3.MoveTowards(waveboard.transform.position, Vector3.zero, Time.deltaTime * drag * distanceFromCenter);
        score += Time.deltaTime * 10;
	}

    public void resetGame() {
        gameOn = false;
        gameOver = false;
        score = 0;
    }

    /// <summary>
    /// The cast drops the fractional part of the score.
    /// </summary>
    public long getScore() {
        return (long)score;
    }
}
