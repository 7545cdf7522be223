/*
 * Defines ES2Type serializers for four Unity component types: CanvasRenderer, LineRenderer,
 * RectTransform and UI Text. Each Write sends a fixed sequence of properties through ES2Writer,
 * and the matching Read(reader, object) reads them back with typed reads in the same sequence.
 * Values are matched only by position, so the two lists must stay aligned entry for entry: adding,
 * removing or reordering a property on one side shifts every later value. Read(reader) gets an
 * instance from GetOrCreate and fills it through Read(reader, object). Each constructor passes the
 * handled Unity type to the base class.
 */
using UnityEngine;

public class ES2UserType_UnityEngineCanvasRenderer : ES2Type {
	
	public override void Write(object obj, ES2Writer writer){
		CanvasRenderer data = (CanvasRenderer) obj;
		// Only hideFlags is saved for a CanvasRenderer, so this is the only value restored on
		// read.
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader){
		CanvasRenderer instance = GetOrCreate<CanvasRenderer>();
		Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c){
		CanvasRenderer obj = (CanvasRenderer) c;
		obj.hideFlags = reader.Read<HideFlags>();
	}
	public ES2UserType_UnityEngineCanvasRenderer() : base(typeof(UnityEngine.CanvasRenderer)){}
}

public class ES2UserType_UnityEngineLineRenderer : ES2Type {
	
	public override void Write(object obj, ES2Writer writer){
		LineRenderer data = (LineRenderer) obj;
		writer.Write(data.startWidth);
		writer.Write(data.endWidth);
		writer.Write(data.widthMultiplier);
		writer.Write(data.startColor);
		writer.Write(data.endColor);
		writer.Write(data.colorGradient);
		writer.Write(data.positionCount);
		writer.Write(data.useWorldSpace);
		writer.Write(data.loop);
		writer.Write(data.numCornerVertices);
		writer.Write(data.numCapVertices);
		writer.Write(data.textureMode);
		writer.Write(data.alignment);
		writer.Write(data.enabled);
		writer.Write(data.shadowCastingMode);
		writer.Write(data.receiveShadows);
		writer.Write(data.material);
		writer.Write(data.sharedMaterial);
		writer.Write(data.materials);
		writer.Write(data.sharedMaterials);
		writer.Write(data.lightmapIndex);
		writer.Write(data.realtimeLightmapIndex);
		writer.Write(data.lightmapScaleOffset);
		writer.Write(data.motionVectorGenerationMode);
		writer.Write(data.realtimeLightmapScaleOffset);
		writer.Write(data.lightProbeUsage);
		writer.Write(data.lightProbeProxyVolumeOverride);
		writer.Write(data.probeAnchor);
		writer.Write(data.reflectionProbeUsage);
		writer.Write(data.sortingLayerName);
		writer.Write(data.sortingLayerID);
		writer.Write(data.sortingOrder);
		writer.Write(data.lightmapScaleOffset);
		writer.Write(data.probeAnchor);
		writer.Write(data.shadowCastingMode);
		writer.Write(data.lightProbeUsage);
		// The buffer is sized from positionCount so GetPositions can fill every point. For
		// example, a count of 3 gives an array of three Vector3 values, which is written as one
		// array.
		Vector3[] positionArr = new Vector3[data.positionCount];
		data.GetPositions(positionArr);
		writer.Write(positionArr);
	}
	
