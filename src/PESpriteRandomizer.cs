using UnityEngine;

/// <summary>
/// Gives its SpriteRenderer one of the sprites, at random.
/// </summary>
public class PESpriteRandomizer : MonoBehaviour
{
	public Sprite[] sprites;

	void Start()
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if (spriteRenderer != null && sprites != null && sprites.Length > 0)
		{
			spriteRenderer.sprite = sprites[Random.Range(0, sprites.Length)];
		}
	}
}
