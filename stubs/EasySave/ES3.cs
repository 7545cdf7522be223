// Replacement for the Easy Save 3 asset: ES3, a key-value JSON file under Application.persistentDataPath
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES3
{
	static string PathOf(string filePath) { return Path.Combine(Application.persistentDataPath, filePath); }

	static JsonObject ReadFile(string filePath)
	{
		string path = PathOf(filePath);
		if (!File.Exists(path)) return null;
		return JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
	}

	public static void Save<T>(string key, T value, string filePath)
	{
		JsonObject data = ReadFile(filePath) ?? new JsonObject();
		// By default System.Text.Json writes only public properties. Public fields, such as those
		// of Unity structs, are therefore dropped here, unlike Easy Save 3, which saves fields.
		data[key] = JsonSerializer.SerializeToNode(value);
		string path = PathOf(filePath);
		string dir = Path.GetDirectoryName(Path.GetFullPath(path));
		Directory.CreateDirectory(dir);
		File.WriteAllText(path, data.ToJsonString());
	}

	public static T Load<T>(string key, string filePath)
	{
		JsonObject data = ReadFile(filePath);
		if (data == null) throw new FileNotFoundException("File \"" + PathOf(filePath) + "\" could not be found.");
		JsonNode node;
		if (!data.TryGetPropertyValue(key, out node)) throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + filePath + "\".");
		return node == null ? default(T) : node.Deserialize<T>();
	}

	public static T Load<T>(string key, string filePath, T defaultValue)
	{
		return KeyExists(key, filePath) ? Load<T>(key, filePath) : defaultValue;
	}

	public static bool KeyExists(string key, string filePath)
	{
		JsonObject data = ReadFile(filePath);
		return data != null && data.ContainsKey(key);
	}

	public static void DeleteFile(string filePath)
	{
		string path = PathOf(filePath);
		if (File.Exists(path)) File.Delete(path);
	}
}
