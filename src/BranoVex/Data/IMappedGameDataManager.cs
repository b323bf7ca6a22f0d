/*
 * Bound to MappedGameDataManager; registers containers and looks them up by GameDataKey.
 */
using CmnTools.Suice;
using BranoVex.Interface.Views;
namespace BranoVex.Data
{
	[ImplementedBy(typeof(MappedGameDataManager))]
	public interface IMappedGameDataManager
	{
		IMappedDataContainer GetDataContainer(GameDataKey key);
		/// <summary>
		/// Generic overload constrained to IMappedDataContainer, returning the container already
		/// typed as T.
		/// </summary>
		T GetDataContainer<T>(GameDataKey key) where T : IMappedDataContainer;
		void RegisterDataContainer(IMappedDataContainer value);
	}
}
