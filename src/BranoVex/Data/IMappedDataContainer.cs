/*
 * A data container that also exposes the GameDataKey it is mapped by.
 */
using BranoVex.Interface.Views;
namespace BranoVex.Data
{
	public interface IMappedDataContainer : IDataContainer
	{
		GameDataKey Key
		{
			get;
		}
	}
}
