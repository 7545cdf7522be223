// Replacement for the Easy Save 2 asset: the built-in ES2_* types that ES2Init registers
using System;
using UnityEngine;

public sealed class ES2_bool : ES2Type { public ES2_bool() : base(typeof(bool)) { } public override void Write(object d, ES2Writer w) { w.writer.Write((bool)d); } public override object Read(ES2Reader r) { return r.reader.ReadBoolean(); } }
public sealed class ES2_byte : ES2Type { public ES2_byte() : base(typeof(byte)) { } public override void Write(object d, ES2Writer w) { w.writer.Write((byte)d); } public override object Read(ES2Reader r) { return r.reader.ReadByte(); } }
public sealed class ES2_sbyte : ES2Type { public ES2_sbyte() : base(typeof(sbyte)) { } public override void Write(object d, ES2Writer w) { w.writer.Write((sbyte)d); } public override object Read(ES2Reader r) { return r.reader.ReadSByte(); } }
public sealed class ES2_char : ES2Type { public ES2_char() : base(typeof(char)) { } public override void Write(object d, ES2Writer w) { w.writer.Write((char)d); } public override object Read(ES2Reader r) { return r.reader.ReadChar(); } }
public sealed class ES2_short : ES2Type { public ES2_short() : base(typeof(short)) { } public override void Write(object d, ES2Writer w) { w.writer.Write((short)d); } public override object Read(ES2Reader r) { return r.reader.ReadInt16(); } }
public sealed class ES2_ushort : ES2Type { public ES2_ushort() : base(typeof(ushort)) { } public override void Write(object d, ES2Writer w) { w.writer.Write((ushort)d); } public override object Read(ES2Reader r) { return r.reader.ReadUInt16(); } }
public sealed class ES2_int : ES2Type { public ES2_int() : base(typeof(int)) { } public override void Write(object d, ES2Writer w) { w.writer.Write((int)d); } public override object Read(ES2Reader r) { return r.reader.ReadInt32(); } }
public sealed class ES2_uint : ES2Type { public ES2_uint() : base(typeof(uint)) { } public override void Write(object d, ES2Writer w) { w.writer.Write((uint)d); } public override object Read(ES2Reader r) { return r.reader.ReadUInt32(); } }
public sealed class ES2_long : ES2Type { public ES2_long() : base(typeof(long)) { } public override void Write(object d, ES2Writer w) { w.writer.Write((long)d); } public override object Read(ES2Reader r) { return r.reader.ReadInt64(); } }
public sealed class ES2_ulong : ES2Type { public ES2_ulong() : base(typeof(ulong)) { } public override void Write(object d, ES2Writer w) { w.writer.Write((ulong)d); } public override object Read(ES2Reader r) { return r.reader.ReadUInt64(); } }
public sealed class ES2_float : ES2Type { public ES2_float() : base(typeof(float)) { } public override void Write(object d, ES2Writer w) { w.writer.Write((float)d); } public override object Read(ES2Reader r) { return r.reader.ReadSingle(); } }
public sealed class ES2_double : ES2Type { public ES2_double() : base(typeof(double)) { } public override void Write(object d, ES2Writer w) { w.writer.Write((double)d); } public override object Read(ES2Reader r) { return r.reader.ReadDouble(); } }
public sealed class ES2_decimal : ES2Type { public ES2_decimal() : base(typeof(decimal)) { } public override void Write(object d, ES2Writer w) { w.writer.Write((decimal)d); } public override object Read(ES2Reader r) { return r.reader.ReadDecimal(); } }
public sealed class ES2_string : ES2Type { public ES2_string() : base(typeof(string)) { } public override void Write(object d, ES2Writer w) { w.writer.Write((string)d); } public override object Read(ES2Reader r) { return r.reader.ReadString(); } }
public sealed class ES2_DateTime : ES2Type { public ES2_DateTime() : base(typeof(DateTime)) { } public override void Write(object d, ES2Writer w) { w.writer.Write(((DateTime)d).ToBinary()); } public override object Read(ES2Reader r) { return DateTime.FromBinary(r.reader.ReadInt64()); } }
public sealed class ES2_Enum : ES2Type { public ES2_Enum() : base(typeof(Enum)) { } public override void Write(object d, ES2Writer w) { w.writer.Write(Convert.ToInt64(d)); } public override object Read(ES2Reader r) { return r.reader.ReadInt64(); } }

