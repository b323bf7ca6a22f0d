using BranoVex.Interface.Views;

namespace BranoVex.Data
{
	/// <summary>
	/// A DataContainer under a GameDataKey, so the MappedGameDataManager can hand it to whatever
	/// is bound to that key.
	/// </summary>
	public class MappedDataContainer<T> : DataContainer<T>, IMappedDataContainer
	{
		public MappedDataContainer(GameDataKey key, T initialValue) : base(initialValue)
		{
			Key = key;
		}

		public GameDataKey Key
		{
			get;
			private set;
		}
	}
}
