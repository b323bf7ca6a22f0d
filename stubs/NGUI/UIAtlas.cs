// Stand-in for NGUI's UIAtlas and UISpriteData: an atlas is the list of its sprites' names (no art).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList { get; set; } = new List<UISpriteData>();
}

public class UISpriteData
{
	public string name;
}
