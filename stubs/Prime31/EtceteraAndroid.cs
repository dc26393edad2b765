// Stand-in for the Prime31 Etcetera Android plugin: only showAlert, which GameParameters calls with the
// server's alert. There is no native dialog; the alert is printed to the log.
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton)
	{
		Debug.Log("EtceteraAndroid.showAlert: " + title + " | " + message + " [" + positiveButton + "]");
	}
}
