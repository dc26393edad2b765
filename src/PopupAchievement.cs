/*
 * Slides an achievement popup in from an offset, holds it, slides it out and destroys it, one
 * popup at a time. It survives scene loads. Start places it from the GUI camera's viewport, or
 * destroys it when that camera is absent.
 */
using UnityEngine;
using System.Collections;

public class PopupAchievement : MonoBehaviour {
    public float durationInOut;
    public float durationStay;
    public Vector3 offsetStartPos;
    public Vector3 targetViewportPos;
    private Vector3 startPos;
    private Vector3 targetPos;
    [HideInInspector]
    public string text1;
    [HideInInspector]
    public string text2;
    public SpriteText sprTxtText1;
    public SpriteText sprTxtText2;

    private IEnumerator Animate() {
        yield return new WaitForSeconds(0.5f);
        // canDisplayNextPopup acts as a shared lock: each popup waits for it, takes it and gives
        // it back only after sliding out, so several popups show in turn.
        while (!AchievementManager.manager.canDisplayNextPopup)
        {
            yield return null;
        }
        AchievementManager.manager.canDisplayNextPopup = false;
        float elapsedTime = 0f;
        while (elapsedTime < durationInOut) {
            float k = elapsedTime / durationInOut;
            transform.position = Vector3.Lerp(startPos, targetPos, k);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // The last loop frame stops short of k = 1, hence the snap; a durationInOut of 0 skips the
        // slide.
        transform.position = targetPos;
       
        yield return new WaitForSeconds(durationStay);
        
        elapsedTime = 0f;
        while (elapsedTime < durationInOut) {
            float k = elapsedTime / durationInOut;
            transform.position = Vector3.Lerp(targetPos, startPos, k);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        transform.position = startPos;
        
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so this line still runs.
        AchievementManager.manager.canDisplayNextPopup = true;
	}
	
	private void Awake(){
        GameObject.DontDestroyOnLoad(gameObject);
	}
	
	private void Start() {
		GameObject cameraGUIGO = GameObject.Find ("CameraGUI");
		Camera cameraGUI = cameraGUIGO ? cameraGUIGO.camera : null;
		
		if(cameraGUI){
			targetPos = cameraGUI.ViewportToWorldPoint(targetViewportPos);
			startPos = targetPos + offsetStartPos;
			transform.position = startPos;
			
			StartCoroutine(Animate());
		}
		else{
			Destroy(gameObject);
		}
	}
}
