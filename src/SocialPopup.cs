/*
 * An empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using Prime31;

public class SocialPopup : MonoBehaviour
{

}
