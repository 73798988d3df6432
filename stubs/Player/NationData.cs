// Stand-in for the scene's NationAttibute inspector values: reads Assets/Nations.json and fills the
// NationAttibute objects field by field, as the engine deserialises a scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public static class NationData
{
	public static string FilePath;

	public static List<NationAttibute> Load(Transform parent, Func<string, Sprite> sprite)
	{
		var nations = new List<NationAttibute>();
		using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(FilePath)))
		{
			foreach (JsonElement element in document.RootElement.GetProperty("nations").EnumerateArray())
			{
				var go = new GameObject("NationAttribute");
				go.transform.SetParent(parent);
				go.SetActive(false);
				NationAttibute nation = go.AddComponent<NationAttibute>();
				Fill(nation, element, sprite);
				go.name = nation.nationName;
				go.SetActive(true);
				nations.Add(nation);
			}
		}
		return nations;
	}

	static void Fill(object target, JsonElement element, Func<string, Sprite> sprite)
	{
		foreach (JsonProperty property in element.EnumerateObject())
		{
			// Unlike Unity, which also fills non-public fields marked SerializeField and skips
			// saved data that has no matching field, this looks only at public instance fields and
			// throws on any name it cannot find.
			FieldInfo field = target.GetType().GetField(property.Name, BindingFlags.Instance | BindingFlags.Public);
			if (field == null) throw new InvalidDataException("Nations.json: " + target.GetType().Name + " has no field " + property.Name);
			field.SetValue(target, Convert(field.FieldType, property.Value, sprite));
		}
	}

	static object Convert(Type type, JsonElement value, Func<string, Sprite> sprite)
	{
		if (type == typeof(int)) return value.GetInt32();
		if (type == typeof(float)) return value.GetSingle();
		if (type == typeof(bool)) return value.GetBoolean();
		if (type == typeof(string)) return value.GetString();
		if (type == typeof(Sprite)) return sprite(value.GetString());
		if (type.IsEnum) return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt32());
		if (type.IsArray)
		{
			Array array = Array.CreateInstance(type.GetElementType(), value.GetArrayLength());
			int i = 0;
			foreach (JsonElement item in value.EnumerateArray()) array.SetValue(Convert(type.GetElementType(), item, sprite), i++);
			return array;
		}
		object instance = Activator.CreateInstance(type);
		Fill(instance, value, sprite);
		return instance;
	}
}