// any value: the hash of its own ES2Type, then the value
public sealed class ES2_object : ES2Type
{
	public ES2_object() : base(typeof(object)) { }
	public override void Write(object d, ES2Writer w) { ES2Type t = ES2TypeManager.GetES2Type(d.GetType()); w.writer.Write(t.hash); t.Write(d, w); }
	public override object Read(ES2Reader r) { return ES2TypeManager.GetES2Type(r.reader.ReadInt32()).Read(r); }
}

public sealed class ES2_Vector2 : ES2Type { public ES2_Vector2() : base(typeof(Vector2)) { } public override void Write(object d, ES2Writer w) { Vector2 v = (Vector2)d; w.writer.Write(v.x); w.writer.Write(v.y); } public override object Read(ES2Reader r) { return new Vector2(r.reader.ReadSingle(), r.reader.ReadSingle()); } }
public sealed class ES2_Vector3 : ES2Type { public ES2_Vector3() : base(typeof(Vector3)) { } public override void Write(object d, ES2Writer w) { Vector3 v = (Vector3)d; w.writer.Write(v.x); w.writer.Write(v.y); w.writer.Write(v.z); } public override object Read(ES2Reader r) { return new Vector3(r.reader.ReadSingle(), r.reader.ReadSingle(), r.reader.ReadSingle()); } }
public sealed class ES2_Vector4 : ES2Type { public ES2_Vector4() : base(typeof(Vector4)) { } public override void Write(object d, ES2Writer w) { Vector4 v = (Vector4)d; w.writer.Write(v.x); w.writer.Write(v.y); w.writer.Write(v.z); w.writer.Write(v.w); } public override object Read(ES2Reader r) { return new Vector4(r.reader.ReadSingle(), r.reader.ReadSingle(), r.reader.ReadSingle(), r.reader.ReadSingle()); } }
public sealed class ES2_Quaternion : ES2Type { public ES2_Quaternion() : base(typeof(Quaternion)) { } public override void Write(object d, ES2Writer w) { Quaternion v = (Quaternion)d; w.writer.Write(v.x); w.writer.Write(v.y); w.writer.Write(v.z); w.writer.Write(v.w); } public override object Read(ES2Reader r) { return new Quaternion(r.reader.ReadSingle(), r.reader.ReadSingle(), r.reader.ReadSingle(), r.reader.ReadSingle()); } }
public sealed class ES2_Color : ES2Type { public ES2_Color() : base(typeof(Color)) { } public override void Write(object d, ES2Writer w) { Color v = (Color)d; w.writer.Write(v.r); w.writer.Write(v.g); w.writer.Write(v.b); w.writer.Write(v.a); } public override object Read(ES2Reader r) { return new Color(r.reader.ReadSingle(), r.reader.ReadSingle(), r.reader.ReadSingle(), r.reader.ReadSingle()); } }
public sealed class ES2_Color32 : ES2Type { public ES2_Color32() : base(typeof(Color32)) { } public override void Write(object d, ES2Writer w) { Color32 v = (Color32)d; w.writer.Write(v.r); w.writer.Write(v.g); w.writer.Write(v.b); w.writer.Write(v.a); } public override object Read(ES2Reader r) { return new Color32(r.reader.ReadByte(), r.reader.ReadByte(), r.reader.ReadByte(), r.reader.ReadByte()); } }
public sealed class ES2_Rect : ES2Type { public ES2_Rect() : base(typeof(Rect)) { } public override void Write(object d, ES2Writer w) { Rect v = (Rect)d; w.writer.Write(v.x); w.writer.Write(v.y); w.writer.Write(v.width); w.writer.Write(v.height); } public override object Read(ES2Reader r) { return new Rect(r.reader.ReadSingle(), r.reader.ReadSingle(), r.reader.ReadSingle(), r.reader.ReadSingle()); } }
public sealed class ES2_Bounds : ES2Type { public ES2_Bounds() : base(typeof(Bounds)) { } public override void Write(object d, ES2Writer w) { Bounds v = (Bounds)d; w.Write(v.center); w.Write(v.size); } public override object Read(ES2Reader r) { return new Bounds(r.Read<Vector3>(), r.Read<Vector3>()); } }
public sealed class ES2_GradientColorKey : ES2Type { public ES2_GradientColorKey() : base(typeof(GradientColorKey)) { } public override void Write(object d, ES2Writer w) { GradientColorKey v = (GradientColorKey)d; w.Write(v.color); w.writer.Write(v.time); } public override object Read(ES2Reader r) { return new GradientColorKey(r.Read<Color>(), r.reader.ReadSingle()); } }
public sealed class ES2_GradientAlphaKey : ES2Type { public ES2_GradientAlphaKey() : base(typeof(GradientAlphaKey)) { } public override void Write(object d, ES2Writer w) { GradientAlphaKey v = (GradientAlphaKey)d; w.writer.Write(v.alpha); w.writer.Write(v.time); } public override object Read(ES2Reader r) { return new GradientAlphaKey(r.reader.ReadSingle(), r.reader.ReadSingle()); } }