	public override object Read(ES2Reader reader){
		LineRenderer instance = GetOrCreate<LineRenderer>();
		Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c){
		LineRenderer obj = (LineRenderer) c;
		obj.startWidth = reader.Read<System.Single>();
		obj.endWidth = reader.Read<System.Single>();
		obj.widthMultiplier = reader.Read<System.Single>();
		obj.startColor = reader.Read<UnityEngine.Color>();
		obj.endColor = reader.Read<UnityEngine.Color>();
		obj.colorGradient = reader.Read<UnityEngine.Gradient>();
		obj.positionCount = reader.Read<System.Int32>();
		obj.useWorldSpace = reader.Read<System.Boolean>();
		obj.loop = reader.Read<System.Boolean>();
		obj.numCornerVertices = reader.Read<System.Int32>();
		obj.numCapVertices = reader.Read<System.Int32>();
		obj.textureMode = reader.Read<UnityEngine.LineTextureMode>();
		obj.alignment = reader.Read<UnityEngine.LineAlignment>();
		obj.enabled = reader.Read<System.Boolean>();
		obj.shadowCastingMode = reader.Read<UnityEngine.Rendering.ShadowCastingMode>();
		obj.receiveShadows = reader.Read<System.Boolean>();
		obj.material = reader.Read<UnityEngine.Material>();
		obj.sharedMaterial = reader.Read<UnityEngine.Material>();
		// ReadArray pairs with the array overload of writer.Write used for materials and
		// sharedMaterials.
		obj.materials = reader.ReadArray<UnityEngine.Material>();
		obj.sharedMaterials = reader.ReadArray<UnityEngine.Material>();
		obj.lightmapIndex = reader.Read<System.Int32>();
		obj.realtimeLightmapIndex = reader.Read<System.Int32>();
		obj.lightmapScaleOffset = reader.Read<UnityEngine.Vector4>();
		obj.motionVectorGenerationMode = reader.Read<UnityEngine.MotionVectorGenerationMode>();
		obj.realtimeLightmapScaleOffset = reader.Read<UnityEngine.Vector4>();
		obj.lightProbeUsage = reader.Read<UnityEngine.Rendering.LightProbeUsage>();
		obj.lightProbeProxyVolumeOverride = reader.Read<UnityEngine.GameObject>();
		obj.probeAnchor = reader.Read<UnityEngine.Transform>();
		obj.reflectionProbeUsage = reader.Read<UnityEngine.Rendering.ReflectionProbeUsage>();
		obj.sortingLayerName = reader.Read<System.String>();
		obj.sortingLayerID = reader.Read<System.Int32>();
		obj.sortingOrder = reader.Read<System.Int32>();
		obj.lightmapScaleOffset = reader.Read<UnityEngine.Vector4>();
		obj.probeAnchor = reader.Read<UnityEngine.Transform>();
		obj.shadowCastingMode = reader.Read<UnityEngine.Rendering.ShadowCastingMode>();
		obj.lightProbeUsage = reader.Read<UnityEngine.Rendering.LightProbeUsage>();
		// The point array is the last value in the stream, matching its place at the end of Write.
		obj.SetPositions(reader.ReadArray<UnityEngine.Vector3>());
	}
	public ES2UserType_UnityEngineLineRenderer() : base(typeof(UnityEngine.LineRenderer)){}
}

public class ES2UserType_UnityEngineRectTransform : ES2Type {
	
	public override void Write(object obj, ES2Writer writer){
		RectTransform data = (RectTransform) obj;
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader){
		RectTransform instance = GetOrCreate<RectTransform>();
		Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c){
		RectTransform obj = (RectTransform) c;
		obj.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
	public ES2UserType_UnityEngineRectTransform() : base(typeof(UnityEngine.RectTransform)){}
}

public class ES2UserType_UnityEngineUIText : ES2Type {
	
	public override void Write(object obj, ES2Writer writer){
		UnityEngine.UI.Text data = (UnityEngine.UI.Text) obj;
		writer.Write(data.alignment);
		writer.Write(data.horizontalOverflow);
		writer.Write(data.verticalOverflow);
		writer.Write(data.fontStyle);
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader){
		UnityEngine.UI.Text instance = GetOrCreate<UnityEngine.UI.Text>();
		Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c){
		UnityEngine.UI.Text obj = (UnityEngine.UI.Text) c;
		obj.alignment = reader.Read<UnityEngine.TextAnchor>();
		obj.horizontalOverflow = reader.Read<UnityEngine.HorizontalWrapMode>();
		obj.verticalOverflow = reader.Read<UnityEngine.VerticalWrapMode>();
		obj.fontStyle = reader.Read<UnityEngine.FontStyle>();
		obj.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
	public ES2UserType_UnityEngineUIText() : base(typeof(UnityEngine.UI.Text)){}
}
