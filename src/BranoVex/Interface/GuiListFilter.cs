/*
 * Generic predicate limited to GuiDynamicController types; MeetsFilter decides per item.
 */
namespace BranoVex.Interface
{
	public interface GuiListFilter<T> where T : GuiDynamicController
	{
		bool MeetsFilter(T item);
	}
}
