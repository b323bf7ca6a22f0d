/*
 * Declares the serializable settings groups that make up the game's config asset. Each is a plain
 * data class with public fields that are edited in the Unity inspector; no logic runs here.
 */
using System;
using BranoVex.Network;
using UnityEngine;

namespace BranoVex.Config
{
	/// <summary>
	/// The game's settings asset, loaded from Resources/Config/BranoVexConfig. Each field holds
	/// the settings of one service.
	/// </summary>
	public class BranoVexConfig : ScriptableObject
	{
		/// <summary>
		/// These are [Serializable] classes held by a ScriptableObject, so Unity creates their
		/// instances when it loads the asset and the fields are not null afterwards.
		/// </summary>
		public NetworkConfig NetworkConfig;
		public AuthConfig AuthConfig;
		public AnalyticsConfig AnalyticsConfig;
		public MapConfig MapConfig;
		public AndroidPluginConfig AndroidPluginConfig;
		public FlurryConfig FlurryConfig;
		public FacebookConfig FacebookConfig;
		public LoggerConfig LoggerConfig;
		public SocialServiceConfig SocialServiceConfig;
		public UniRateConfig UniRateConfig;
		public PurchaseServiceConfig PurchaseServiceConfig;
	}

	/// <summary>
	/// ClientVersion is checked against the versions the server sends for clientSource.
	/// </summary>
	[Serializable]
	public class AuthConfig
	{
		public int ClientVersion;
		public int ClientCommonVersion;
		public ClientSource clientSource;
		public bool UseTestAuthUserId;
		public string TestAuthUserId;
	}

	[Serializable]
	public class AnalyticsConfig
	{
		public bool LocalysticsEnabled;
		public string Localystics_API_KEY;
	}

	/// <summary>
	/// Mobile app tracking keys.
	/// </summary>
	[Serializable]
	public class MapConfig
	{
		public string AdvertiserId;
		public string ConversionKey;
	}

	[Serializable]
	public class AndroidPluginConfig
	{
		public string DeepLinkUrl;
	}

	[Serializable]
	public class FlurryConfig
	{
		public bool Enabled;
		public string ApiKey;
		public bool AdsEnabled;
		public bool DebugEnabled;
	}

	[Serializable]
	public class FacebookConfig
	{
		public bool Enabled;
		/// <summary>
		/// Unity saves an empty array with length 0, so an unset list loads as empty rather than
		/// null.
		/// </summary>
		public string[] Permissions;
		public string InviteTitle;
		public string InviteMessage;
		public string GameLocation;
		public string ImagesLocation;
		public string OpenGraphObjectsLocation;
		public string PostScreenShotMessage;
	}

	[Serializable]
	public class LoggerConfig
	{
		public bool ShowDebugMessages;
	}

	[Serializable]
	public class SocialServiceConfig
	{
		public bool Enabled;
	}

	[Serializable]
	public class UniRateConfig
	{
		public bool Enabled;
		/// <summary>
		/// A prefab reference stored in the asset, so it loads with the config; it stays null
		/// unless assigned.
		/// </summary>
		public GameObject UniRatePrefab;
	}

	[Serializable]
	public class PurchaseServiceConfig
	{
		public string GooglePlayPrivateKey;
	}
}
