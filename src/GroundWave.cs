/*
 * Builds a flat grid mesh of width by height vertices centred on the object. Each frame it lifts
 * every vertex by a sine of time plus squared distance from the grid centre, which makes circular
 * ripples, and scrolls the texture against the player's heading. A static momentum, raised through
 * applyMomentum and decayed by friction, lowers the plane. Once momentum falls low, the vertex
 * under the player sets the plane height and a slope vector that getSlope returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroundWave : MonoBehaviour {
	static int SMOOTH = 10;
    public static float speed = 2;
    public float amplitude = 1;
    public float wavelength = 0.0005f;
    public static float momentum = 0;
    public float friction = 0.1f;
    public Transform playerObject;
    public float planeWidth;
    public float planeHeight;
    public int width;
    public int height;
    public Vector2 textureOffset = new Vector2(0,0);

    private Vector3 slope;
    private List<Vector3> verticeList = new List<Vector3>();
    private List<Vector2> uvList = new List<Vector2>();
    private List<int> triList = new List<int>();
    private List<float> wave = new List<float>();
    private int waveIndex = 0;

	// Use this for initialization
	void Start () {
        generateNewWave();
        MeshFilter filter = GetComponent<MeshFilter>();
        MeshRenderer renderer = GetComponent<MeshRenderer>();
        Mesh mesh = new Mesh();
        mesh.name = "Grounplane";
        for(int x=0; x<width; x++) {
            for(int y=0; y<height; y++) {
                // Vertex index is height*x + y, which Update and the slope sampling rely on. With
                // width 4 and planeWidth 8, x runs -4, -2, 0, 2.
                verticeList.Add(new Vector3((float)x/width * planeWidth - 0.5f*planeWidth, 0, (float)y/height * planeHeight - 0.5f*planeHeight));
                uvList.Add(new Vector2((float)x/width*100, (float)y/height*100));
                // Each cell joins the previous row and column with two triangles. With height 3 at
                // x=1, y=1 these are 4,3,0 and 0,1,4.
                if(x>0 && y>0) {
                    triList.Add(height*x + y);
                    triList.Add(height*x + y - 1);
                    triList.Add(height*(x-1) + y - 1);
                    triList.Add(height*(x-1) + y - 1);
                    triList.Add(height*(x-1) + y);
                    triList.Add(height*x + y);
                }
            }
        }
        mesh.vertices = verticeList.ToArray();
        mesh.uv = uvList.ToArray();
        mesh.triangles = triList.ToArray();
        mesh.RecalculateNormals();
        filter.mesh = mesh;
	}
	
	// Update is called once per frame
	void Update () {
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] verts = mesh.vertices;
        for(int i=0; i<width; i++) {
            for(int j=0; j<height; j++) {
                float x = i-width*0.5f;
                float y = j-height*0.5f;
                // The phase grows with squared distance from the centre cell, so equal-phase
                // points form rings that move outward as time advances.
                verts[height*i + j].y = waveFunction(speed * Time.time + wavelength * (x*x + y*y))*amplitude;
            }
        }
        mesh.vertices = verts;
        mesh.RecalculateNormals();
        textureOffset.x -= Mathf.Cos(Mathf.PI/180 * playerObject.rotation.eulerAngles.y) * 0.1f * speed;
        textureOffset.y += Mathf.Sin(Mathf.PI/180 * playerObject.rotation.eulerAngles.y) * 0.1f * speed;
        // Amounts to momentum -= friction*(momentum+1). With friction 0.1, a momentum of 1 becomes
        // 0.8, then 0.62. At 0 it drops to -0.1, so the sampling branch runs on every frame until
        // applyMomentum adds more.
        momentum -= friction*momentum + friction;
        if(momentum < 0.001f) {
            // Maps the player's x and z from minus to plus half the plane size onto columns and
            // rows 0 to 256, so it indexes the grid only when width and height cover that range. A
            // player at the origin gives height*128 + 128.
            int index = height*(int)(128 + 128*(playerObject.position.x/(planeWidth*0.5f))) + (int)(128 + 128*(playerObject.position.z/(planeHeight*0.5f)));
            transform.position = Vector3.down * verts[index].y;
            // Crosses the edges to the next column and the next row at that vertex, giving a
            // normal-like slope.
            slope = Vector3.Cross(mesh.vertices[index + height] - mesh.vertices[index], mesh.vertices[index + 1] - mesh.vertices[index]);
            Debug.DrawRay(playerObject.position, slope, Color.green);
            momentum = 0f;
        } else {
            transform.position = Vector3.down * momentum;
        }
        MeshRenderer renderer = GetComponent<MeshRenderer>();
        renderer.material.SetTextureOffset("_MainTex", textureOffset);
	}

    public void applyMomentum(float m) {
        momentum += m;
    }

    public Vector3 getSlope() {
        Debug.Log(slope);
        return slope;
    }

    private void generateNewWave() {
        for(int i=0; i<100; i++) {
            wave.Add(Mathf.Sin(Random.Range(0,1000)));
        }
    }

    private float waveFunction(float n) {
        return Mathf.Sin(n + Time.deltaTime);
    }
}
