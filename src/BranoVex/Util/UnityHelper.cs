/*
 * Unity helpers for cloning an object that persists across scene loads, checking whether a
 * component is active, assigning a layer through a hierarchy and capturing the screen into a
 * texture.
 */
using CmnTools.Suice;
using UnityEngine;

namespace BranoVex.Util {
	public static class UnityHelper
	{
		public static Object InstantateDoNotDestroyObj (Object originalObject)
		{
			Object result = Object.Instantiate (originalObject);
			Object.DontDestroyOnLoad (result);
			return result;
		}
		
		public static bool IsEnabled(this MonoBehaviour monoBehaviour)
		{
			return monoBehaviour.enabled && monoBehaviour.gameObject.activeSelf && monoBehaviour.gameObject.activeInHierarchy;
		}

		public static void SetLayerRecursively(this GameObject gameObject, int layer, System.Func<GameObject, bool> filter = null)
		{
			// The filter only decides this object's own layer; children are visited whatever it
			// returns.
			if (filter == null || filter(gameObject))
			{
				gameObject.layer = layer;
			}

			foreach(Transform child in gameObject.transform)
			{
				child.gameObject.SetLayerRecursively(layer, filter);
			}
		}

		public static Texture2D TakeScreenshot()
		{
			int screenWidth = Screen.width, screenHeight = Screen.height;
			// ReadPixels copies the active render target. The texture is not destroyed here, so
			// the caller owns it.
			Texture2D texture = new Texture2D(screenWidth, screenHeight, TextureFormat.RGB24, false);
			texture.ReadPixels(new Rect(0, 0, screenWidth, screenHeight), 0, 0);
			texture.Apply();
			return texture;
		}
	}
}
