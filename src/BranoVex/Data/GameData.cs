/*
 * Subclasses declare their bound values with the typed helpers. The helpers differ only in which
 * localization getter supplies the starting value, and all of them end in CreateContainer.
 */
using BranoVex.Interface.Views;
using BranoVex.Localization;
using UnityEngine;

namespace BranoVex.Data
{
	/// <summary>
	/// Base of the data holders whose values are bound to GameDataKeys. Each Create*Container
	/// makes a container holding the key's localized value and registers it under that key.
	/// </summary>
	public abstract class GameData
	{
		private readonly ILocalizationManager localizationManager;

		protected GameData(IMappedGameDataManager mappedGameDataManager, ILocalizationManager localizationManager)
		{
			MappedGameDataManager = mappedGameDataManager;
			this.localizationManager = localizationManager;
		}

		protected IMappedGameDataManager MappedGameDataManager
		{
			get;
			private set;
		}

		protected DataContainer<long> CreateLongContainer(GameDataKey key)
		{
			// The localized value is read once here and also becomes the default that
			// ResetToDefault restores; later language changes do not reach it unless something
			// sets Data.
			return CreateContainer(key, localizationManager.GetLocalizedLong(key));
		}

		protected DataContainer<int> CreateIntContainer(GameDataKey key)
		{
			return CreateContainer(key, localizationManager.GetLocalizedInt(key));
		}

		protected DataContainer<float> CreateFloatContainer(GameDataKey key)
		{
			return CreateContainer(key, localizationManager.GetLocalizedFloat(key));
		}

		protected DataContainer<string> CreateStringContainer(GameDataKey key)
		{
			return CreateContainer(key, localizationManager.GetLocalizedString(key));
		}

		protected DataContainer<Texture> CreateTextureContainer(GameDataKey key)
		{
			return CreateContainer(key, localizationManager.GetLocalizedTexture(key));
		}

		/// <summary>
		/// Registration overwrites any earlier container under the same key, so creating one key
		/// twice leaves only the newer container reachable through the manager.
		/// </summary>
		private DataContainer<T> CreateContainer<T>(GameDataKey key, T initialValue)
		{
			MappedDataContainer<T> container = new MappedDataContainer<T>(key, initialValue);
			MappedGameDataManager.RegisterDataContainer(container);
			return container;
		}
	}
}
