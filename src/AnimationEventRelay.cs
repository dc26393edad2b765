/*
 * Forwards these animation events to ShooterManager.manager's same-named methods through
 * SendMessage.
 */
using UnityEngine;

public class AnimationEventRelay : MonoBehaviour {
	
	void TriggerBallOffHands(AnimationEvent ae)
	{
		ShooterManager.manager.SendMessage("TriggerBallOffHands",ae);	
	}

	void HumorAnimEnded(AnimationEvent ae)
	{
		ShooterManager.manager.SendMessage("HumorAnimEnded",ae);
	}
}
