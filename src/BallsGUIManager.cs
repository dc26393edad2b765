/*
 * Shows the ball stock. Start subscribes to the stock-changed event of GameParameters, and each
 * change goes through Init. Init writes the count into a text sprite, blinks the ball icon when
 * the count changed, and widens the background for counts above 999.
 */
using UnityEngine;

public class BallsGUIManager : MonoBehaviour {
	
	public static BallsGUIManager manager;
	
	public SpriteText sprTxtBallsInStock;
	public GameObject sprBallGO;
	public GameObject bckgGO;
	
	

	void Awake() {
		// The first instance becomes the shared one, and later instances leave it as it is.
		if(!manager)
			manager = this;
	}

	// Use this for initialization
	void Start () {
		GameParameters.manager.onBallsInStockChanged += BallsInStockChanged;

	}

	void OnDestroy() {

		// Unsubscribing stops the event from calling into this object after it is destroyed.
		GameParameters.manager.onBallsInStockChanged -= BallsInStockChanged;

	}

	void BallsInStockChanged(int value, int delta) {
		Init( value, delta );
	}


	public void Init( int nBalls, int delta ) {
		// Negative counts are shown as 0.
		sprTxtBallsInStock.Text = Mathf.Max( 0, nBalls).ToString();
		if(delta != 0) {
		    // Each change adds a new BlinkEffect that runs three on-off cycles and ends visible.
		    BlinkEffect be = sprBallGO.AddComponent<BlinkEffect>();
		    be.endState = true;
		    be.durationOFF = 0.15f;
		    be.durationON = 0.25f;
		    be.nCycles = 3;
		}
		// At 1000 or more the background is stretched to 1.3 in x; otherwise x goes back to 1.
		if(nBalls > 999 )
			bckgGO.transform.localScale = new Vector3(1.3f,bckgGO.transform.localScale.y,bckgGO.transform.localScale.z);
		else bckgGO.transform.localScale = new Vector3(1,bckgGO.transform.localScale.y,bckgGO.transform.localScale.z);
	}
}
