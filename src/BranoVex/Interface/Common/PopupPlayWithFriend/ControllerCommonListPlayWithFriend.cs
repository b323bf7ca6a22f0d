/*
 * A scroll list of play-with-friend rows that can be narrowed to friends whose names contain a
 * search text.
 */
using BranoVex.Interface.Element;

namespace BranoVex.Interface.Common.PopupPlayWithFriend
{
    public class ControllerCommonListPlayWithFriend : GuiScrollListController<ControllerCommonDynamicPlayWithFriend>
	{
        public ControllerCommonListPlayWithFriend(IElementScroll scrollManager) : base(scrollManager)
		{
		}
        public void FilterByNameContains(string name)
        {
            // Filters are cleared first so each search replaces the previous one instead of
            // stacking.
            ClearFilters();
            AddFilter(new FilterContains(name));
        }
        class FilterContains : GuiListFilter<ControllerCommonDynamicPlayWithFriend>
        {
            private string name;

            public FilterContains(string name)
            {
                this.name = name;
            }
            public bool MeetsFilter(ControllerCommonDynamicPlayWithFriend item)
            {
                // Both sides are lowered, so "ann" matches "Joanne". An empty search text matches
                // every row, because Contains("") is true.
                return item.GetFriendNameLowerCase().Contains(name.ToLower());
            }
        }
    }
}
