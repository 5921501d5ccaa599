using UnityEngine;

public class UFO : MonoBehaviour
{
	public static Transform target;
	public float speed = 1;
	private Transform thisTransform;
	private bool flyAway;

	void Start ()
	{
		thisTransform = transform;
		target = GameObject.FindGameObjectWithTag ("Player").transform;
	}

	void Update ()
	{
		if (flyAway)
		{
			thisTransform.position = thisTransform.position + Vector3.up * speed * 5 * Time.deltaTime;
		}
		else if (target)
		{
			thisTransform.position = Vector3.MoveTowards (thisTransform.position, new Vector3 (target.position.x, thisTransform.position.y, target.position.z), speed * Time.deltaTime);
		}
	}

	// The touch reaches the UFO as FlyAway: while it still chases the player, it kills it first.
	void FlyAway ()
	{
		if (target)
		{
			target.GetComponent<Player> ().Kill ();
		}
		target = null;
		flyAway = true;
		Invoke ("Gone", 3);
	}

	void Gone ()
	{
		Destroy (gameObject);
	}
}
