using UnityEngine;

/// <summary>
/// One localized entry: a text, or an asset of the kind ObjectType names.
/// </summary>
public class LocalizedObject
{
	public LocalizedObjectType ObjectType { get; set; }
	public string TextValue { get; set; }
	public GameObject ThisGameObject { get; set; }
	public AudioClip ThisAudioClip { get; set; }
	public Texture ThisTexture { get; set; }
}
