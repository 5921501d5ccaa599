/*
 * Scrolls the shared material's main texture vertically over time and restores the saved offset
 * when disabled, which affects every renderer using that material.
 */
using UnityEngine;

public class OffsetScrollerY : MonoBehaviour
{
	public float scrollSpeed;
	
	private Vector2 savedOffset;
		
	void Start ()
	{
		savedOffset = renderer.sharedMaterial.GetTextureOffset ("_MainTex");
	}
	
	void Update ()
	{
		float y = Mathf.Repeat (Time.time * scrollSpeed, 1);
		Vector2 offset = new Vector2 (savedOffset.x, y);
		renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);
	}
	
	void OnDisable ()
	{
		renderer.sharedMaterial.SetTextureOffset ("_MainTex", savedOffset);
	}
}
