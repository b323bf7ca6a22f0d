using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Holds the localized entries of the current language, read from the JSON text resource
/// Localization/&lt;language&gt;: one object per LocalizedObjectType name (STRING, TEXTURE, AUDIO,
/// GAME_OBJECT), each mapping keys to texts, or for assets to the resource path to load.
/// </summary>
public class LanguageManager
{
	private const string RESOURCE_FOLDER = "Localization/";

	private static LanguageManager instance;

	private Dictionary<string, LocalizedObject> localizedObjects = new Dictionary<string, LocalizedObject>();

	public static LanguageManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LanguageManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// Replaces every entry with those of the given language, e.g. "en".
	/// </summary>
	public void SetDefaultLanguage(string languageName)
	{
		TextAsset languageFile = (TextAsset)Resources.Load(RESOURCE_FOLDER + languageName, typeof(TextAsset));
		var sections = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(languageFile.text);

		localizedObjects = new Dictionary<string, LocalizedObject>();
		foreach (var section in sections)
		{
			LocalizedObjectType objectType = (LocalizedObjectType)Enum.Parse(typeof(LocalizedObjectType), section.Key);
			foreach (var entry in section.Value)
			{
				localizedObjects[entry.Key] = CreateLocalizedObject(objectType, entry.Value);
			}
		}
	}

	private static LocalizedObject CreateLocalizedObject(LocalizedObjectType objectType, string value)
	{
		LocalizedObject localizedObject = new LocalizedObject { ObjectType = objectType };
		switch (objectType)
		{
			case LocalizedObjectType.STRING:
				localizedObject.TextValue = value;
				break;
			case LocalizedObjectType.TEXTURE:
				localizedObject.ThisTexture = (Texture)Resources.Load(value, typeof(Texture));
				break;
			case LocalizedObjectType.AUDIO:
				localizedObject.ThisAudioClip = (AudioClip)Resources.Load(value, typeof(AudioClip));
				break;
			case LocalizedObjectType.GAME_OBJECT:
				localizedObject.ThisGameObject = (GameObject)Resources.Load(value, typeof(GameObject));
				break;
		}
		return localizedObject;
	}

	public Dictionary<string, LocalizedObject> GetLocalizedObjectDataBase()
	{
		return localizedObjects;
	}

	/// <summary>
	/// A key the language does not have throws KeyNotFoundException.
	/// </summary>
	public string GetTextValue(string key)
	{
		return localizedObjects[key].TextValue;
	}

	public Texture GetTexture(string key)
	{
		return localizedObjects[key].ThisTexture;
	}

	public GameObject GetPrefab(string key)
	{
		return localizedObjects[key].ThisGameObject;
	}

	public AudioClip GetAudioClip(string key)
	{
		return localizedObjects[key].ThisAudioClip;
	}
}
