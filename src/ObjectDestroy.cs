/*
 * Destroys its own GameObject killTime seconds after Start.
 */
using UnityEngine;

public class ObjectDestroy : MonoBehaviour {
	
	public float killTime = 1.0f;
	
	void Start () 
	{
		Invoke("Kill", killTime);
	}
	
	void Kill()
	{
		Destroy(gameObject);
	}
}
