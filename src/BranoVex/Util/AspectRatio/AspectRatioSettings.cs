namespace BranoVex.Util.AspectRatio
{
	using System.Collections.Generic;
	using System.Linq;
	using BranoVex.Util;
	using UnityEngine;

	/// <summary>
	/// The class that has the settings for the Aspect Ratio script.
	/// </summary>
	[ExecuteInEditMode]
	public class AspectRatioSettings : MonoBehaviour
	{
		/// <summary>
		/// A value indicating whether only the panel clipping is adjusted, leaving position and scale of the game object untouched.
		/// </summary>
		public bool OnlyAffectScrollView;

		/// <summary>
		/// The settings list.
		/// </summary>
		public List<AspectRatioSetting> Settings;

		/// <summary>
		/// What is the current aspect ratio
		/// </summary>
		public AspectRatio CurrentAspectRatio;

		/// <summary>
		/// What is the current settings being used
		/// </summary>
		public AspectRatioSetting CurrentSetting;

		public bool Save;

		public bool UpdateNow;

		/// <summary>
		/// Setup scene based aspect ratio adjustments when aspect ratio gets loaded.
		/// </summary>
		void OnEnable ()
		{
			// The panel anchor is cleared before the stored layout is applied, so the anchor does
			// not reposition the panel afterwards.
			var uiPanel = gameObject.GetComponent<UIPanel>();
			if(uiPanel != null)
			{
				uiPanel.SetAnchor((GameObject)null);
			}

			// The float cast avoids integer division; 1920/1080 would otherwise give 1.
			UpdateAspectRatio (AspectRatioHelper.GetAspectRatio (Screen.width / (float)Screen.height));
		}

		/// <summary>
		/// Saves the aspect ratio settings.
		/// </summary>
		private void SaveAspectRatio()
		{
			// Edit mode only. Captures the current transform and panel into the setting for
			// CurrentAspectRatio. A new entry always stores position and scale, even with
			// OnlyAffectScrollView.
			if(Application.isEditor && !Application.isPlaying)
			{
				// The first entry for a ratio wins, here and in GetSetting; later duplicates are
				// never updated or applied.
				var setting = Settings.FirstOrDefault (s => s.AspectRatio == this.CurrentAspectRatio);
				if(setting == null)
				{
					var panel = this.gameObject.GetComponent<UIPanel>();
					Settings.Add (new AspectRatioSetting (this.CurrentAspectRatio,
						this.gameObject.transform.localScale,
						this.gameObject.transform.position,
						panel == null ? 0f : panel.width,
						panel == null ? 0f : panel.height,
						panel == null ? Vector2.zero : panel.clipSoftness));
				}
				else
				{
					if(!OnlyAffectScrollView)
					{
						setting.Position = this.gameObject.transform.position;
						setting.Scale = this.gameObject.transform.localScale;
					}

					var panel = this.gameObject.GetComponent<UIPanel>();
					if(panel != null)
					{
						setting.PanelWidth = panel.width;
						setting.PanelHeight = panel.height;
						setting.ClipSoftness = panel.clipSoftness;
					}
				}
			}
			else Debug.LogError("Failed to save aspect ratio - must be in editor and not in play mode");
		}

		/// <summary>
		/// Updates the aspect ratio.
		/// </summary>
		/// <param name="aspectRatio">Aspect ratio.</param>
		void UpdateAspectRatio (AspectRatio aspectRatio)
		{
			// Null when no setting matches the ratio; the object is then left untouched.
			this.CurrentSetting = GetSetting (aspectRatio);

			if(this.CurrentSetting != null)
			{
				var panel = this.gameObject.GetComponent<UIPanel>();

				// Only the panel width and clip softness are compared, so a difference in height
				// alone does not trigger reapplying.
				if(this.CurrentSetting.Position != this.gameObject.transform.position ||
					this.CurrentSetting.Scale != this.gameObject.transform.localScale ||
					(panel != null && (this.CurrentSetting.PanelWidth != panel.width || this.CurrentSetting.ClipSoftness != panel.clipSoftness)))
				{
					if(!OnlyAffectScrollView)
					{
						// Position is world space, matching what SaveAspectRatio stores; scale is
						// local.
						this.gameObject.transform.position = this.CurrentSetting.Position;
						this.gameObject.transform.localScale = this.CurrentSetting.Scale;
					}

					// panels can have custom clip ranges
					// assumes panels used in scrollview
					if((panel = this.gameObject.GetComponent<UIPanel>()))
					{
						// The clip region is centred on the panel origin and uses the stored size.
						panel.baseClipRegion = new Vector4(0f, 0f, this.CurrentSetting.PanelWidth, this.CurrentSetting.PanelHeight);
						panel.clipSoftness = this.CurrentSetting.ClipSoftness;
					}
				}
			}
		}

		/// <summary>
		/// A helper to retrieve the aspect ratio settings.
		/// This will use the internal list of settings, and match to the aspect ratio passed in
		/// </summary>
		/// <param name="aspectRatio">Aspect ratio.</param>
		private AspectRatioSetting GetSetting (AspectRatio aspectRatio)
		{
			// Returns null when Settings is null or holds no entry for the ratio.
			AspectRatioSetting setting = null;
			if(this.Settings != null)
			{
				foreach(AspectRatioSetting r in this.Settings)
				{
					if(r.AspectRatio == aspectRatio)
					{
						setting = r;
						break;
					}
				}
			}
			
			return setting;
		}

		/// <summary>
		/// The layout stored for one aspect ratio.
		/// </summary>
		[System.Serializable]
		public class AspectRatioSetting
		{
			public AspectRatio AspectRatio;
			public Vector3 Scale;
			public Vector3 Position;
			public float PanelWidth;
			public float PanelHeight;
			public Vector2 ClipSoftness;

			public AspectRatioSetting (AspectRatio ratio, Vector3 scale, Vector3 position, float panelWidth, float panelHeight, Vector2 clipSoftness)
			{
				this.AspectRatio = ratio;
				Scale = scale;
				Position = position;
				PanelWidth = panelWidth;
				PanelHeight = panelHeight;
				ClipSoftness = clipSoftness;
			}
		}
	}
}
