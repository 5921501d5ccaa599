using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public static float zPosition = -6;
	private Transform thisTransform;
	private Transform player;

	void Start ()
	{
		thisTransform = transform;
		player = GameObject.FindGameObjectWithTag ("Player").transform;
	}

	void LateUpdate ()
	{
		thisTransform.position = new Vector3 (player.position.x, thisTransform.position.y, player.position.z + zPosition);
	}
}
