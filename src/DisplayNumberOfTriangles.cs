using UnityEngine;

public class DisplayNumberOfTriangles : MonoBehaviour {
	private int nTriangles;
	private void ComputeNTriangles() {
		string dStr = string.Empty;
		nTriangles = 0;
		MeshFilter[] meshFilters = FindObjectsOfType (typeof(MeshFilter)) as MeshFilter[];
		foreach(MeshFilter mf in meshFilters) {
			// activeSelf checks only the object's own flag, not its parents'; a filter with no mesh
			// is skipped.
			if(mf.gameObject.activeSelf && mf.sharedMesh) {
				dStr += mf.name + " (sharedmesh=" + mf.sharedMesh.name + ") : tris = " + mf.sharedMesh.triangles.Length/3 + " vert = " + mf.sharedMesh.vertexCount + "\n";
				// Three indices per triangle.
				nTriangles += mf.sharedMesh.triangles.Length/3;
			}
		}
		Debug.Log("NTriangles: " + nTriangles + "\n" + dStr);
	}
	
	void Start () {
		// First count after 1 s, then every 2 s; OnGUI shows the last result.
		InvokeRepeating("ComputeNTriangles", 1.0f, 2.0f);
	}
	
	void OnGUI() {
		GUI.Label(new Rect(0, Screen.height/2, 150, 30), new GUIContent("Tris: " + nTriangles));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
