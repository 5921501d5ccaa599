/*
 * Scrolls the shared material's main texture sideways, keeping its starting vertical offset, and
 * puts the saved offset back when disabled.
 */
using UnityEngine;

public class OffsetScrollerX : MonoBehaviour
{
	public float scrollSpeed;
	private Vector2 savedOffset; 

	void Start () 
	{
		savedOffset = GetComponent<Renderer>().sharedMaterial.GetTextureOffset ("_MainTex");
	}

	void Update () 
	{
		// Wraps into 0 to 1, so at scrollSpeed 0.25 one cycle takes 4 seconds.
		float x = Mathf.Repeat (Time.time * scrollSpeed, 1); 
		Vector2 offset = new Vector2 (x, savedOffset.y); 
		GetComponent<Renderer>().sharedMaterial.SetTextureOffset ("_MainTex", offset); 

	}

	void OnDisable () 
	{ 
		GetComponent<Renderer>().sharedMaterial.SetTextureOffset ("_MainTex", savedOffset); 
	} 
}