public sealed class ES2_BoneWeight : ES2Type
{
	public ES2_BoneWeight() : base(typeof(BoneWeight)) { }
	public override void Write(object d, ES2Writer w)
	{
		BoneWeight v = (BoneWeight)d;
		w.writer.Write(v.boneIndex0); w.writer.Write(v.boneIndex1); w.writer.Write(v.boneIndex2); w.writer.Write(v.boneIndex3);
		w.writer.Write(v.weight0); w.writer.Write(v.weight1); w.writer.Write(v.weight2); w.writer.Write(v.weight3);
	}
	public override object Read(ES2Reader r)
	{
		ES2ReadHelper b = new ES2ReadHelper(r);
		BoneWeight v = new BoneWeight();
		v.boneIndex0 = b.I(); v.boneIndex1 = b.I(); v.boneIndex2 = b.I(); v.boneIndex3 = b.I();
		v.weight0 = b.F(); v.weight1 = b.F(); v.weight2 = b.F(); v.weight3 = b.F();
		return v;
	}
}

public sealed class ES2_Matrix4x4 : ES2Type
{
	public ES2_Matrix4x4() : base(typeof(Matrix4x4)) { }
	public override void Write(object d, ES2Writer w)
	{
		Matrix4x4 m = (Matrix4x4)d;
		foreach (float f in new float[] { m.m00, m.m01, m.m02, m.m03, m.m10, m.m11, m.m12, m.m13, m.m20, m.m21, m.m22, m.m23, m.m30, m.m31, m.m32, m.m33 }) w.writer.Write(f);
	}
	public override object Read(ES2Reader r)
	{
		ES2ReadHelper b = new ES2ReadHelper(r);
		Matrix4x4 m = new Matrix4x4();
		m.m00 = b.F(); m.m01 = b.F(); m.m02 = b.F(); m.m03 = b.F(); m.m10 = b.F(); m.m11 = b.F(); m.m12 = b.F(); m.m13 = b.F();
		m.m20 = b.F(); m.m21 = b.F(); m.m22 = b.F(); m.m23 = b.F(); m.m30 = b.F(); m.m31 = b.F(); m.m32 = b.F(); m.m33 = b.F();
		return m;
	}
}

