/*
 * Holds inspector references for a trash sprite, a randomizer, china sprites and colors.
 */
using UnityEngine;

public class PETrashChinaManager : MonoBehaviour {

	public SpriteRenderer trashSpriteRenderer;
	public PESpriteRandomizer originalRandomizer;	
	public Sprite[] chinaCorpsSprites;
	public Color[] randomColors;

}
