/*
 * Edit-mode helper that moves the UISprite components under this GameObject from old atlases to
 * new ones and reports which atlases are in use. Atlases are matched by name rather than by
 * reference. Each method queries the children again, so results reflect the hierarchy at call
 * time, and inactive children are not searched.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class AtlasReplaceTool : MonoBehaviour {
	
	public List<UIAtlas> OldAtlases;
	
	public List<UIAtlas> NewAtlases;

	public void UpdateSpritesWithNewAtlases(){
		// Both lists need at least one entry; either check logs and returns before any sprite is
		// changed.
		if(OldAtlases.Count <= 0){
			Debug.Log("Need to add at least one existing atlas to field: Old Atlas");
			return;
		}
		
		if(NewAtlases.Count <= 0){
			Debug.Log("Need to add at least one new atlas to field: New Atlases");
			return;
		}
		
		List<UISprite> sprites = new List<UISprite>(GetComponentsInChildren<UISprite>());
		// A sprite leaves this copy only when a replacement is found, so the final warnings also
		// cover sprites with no atlas or whose atlas was not among OldAtlases.
		List<UISprite> leftOverSprites = sprites.ToList();
		
		 Debug.Log("UISprites Found: "+sprites.Count);
		
		foreach(UIAtlas oldAtlas in OldAtlases){
			foreach(UISprite sprite in sprites){
				if(sprite.atlas != null && sprite.atlas.name == oldAtlas.name){
					Debug.Log("Sprite name matched");
					
					// Every new atlas is searched even after a match, so when several contain the
					// same sprite name the last one in NewAtlases wins.
					foreach(UIAtlas newAtlas in NewAtlases){
						List<UISpriteData> spriteList = newAtlas.spriteList;
						foreach(UISpriteData newSprite in spriteList){
							if(sprite.spriteName == newSprite.name){
								leftOverSprites.Remove(sprite);
								sprite.atlas = newAtlas;
								Debug.Log("Replaced "+sprite.name+" to new atlas: "+newAtlas.name);
							}
						}	
					}
				}
			}
		}
		
		foreach(UISprite itemSprite in leftOverSprites){
			Debug.LogWarning("Could not find replacement for "+itemSprite.name+" at "+ itemSprite.gameObject.name);
		}
	}

	public void FindOldAtlases(){

		foreach(UIAtlas oldAtlas in OldAtlases){
			// Sprites with no atlas are filtered out first, so the name comparison never reads a
			// null atlas.
			List<UISprite> spritesWithAtlas = (GetComponentsInChildren<UISprite>().Where(sprite=>sprite.atlas != null) .Where( sprite => sprite.atlas.name == oldAtlas.name) ).ToList();
			if(spritesWithAtlas.Count > 0 ){
				foreach(UISprite spriteWithAtlas in spritesWithAtlas){
					Debug.LogWarning("Old atlas at: "+spriteWithAtlas.gameObject.name);
				}
			}else{
				Debug.Log("Cannot find any sprites with atlas: "+ oldAtlas.name);
			}
		}
	}
	
	/// <summary>
	/// Lists all existing atlases
	/// </summary>
	public void ListExistingAtlases(){
		
		List<UISprite> sprites = (GetComponentsInChildren<UISprite>().Where(sprite=>sprite.atlas != null)).ToList();
		
		List<UIAtlas> existingAtlases = new List<UIAtlas>();
		
		foreach(UISprite sprite in sprites){
			// Contains compares references, so two distinct atlas assets with the same name are
			// listed separately.
			if(!existingAtlases.Contains(sprite.atlas)) 
				existingAtlases.Add(sprite.atlas);
		}
		
		Debug.Log("Atlases found: "+existingAtlases.Count);
		foreach(UIAtlas uiAtlas in existingAtlases)
		{
			if(uiAtlas != null){
				Debug.Log("Existing atlas: "+uiAtlas.name);
			}else{
				Debug.LogWarning("Sprite with no atlas specified!");
			}
		}
	}
}
