/*
 * Holds one static flag, canTouch, which starts true and outlives scene loads.
 */
using UnityEngine;

public class EnvironmentInteraction : MonoBehaviour
{
	public static bool canTouch = true;
}
