/*
 * Draws an animated loading icon in the middle of the screen through OnGuiTrigger until AdManager
 * reports that an ad display succeeded or failed. At that point it unsubscribes and removes
 * itself. AdManager.manager must already exist at Start.
 */
using UnityEngine;

public class AdLoadingIndicator : MonoBehaviour_CustomBase {

	// === fields saved in prefabs ===
	public Texture2D[] texturesLoadingIcon;

	// === fields ===
	protected float timeFrame = 0.2f;
	protected Rect drawingRect;
	protected int lastScreenWidth;
	protected float loadingIconSize;
	protected bool isShuttingDown;

	// === custom Mono methods ===
	// Use this for initialization
	protected void Start() {
		// The icon is a square 10% of the smaller screen side; on 1920 by 1080 that is 108 pixels,
		// placed at (906, 486).
		this.loadingIconSize = 0.1f * Mathf.Min(Screen.width, Screen.height);
		this.lastScreenWidth = Screen.width;
		this.drawingRect = new Rect(
			(Screen.width - this.loadingIconSize) * 0.5f,
			(Screen.height - this.loadingIconSize) * 0.5f,
			this.loadingIconSize,
			this.loadingIconSize);

		AdManager.manager.OnAdDisplaySuccess += this.OnAdDisplayed;
		AdManager.manager.OnAdDisplayFail += this.OnAdDisplayed;

		OnGuiTrigger.AddDelegate(this.OnGUI_delegate);
	}

	protected void OnApplicationQuit() {
		isShuttingDown = true;
	}

	protected virtual void OnDestroy() {
		if (!isShuttingDown) {
			AdManager.manager.OnAdDisplaySuccess -= this.OnAdDisplayed;
			AdManager.manager.OnAdDisplayFail -= this.OnAdDisplayed;

			OnGuiTrigger.RemoveDelegate(this.OnGUI_delegate);
		}
	}

	// === event methods ===
	protected void OnAdDisplayed() {
		AdManager.manager.OnAdDisplaySuccess -= this.OnAdDisplayed;
		AdManager.manager.OnAdDisplayFail -= this.OnAdDisplayed;

		OnGuiTrigger.RemoveDelegate(this.OnGUI_delegate);
		// Destroys only this component, not its GameObject; OnDestroy then repeats the
		// unsubscriptions, which has no further effect.
		Object.Destroy(this);
	}

	// === OnGuiTrigger methods ===
	protected void OnGUI_delegate() {
		// Only the width is compared, so the rectangle is rebuilt when the width changes, for
		// example on rotation.
		if (this.lastScreenWidth != Screen.width) {
			this.lastScreenWidth = Screen.width;
			this.drawingRect = new Rect(
				(Screen.width - this.loadingIconSize) * 0.5f,
				(Screen.height - this.loadingIconSize) * 0.5f,
				this.loadingIconSize,
				this.loadingIconSize);
		}

		// Compute the texture index by reapeating the time, phased by the number of textures
		int indexTexture = Mathf.FloorToInt(Mathf.Repeat(Time.time, this.texturesLoadingIcon.Length * this.timeFrame) / this.timeFrame);
		// With four textures and 0.2 s frames, the cycle lasts 0.8 s; at Time.time 1.9 the repeat
		// gives 0.3, and 0.3 / 0.2 floors to index 1. Null slots draw nothing for that frame.
		if (this.texturesLoadingIcon[indexTexture] != null) {
			GUI.DrawTexture(this.drawingRect, texturesLoadingIcon[indexTexture]);
		}
	}
}
