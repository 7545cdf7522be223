// Replacement for the Ultimate Isometric Toolkit asset: IsoTransform, IsoSorting, SortingStrategy
using UnityEngine;

namespace Assets.UltimateIsometricToolkit.Scripts.Core
{
	// Grid coordinates projected on the screen: +x (Nord) goes up-right, -z (Est) down-right, -x (Sud) down-left, +z (West) up-left.
	public class IsoTransform : MonoBehaviour
	{
		[SerializeField] private Vector3 position;

		public Vector3 Position
		{
			get { return position; }
			set
			{
				position = value;
				transform.position = new Vector3((value.x - value.z) * 0.866f, (value.x + value.z) * 0.5f + value.y, value.x + value.z);
			}
		}

		public void Translate(Vector3 delta) { Position = position + delta; }
	}

	public class IsoSorting : MonoBehaviour
	{
		public bool Dirty { get; set; }
	}

	public abstract class SortingStrategy : MonoBehaviour
	{
		public abstract void Resolve(IsoTransform isoTransform);
		public abstract void Sort();
	}
}

namespace Assets.UltimateIsometricToolkit.Scripts.Utils
{
	// imported by the scripts; none of its types are used
	internal static class UtilsNamespace { }
}
