/*
 * Gives the renderer a new material copied from its current one with the picture as main texture,
 * then removes this component so it runs once.
 */
using UnityEngine;

public class GamePicture : MonoBehaviour
{
	public Texture picture;

	//for picture
	public MeshRenderer pixRenderer;
	
	//--------------------------------------------------------------------INIT-------------------------------------------	

	// Use this for initialization
	void Start ()
	{		
		// With no renderer or no picture nothing changes, but the component is still removed.
		if(pixRenderer && picture)
		{
			Material materialTemp =  new Material(pixRenderer.material);
			materialTemp.mainTexture = picture;
			pixRenderer.material = materialTemp;
		}
		Destroy(this);
	}
}
