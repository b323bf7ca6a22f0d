/*
 * Widget that keeps a keyed table of atlas and sprite-name pairs for a UISprite on the same
 * GameObject. The table is three parallel lists that share one index, so Add and Remove change all
 * three together. Set copies the pair stored at a key's index onto the sprite and marks it
 * changed.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class SpriteSwitchTool : UIWidget
{
    private UISprite spriteWidget;
    [HideInInspector]
    [SerializeField]
    public List<UIAtlas> atlasCollection = new List<UIAtlas>();
    [HideInInspector]
    public List<string> spriteNameCollection = new List<string>();
    [HideInInspector]
    public List<string> keyCollection = new List<string>();
    
    protected override void Awake()
    {
        base.Awake();
        // Set uses this reference, so a UISprite must be on the same GameObject by the time Awake
        // runs.
        spriteWidget = transform.GetComponent<UISprite>();
    }
    
    public override void Update()
    {
        base.Update();
        
        // This check runs every frame, in edit mode too, and logs an error while the three list
        // lengths differ.
        if (spriteNameCollection.Count != keyCollection.Count ||
            spriteNameCollection.Count != atlasCollection.Count)
            Debug.LogError(gameObject.name + " SpriteSwitchTool corrupted collections");
    }
    
    public void Clear()
    {
        keyCollection.Clear();
        atlasCollection.Clear();
        spriteNameCollection.Clear();
    }
    
    public void Remove(string key)
    {
        int itemIndex = keyCollection.IndexOf(key);
        if (itemIndex < 0)
            return;
        
        keyCollection.RemoveAt(itemIndex);
        atlasCollection.RemoveAt(itemIndex);
        spriteNameCollection.RemoveAt(itemIndex);
    }
    
    public bool Add(string key, UIAtlas atlas, string spriteName)
    {
        // Duplicate keys are rejected with an error and false, because lookups use only the first
        // matching index.
        if (keyCollection.Contains(key))
        {
            Debug.LogError("Key already exists.  Please rename key.");
            return false;
        }
        
        keyCollection.Add(key);
        atlasCollection.Add(atlas);
        spriteNameCollection.Add(spriteName);
        
        return true;
    }
    
    private void Set(string key)
    {
        if (keyCollection.Contains(key))
        {
            int itemIndex = keyCollection.IndexOf(key);
            
            spriteWidget.atlas = atlasCollection[itemIndex];
            spriteWidget.spriteName = spriteNameCollection[itemIndex];
            spriteWidget.MarkAsChanged();
        }
    }
}
