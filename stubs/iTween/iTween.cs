// Stand-in for iTween's path interpolation: PointOnPath gives the point at a 0..1 fraction of a smooth
// (Catmull-Rom) curve through the path's nodes; the curve is extended by one mirrored node at each end.
using UnityEngine;

public class iTween
{
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int n = path.Length;
		if (n == 1)
			return path[0];

		int sections = n - 1;
		int i = Mathf.Max(0, Mathf.Min(Mathf.FloorToInt(percent * sections), sections - 1));
		float u = percent * sections - i;

		Vector3 b = path[i];
		Vector3 c = path[i + 1];
		Vector3 a = i > 0 ? path[i - 1] : b + (b - c);
		Vector3 d = i + 2 < n ? path[i + 2] : c + (c - b);

		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
			+ (2f * a - 5f * b + 4f * c - d) * (u * u)
			+ (-a + c) * u
			+ 2f * b);
	}
}
