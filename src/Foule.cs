/*
 * Animates crowd sprite sheets. Start makes nDiffMat copies of refMaterial, each beginning at a
 * random cell, and gives each direct child a random copy. Every 1/pixPerSec seconds,
 * ComputeOffsets moves each copy to its next cell, wrapping after gridPix.x × gridPix.y cells.
 */
using UnityEngine;

public class Foule : MonoBehaviour {
	public float pixPerSec;
	public Material refMaterial;
	public Vector2 gridPix;
	private int nTotPix;
	public int nDiffMat;
	public Material[] materials;
	public int[] nAnimPix;
	
	/// <summary>
	/// Cells are counted down each column first: a is the column and b is the row. With gridPix
	/// (4,2), index 5 gives a=2, b=1 and offset (0.5, 0.5).
	/// </summary>
	public Vector2 GetOffset(int pixIndex) {
		int a = pixIndex/(int)gridPix.y;
		int b = pixIndex%(int)gridPix.y;
		return new Vector2(a/gridPix.x, 1.0f - (b/gridPix.y));
	}
	
	private void ComputeOffsets() {
		for(int i=0; i<nDiffMat; i++) {
			nAnimPix[i] = (nAnimPix[i] + 1)%nTotPix;
			materials[i].mainTextureOffset = GetOffset(nAnimPix[i]);
		}
	}
	
	// Use this for initialization
	void Start () {
		nTotPix = (int)(gridPix.x*gridPix.y);
		nAnimPix = new int[nDiffMat];
		materials = new Material[nDiffMat];
		for(int i=0; i<nDiffMat; i++) {
			materials[i] = new Material(refMaterial);
			materials[i].name += i;
			nAnimPix[i] = Random.Range(0, nTotPix);
			materials[i].mainTextureOffset = Vector2.zero;
		}
		foreach(Transform t1 in transform) {
			// Every direct child needs a Renderer.
			t1.renderer.material = materials[Random.Range(0, materials.Length)];
		}
		// For example, pixPerSec 10 advances the cells every 0.1 s.
		InvokeRepeating("ComputeOffsets", 0.0f, 1.0f/pixPerSec);
	}
	
	void OnDestroy () {
		// The copies made at Start go with the crowd.
		if(materials == null) return;
		foreach(Material material in materials) Destroy(material);
	}
}
