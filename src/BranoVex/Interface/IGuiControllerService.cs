/*
 * CacheInterface takes a LoadingStatus by ref and also returns a LoadingStatus.
 */
using CmnTools.Suice;
using BranoVex.Util;
namespace BranoVex.Interface
{
	public interface IGuiControllerService
	{
		int GetControllerCount();
		LoadingStatus CacheInterface(ref LoadingStatus loadingStatus);
	}
}
