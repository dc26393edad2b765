/*
 * A single-material version of the crowd animation. It steps refMaterial itself through the
 * sprite-sheet cells, so the change applies to the shared material. On each tick it also logs this
 * object's mesh UVs scaled by 100.
 */
using UnityEngine;

public class FouleTest : MonoBehaviour {
	public float pixPerSec;
	public Material refMaterial;
	public Vector2 gridPix;
	private int nTotPix;
	public int nAnimPix;
	
	public Vector2 GetOffset(int pixIndex) {
		int a = pixIndex/(int)gridPix.y;
		int b = pixIndex%(int)gridPix.y;
		return new Vector2(a/gridPix.x, 1.0f - (b/gridPix.y));
	}
	
	private void ComputeOffsets() {
		nAnimPix = (nAnimPix + 1)%nTotPix;
		refMaterial.mainTextureOffset = GetOffset(nAnimPix);
		
		// Needs a MeshFilter with a mesh on the same object.
		MeshFilter mf = GetComponent<MeshFilter>();
		string str = string.Empty;
		for(int i=0; i<mf.sharedMesh.uv.Length; i++) {
			str += (mf.sharedMesh.uv[i]*100.0f) + " ";
		}
		Debug.Log(str);
	}
	
	// Use this for initialization
	void Start () {
		nTotPix = (int)(gridPix.x*gridPix.y);
		nAnimPix = Random.Range(0, nTotPix);
		InvokeRepeating("ComputeOffsets", 0.0f, 1.0f/pixPerSec);
	}
}
