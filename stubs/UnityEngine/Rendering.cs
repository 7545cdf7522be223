// Stand-in for the Unity engine: renderers, materials, sprites, textures, meshes, colliders, camera, screen, canvas (values only, nothing drawn)
using System;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
	public enum LightProbeUsage { Off, BlendProbes, UseProxyVolume = 2, CustomProvided = 4 }
	public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
}

namespace UnityEngine
{
	using UnityEngine.Rendering;

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
	public enum TextureFormat { RGBA32 = 4 }
	public enum LineTextureMode { Stretch, Tile, DistributePerSegment, RepeatPerSegment }
	public enum LineAlignment { View, TransformZ }
	public enum MotionVectorGenerationMode { Camera, Object, ForceNoMotion }

	public class Material : Object
	{
		/// <summary>
		/// The colour is dropped here, while Unity's SetColor stores it on the material under the
		/// named property.
		/// </summary>
		public void SetColor(string name, Color value) { }
	}

	public class Sprite : Object { }

	public class Texture : Object
	{
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;
		public TextureWrapMode wrapMode { get; set; }
		public float mipMapBias { get; set; }
	}

	public class Texture2D : Texture
	{
		byte[] raw;
		public int width { get; private set; }
		public int height { get; private set; }
		public TextureFormat format { get; private set; }
		public int mipmapCount { get { return 1; } } // the stand-in keeps no mip levels
		public Texture2D(int width, int height) { Resize(width, height, TextureFormat.RGBA32, false); }
		/// <summary>
		/// hasMipMap is ignored and the buffer is always 4 bytes a pixel, so a 2×3 texture gets 24
		/// bytes whatever the format.
		/// </summary>
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.width = width; this.height = height; this.format = format; raw = new byte[width * height * 4]; return true; }
		public byte[] GetRawTextureData() { return (byte[])raw.Clone(); }
		/// <summary>
		/// Data of any length is taken here, while Unity throws when the data is shorter than the
		/// texture needs.
		/// </summary>
		public void LoadRawTextureData(byte[] data) { raw = (byte[])data.Clone(); }
		public void Apply() { }
	}

	public class Mesh : Object { }

	public struct BoneWeight { }

	public struct GradientColorKey { }

	public struct GradientAlphaKey { }

	public class Gradient { }

	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		public bool enabled { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; }
		public bool receiveShadows { get; set; }
		/// <summary>
		/// Once a material is set, this returns that same object, so material and sharedMaterial
		/// are one; Unity's material gives a copy per renderer on first access.
		/// </summary>
		public Material material { get { return mats.Length > 0 ? mats[0] : (material = new Material()); } set { mats = new Material[] { value }; } }
		public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new Material[] { value }; } }
		public Material[] materials { get { return mats; } set { mats = value ?? new Material[0]; } }
		public Material[] sharedMaterials { get { return mats; } set { mats = value ?? new Material[0]; } }
		public int lightmapIndex { get; set; } = -1;
		public int realtimeLightmapIndex { get; set; } = -1;
		public Vector4 lightmapScaleOffset { get; set; }
		public Vector4 realtimeLightmapScaleOffset { get; set; }
		public MotionVectorGenerationMode motionVectorGenerationMode { get; set; }
		public LightProbeUsage lightProbeUsage { get; set; }
		public GameObject lightProbeProxyVolumeOverride { get; set; }
		public Transform probeAnchor { get; set; }
		public ReflectionProbeUsage reflectionProbeUsage { get; set; }
		/// <summary>
		/// The sorting layer's name and ID are separate here; in Unity, setting one changes the
		/// other.
		/// </summary>
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public float widthMultiplier { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public Gradient colorGradient { get; set; } = new Gradient();
		public bool useWorldSpace { get; set; } = true;
		public bool loop { get; set; }
		public int numCornerVertices { get; set; }
		public int numCapVertices { get; set; }
		public LineTextureMode textureMode { get; set; }
		public LineAlignment alignment { get; set; }
		public int positionCount { get { return points.Length; } set { Array.Resize(ref points, Math.Max(0, value)); } }
		public int GetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, points.Length); Array.Copy(points, positions, n); return n; }
		public void SetPositions(Vector3[] positions) { points = (Vector3[])positions.Clone(); }
	}

	public class Collider : Component { }

	public class BoxCollider : Collider { }

	public class SphereCollider : Collider { }

	public class CapsuleCollider : Collider { }

	public class MeshCollider : Collider { }

	public class Collider2D : Behaviour { }

	public class PolygonCollider2D : Collider2D { }

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool blocksRaycasts { get; set; } = true;
	}

	public class CanvasRenderer : Component { }

	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
	}

	// Orthographic camera: screen = (world - camera position) * pixels per unit + screen centre.
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		/// <summary>
		/// Unlike Unity, rotation, perspective and the viewport rect play no part here. A size of 5
		/// on a 1080-high screen gives 108 pixels a unit, so world (1,0) seen from a camera at
		/// (0,0) lands at (1068, 540) on a 1920-wide screen.
		/// </summary>
		float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float k = PixelsPerUnit;
			return new Vector3((position.x - c.x) * k + Screen.width / 2f, (position.y - c.y) * k + Screen.height / 2f, position.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float k = PixelsPerUnit;
			return new Vector3((position.x - Screen.width / 2f) / k + c.x, (position.y - Screen.height / 2f) / k + c.y, position.z + c.z);
		}
	}
}
