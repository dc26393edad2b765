// Stand-in for the native Android side of the Urban Airship push plugin: no push service, so registering the device
// at launch always succeeds at once with a token of its own making, passed back to the game's "UrbanAirship" object
// by name, as the native side's UnitySendMessage does.
using UnityEngine;

public static class UrbanAirshipAndroid
{
	public static void RegisterDevice()
	{
		GameObject.Find("UrbanAirship").SendMessage("remoteRegistrationSucceeded", System.Guid.NewGuid().ToString("N"));
	}
}