struct ES2ReadHelper
{
	readonly ES2Reader r;
	public ES2ReadHelper(ES2Reader r) { this.r = r; }
	public int I() { return r.reader.ReadInt32(); }
	public float F() { return r.reader.ReadSingle(); }
}

// reference types: Read(reader) creates the object and reads into it
public abstract class ES2ObjectType<T> : ES2Type where T : class
{
	protected ES2ObjectType() : base(typeof(T)) { }
	public override object Read(ES2Reader reader) { T obj = GetOrCreate<T>(); Read(reader, obj); return obj; }
}

public sealed class ES2_Gradient : ES2ObjectType<Gradient>
{
	public override void Write(object d, ES2Writer w) { Gradient g = (Gradient)d; w.Write(g.colorKeys); w.Write(g.alphaKeys); }
	public override void Read(ES2Reader r, object o) { Gradient g = (Gradient)o; g.colorKeys = r.ReadArray<GradientColorKey>(); g.alphaKeys = r.ReadArray<GradientAlphaKey>(); }
}

public sealed class ES2_Material : ES2ObjectType<Material>
{
	public override void Write(object d, ES2Writer w) { Material m = (Material)d; w.writer.Write(m.name); w.Write(m.color); }
	public override void Read(ES2Reader r, object o) { Material m = (Material)o; m.name = r.reader.ReadString(); m.color = r.Read<Color>(); }
}

public sealed class ES2_Sprite : ES2ObjectType<Sprite>
{
	public override void Write(object d, ES2Writer w) { w.writer.Write(((Sprite)d).name); }
	public override void Read(ES2Reader r, object o) { ((Sprite)o).name = r.reader.ReadString(); }
}

public sealed class ES2_Mesh : ES2ObjectType<Mesh>
{
	public override void Write(object d, ES2Writer w) { Mesh m = (Mesh)d; w.writer.Write(m.name); w.Write(m.vertices); w.Write(m.triangles); }
	public override void Read(ES2Reader r, object o) { Mesh m = (Mesh)o; m.name = r.reader.ReadString(); m.vertices = r.ReadArray<Vector3>(); m.triangles = r.ReadArray<int>(); }
}

public sealed class ES2_Texture : ES2ObjectType<Texture>
{
	public override void Write(object d, ES2Writer w) { Texture t = (Texture)d; w.writer.Write(t.name); w.writer.Write((int)t.filterMode); w.writer.Write(t.anisoLevel); w.writer.Write((int)t.wrapMode); w.writer.Write(t.mipMapBias); }
	public override void Read(ES2Reader r, object o)
	{
		Texture t = (Texture)o;
		t.name = r.reader.ReadString(); t.filterMode = (FilterMode)r.reader.ReadInt32(); t.anisoLevel = r.reader.ReadInt32();
		t.wrapMode = (TextureWrapMode)r.reader.ReadInt32(); t.mipMapBias = r.reader.ReadSingle();
	}
}

public sealed class ES2_Texture2D : ES2Type
{
	public ES2_Texture2D() : base(typeof(Texture2D)) { }
	public override void Write(object d, ES2Writer w)
	{
		Texture2D t = (Texture2D)d;
		w.writer.Write(t.width); w.writer.Write(t.height);
		new ES2_Texture().Write(t, w);
		w.Write(t.GetRawTextureData());
	}
	public override object Read(ES2Reader r) { Texture2D t = new Texture2D(r.reader.ReadInt32(), r.reader.ReadInt32()); ReadInto(r, t); return t; }
	public override void Read(ES2Reader r, object o) { r.reader.ReadInt32(); r.reader.ReadInt32(); ReadInto(r, (Texture2D)o); }
	static void ReadInto(ES2Reader r, Texture2D t) { new ES2_Texture().Read(r, t); t.LoadRawTextureData(r.ReadArray<byte>()); t.Apply(); }
}

