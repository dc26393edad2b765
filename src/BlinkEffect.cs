/*
 * Blinks the object's renderer. Start runs a coroutine that shows the renderer for durationON
 * seconds and hides it for durationOFF seconds, nCycles times. It then applies endState and
 * destroys the component, so the effect can be added once and left to finish.
 */
using UnityEngine;
using System.Collections;

public class BlinkEffect : MonoBehaviour {
    
    public bool endState;
    
    public float durationON;
    public float durationOFF;
    
    public int nCycles;

    IEnumerator Blink() {
        // With nCycles at 0 the loop is skipped and only endState is applied.
        for(int i = 0; i < nCycles; ++i) {
            renderer.enabled = true;
            float elapsedTime = 0;
            
            while(elapsedTime < durationON) {
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            
            renderer.enabled = false;
            
            elapsedTime = 0;
            
            while(elapsedTime < durationOFF) {
                elapsedTime += Time.deltaTime;
                yield return null;
            }
        }
        
        renderer.enabled = endState;
        
        Destroy(this);
        
    }
	
	// Use this for initialization
	void Start () {
        StartCoroutine(Blink());
	}
}
