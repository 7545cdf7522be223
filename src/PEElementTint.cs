/*
 * Holds an element's colour tint, white unless the field is set.
 */
using UnityEngine;

public class PEElementTint : MonoBehaviour
{
	public Color tint = Color.white;
}