public sealed class ES2_Transform : ES2ObjectType<Transform>
{
	public override void Write(object d, ES2Writer w) { Transform t = (Transform)d; w.Write(t.localPosition); w.Write(t.localRotation); w.Write(t.localScale); }
	public override void Read(ES2Reader r, object o) { Transform t = (Transform)o; t.localPosition = r.Read<Vector3>(); t.localRotation = r.Read<Quaternion>(); t.localScale = r.Read<Vector3>(); }
}

public sealed class ES2_BoxCollider : ES2ObjectType<BoxCollider>
{
	public override void Write(object d, ES2Writer w) { BoxCollider c = (BoxCollider)d; w.writer.Write(c.isTrigger); w.Write(c.center); w.Write(c.size); }
	public override void Read(ES2Reader r, object o) { BoxCollider c = (BoxCollider)o; c.isTrigger = r.reader.ReadBoolean(); c.center = r.Read<Vector3>(); c.size = r.Read<Vector3>(); }
}

public sealed class ES2_SphereCollider : ES2ObjectType<SphereCollider>
{
	public override void Write(object d, ES2Writer w) { SphereCollider c = (SphereCollider)d; w.writer.Write(c.isTrigger); w.Write(c.center); w.writer.Write(c.radius); }
	public override void Read(ES2Reader r, object o) { SphereCollider c = (SphereCollider)o; c.isTrigger = r.reader.ReadBoolean(); c.center = r.Read<Vector3>(); c.radius = r.reader.ReadSingle(); }
}

public sealed class ES2_CapsuleCollider : ES2ObjectType<CapsuleCollider>
{
	public override void Write(object d, ES2Writer w) { CapsuleCollider c = (CapsuleCollider)d; w.writer.Write(c.isTrigger); w.Write(c.center); w.writer.Write(c.radius); w.writer.Write(c.height); }
	public override void Read(ES2Reader r, object o) { CapsuleCollider c = (CapsuleCollider)o; c.isTrigger = r.reader.ReadBoolean(); c.center = r.Read<Vector3>(); c.radius = r.reader.ReadSingle(); c.height = r.reader.ReadSingle(); }
}

public sealed class ES2_MeshCollider : ES2ObjectType<MeshCollider>
{
	public override void Write(object d, ES2Writer w) { MeshCollider c = (MeshCollider)d; w.writer.Write(c.isTrigger); w.writer.Write(c.convex); w.Write(c.sharedMesh); }
	public override void Read(ES2Reader r, object o) { MeshCollider c = (MeshCollider)o; c.isTrigger = r.reader.ReadBoolean(); c.convex = r.reader.ReadBoolean(); c.sharedMesh = r.Read<Mesh>(); }
}

public sealed class ES2_PolygonCollider2D : ES2ObjectType<PolygonCollider2D>
{
	public override void Write(object d, ES2Writer w) { PolygonCollider2D c = (PolygonCollider2D)d; w.writer.Write(c.isTrigger); w.Write(c.points); }
	public override void Read(ES2Reader r, object o) { PolygonCollider2D c = (PolygonCollider2D)o; c.isTrigger = r.reader.ReadBoolean(); c.points = r.ReadArray<Vector2>(); }
}

public sealed class ES2_SkinnedMeshRenderer : ES2ObjectType<SkinnedMeshRenderer>
{
	public override void Write(object d, ES2Writer w) { SkinnedMeshRenderer s = (SkinnedMeshRenderer)d; w.writer.Write(s.enabled); w.Write(s.sharedMesh); w.Write(s.sharedMaterials); }
	public override void Read(ES2Reader r, object o) { SkinnedMeshRenderer s = (SkinnedMeshRenderer)o; s.enabled = r.reader.ReadBoolean(); s.sharedMesh = r.Read<Mesh>(); s.sharedMaterials = r.ReadArray<Material>(); }
}

public sealed class ES2_ES2AutoSaveManager : ES2ObjectType<ES2AutoSaveManager>
{
	public override void Write(object d, ES2Writer w) { }
	public override void Read(ES2Reader r, object o) { }
}
