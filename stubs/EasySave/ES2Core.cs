// Replacement for the Easy Save 2 asset: its core (ES2, ES2Type, ES2TypeManager, ES2Writer, ES2Reader over a binary stream)
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class ES2
{
	public static bool initialised;
}

/// <summary>
/// Empty in this stub, so adding it saves and loads nothing, unlike the Easy Save 2 auto-save
/// manager, which carries out the scene's auto-save.
/// </summary>
public class ES2AutoSaveManager : MonoBehaviour { }

public abstract class ES2Type
{
	public byte key;
	public int hash;
	public Type type;

	public ES2Type(Type type)
	{
		this.type = type;
		uint h = 2166136261;
		foreach (char c in type.FullName) h = (h ^ c) * 16777619;
		hash = (int)h;
	}

	public virtual void Write(object data, ES2Writer writer) { throw new NotSupportedException("ES2Type for " + type.Name + " cannot write"); }
	public virtual object Read(ES2Reader reader) { throw new NotSupportedException("ES2Type for " + type.Name + " cannot read"); }
	public virtual void Read(ES2Reader reader, object obj) { throw new NotSupportedException("ES2Type for " + type.Name + " cannot read into an existing object"); }

	protected T GetOrCreate<T>()
	{
		if (!typeof(Component).IsAssignableFrom(typeof(T))) return (T)Activator.CreateInstance(typeof(T));
		GameObject go = new GameObject(typeof(T).Name);
		Component c = go.GetComponent(typeof(T));
		if (c == null) c = go.AddComponent(typeof(T));
		return (T)(object)c;
	}
}

public static class ES2TypeManager
{
	public static Dictionary<Type, ES2Type> types;

	public static ES2Type GetES2Type(Type type)
	{
		ES2Type t;
		if (types == null) return null;
		if (types.TryGetValue(type, out t)) return t;
		if (type.IsEnum && types.TryGetValue(typeof(Enum), out t)) return t;
		return null;
	}

	public static ES2Type GetES2Type(int hash)
	{
		if (types != null) foreach (ES2Type t in types.Values) if (t.hash == hash) return t;
		return null;
	}

	internal static ES2Type Require(Type type, object value)
	{
		ES2Type t = GetES2Type(type);
		if (t == null && value != null) t = GetES2Type(value.GetType());
		if (t == null) throw new InvalidOperationException("Easy Save 2: no ES2Type registered for " + type.FullName);
		return t;
	}

	// a reference is preceded by a presence flag; a destroyed Unity object counts as null
	internal static bool IsNull(object o) { return o == null || (o is UnityEngine.Object && (UnityEngine.Object)o == null); }
}

public class ES2Writer : IDisposable
{
	public BinaryWriter writer;

	public ES2Writer(Stream stream) { writer = new BinaryWriter(stream, Encoding.UTF8, true); }

	public void Write<T>(T param)
	{
		if (!typeof(T).IsValueType)
		{
			bool present = !ES2TypeManager.IsNull(param);
			writer.Write(present);
			if (!present) return;
		}
		ES2TypeManager.Require(typeof(T), param).Write(param, this);
	}

	public void Write<T>(T[] param)
	{
		writer.Write(param != null);
		if (param == null) return;
		writer.Write(param.Length);
		foreach (T item in param) Write<T>(item);
	}

	public void Dispose() { writer.Flush(); writer.Dispose(); }
}

public class ES2Reader : IDisposable
{
	public BinaryReader reader;

	public ES2Reader(Stream stream) { reader = new BinaryReader(stream, Encoding.UTF8, true); }

	public T Read<T>() { return Read<T>(ES2TypeManager.Require(typeof(T), null)); }

	public T Read<T>(ES2Type type)
	{
		if (!typeof(T).IsValueType && !reader.ReadBoolean()) return default(T);
		object o = type.Read(this);
		if (o == null) return default(T);
		if (typeof(T).IsEnum && !(o is T)) return (T)Enum.ToObject(typeof(T), o);
		return (T)o;
	}

	public void Read<T>(ES2Type type, object obj)
	{
		if (!typeof(T).IsValueType && !reader.ReadBoolean()) return;
		type.Read(this, obj);
	}

	public T[] ReadArray<T>() { return ReadArray<T>(ES2TypeManager.Require(typeof(T), null)); }

	public T[] ReadArray<T>(ES2Type type)
	{
		if (!reader.ReadBoolean()) return null;
		T[] result = new T[reader.ReadInt32()];
		for (int i = 0; i < result.Length; i++) result[i] = Read<T>(type);
		return result;
	}

	public void Dispose() { reader.Dispose(); }
}
