using System.Collections.Generic;
using CmnTools.Suice;
using BranoVex.Interface.Views;

namespace BranoVex.Data
{
	/// <summary>
	/// The registry from GameDataKey to container. Registering a key again replaces its container.
	/// </summary>
	[Singleton]
	public class MappedGameDataManager : IMappedGameDataManager
	{
		private readonly Dictionary<GameDataKey, IMappedDataContainer> dataContainers = new Dictionary<GameDataKey, IMappedDataContainer>();

		/// <summary>
		/// A key that was never registered throws KeyNotFoundException.
		/// </summary>
		public IMappedDataContainer GetDataContainer(GameDataKey key)
		{
			return dataContainers[key];
		}

		public T GetDataContainer<T>(GameDataKey key) where T : IMappedDataContainer
		{
			return (T)GetDataContainer(key);
		}

		public void RegisterDataContainer(IMappedDataContainer value)
		{
			dataContainers[value.Key] = value;
		}
	}
}
