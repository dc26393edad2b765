// Stand-in for iTween's iTweenPath: a component holding a named list of nodes (world positions); GetPath finds the
// active path of that name.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public enum PATHMODE
	{
		world
	}

	public string pathName;
	public List<Vector3> nodes = new List<Vector3>();

	public static Vector3[] GetPath(string name, PATHMODE mode)
	{
		foreach (iTweenPath path in Object.FindObjectsOfType(typeof(iTweenPath)))
		{
			if (path.pathName == name)
				return path.nodes.ToArray();
		}
		return null;
	}
}
