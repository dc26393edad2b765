// Stand-in for the lightning bolt effect (a plugin script): a component that would draw a bolt from its object to
// target; drawing is a renderer's work and does nothing here.
using UnityEngine;

public class LightningBolt : MonoBehaviour
{
	public Transform target;
}
