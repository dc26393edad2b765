// Stand-in for Vectrosity's VectorLine: a line that holds its points, material and width; drawing is a renderer's
// work and does nothing here.
using UnityEngine;

namespace Vectrosity
{
	public class VectorLine
	{
		public string name;
		public Vector3[] points;
		public Material material;
		public float lineWidth;

		public VectorLine(string name, Vector3[] points, Material material, float width)
		{
			this.name = name;
			this.points = points;
			this.material = material;
			lineWidth = width;
		}

		public void Draw3D()
		{
		}

		public static void Destroy(ref VectorLine line)
		{
			line = null;
		}
	}
}
