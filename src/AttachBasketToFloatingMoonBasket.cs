/*
 * Moves the scene object named Basket under floatingMoonBasket, scales arceau by the basket's size
 * coefficient, and hides all of the basket's mesh and skinned renderers. DetachBasket undoes this,
 * unparenting the basket, restoring its starting world position and showing the renderers again.
 */
using UnityEngine;

public class AttachBasketToFloatingMoonBasket : MonoBehaviour {
	
	public Transform floatingMoonBasket;
	public Transform arceau;
	GameObject basket;
	Vector3 basketInitPos;
	// Use this for initialization
	void Start () {
		basket = GameObject.Find("Basket");
		if(basket){
			basketInitPos = basket.transform.position;
            SetBasketSize setBasketSize = basket.GetComponentInChildren<SetBasketSize>();
            float sizeCoef = setBasketSize.GetBasketSizeCoef();
            arceau.localScale = new Vector3(sizeCoef, sizeCoef, sizeCoef);

            basket.transform.parent = floatingMoonBasket;
			MeshRenderer[] renderers = basket.GetComponentsInChildren<MeshRenderer>();
			foreach(MeshRenderer renderer in renderers)
			{
				renderer.enabled = false;	
			}
			SkinnedMeshRenderer[] skinnedRenderers = basket.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach(SkinnedMeshRenderer renderer in skinnedRenderers)
			{
				renderer.enabled = false;	
			}
		}
	}
	
	/// <summary>
	/// Requires that Start found an object named Basket; the saved position is in world space, read
	/// before reparenting.
	/// </summary>
	public void DetachBasket()
	{
		basket.transform.parent = null;
		basket.transform.position = basketInitPos;
		MeshRenderer[] renderers = basket.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer renderer in renderers)
		{
			renderer.enabled = true;	
		}
		SkinnedMeshRenderer[] skinnedRenderers = basket.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer renderer in skinnedRenderers)
		{
			renderer.enabled = true;	
		}
	}
}
