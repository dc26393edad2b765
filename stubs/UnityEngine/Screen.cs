// Stand-in for Unity's Screen and ScreenOrientation: a screen of the size and orientation
// the host sets (960 x 640, landscape, by default); nothing is drawn.
namespace UnityEngine
{
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public sealed class Screen
	{
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout { get; set; } = -2;

		// Host: the screen size in pixels; the orientation follows it.
		public static void SetResolution(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
			orientation = height > width ? ScreenOrientation.Portrait : ScreenOrientation.LandscapeLeft;
		}
	}
}
