/*
 * Changes the sprite to BloodySprite when a trigger collider carrying a Blood component enters or
 * stays, and destroys that Blood object; nothing happens unless BloodySprite is set.
 */
using UnityEngine;

public class SwapBloodyVersion : MonoBehaviour
{
	public SpriteRenderer Renderer;
	public Sprite BloodySprite;

	protected void OnTriggerEnter2D(Collider2D collider)
	{
		HandleCollisions (collider);
	}

	protected void OnTriggerStay2D(Collider2D collider)
	{
		HandleCollisions (collider);
	}

	void HandleCollisions(Collider2D collider)
	{
		if(BloodySprite != null)
		{
			Blood b = collider.GetComponent<Blood>();

			if(b != null)
			{
				if(Renderer.sprite != BloodySprite)
				{
					Renderer.sprite = BloodySprite;
				}
				Destroy(b.gameObject);
			}
		}
	}
}
