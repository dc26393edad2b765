/*
 * Scrolls the texture at speed units per second on the shared material, so every object using it
 * scrolls.
 */
using UnityEngine;

public class CycleMaterialOffset : MonoBehaviour {
    public Vector2 speed;

    void Update() {
        renderer.sharedMaterial.mainTextureOffset += speed*Time.deltaTime;
    }
}
