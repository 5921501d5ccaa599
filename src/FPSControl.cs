/*
 * Sets the engine's target frame rate to 30 or 60 on request.
 */
using UnityEngine;

public class FPSControl : MonoBehaviour
{
	public static void Force30FPS ()
	{
		Application.targetFrameRate = 30;
	}

	public static void Force60FPS ()
	{
		Application.targetFrameRate = 60;
	}
}
