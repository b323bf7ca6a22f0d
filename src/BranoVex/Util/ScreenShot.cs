using UnityEngine;

namespace BranoVex.Util
{
	public class ScreenShot
	{
		/// <summary>
		/// Please use in coroutine only.
		/// </summary>
		public static byte[] TakeScreenShot()
		{
            // ReadPixels copies the active render target, so run after rendering, such as after
            // WaitForEndOfFrame. The texture is destroyed after encoding.
            var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			tex.Apply();
			var bytes = tex.EncodeToPNG();
			Object.Destroy(tex);
			return bytes;
		}
	}
}
