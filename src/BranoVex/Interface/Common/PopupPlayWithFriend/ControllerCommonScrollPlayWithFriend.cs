/*
 * An abstract helper that runs the friend list inside the play-with-friend popup: search, select
 * all, and sending selected friends to the table. Initialize creates the list and wires the
 * buttons and search input, and it must run before OnEnabled or any click. OnEnabled resets
 * selection and search, and hides the call button when the player has no friends. Subclasses
 * handle friend-list events and decide what CallToTable does with the selected ids.
 */
using System.Collections.Generic;
using BranoVex.Friend.Event;
using BranoVex.InviteFriend;
using BranoVex.Interface.Element;
namespace BranoVex.Interface.Common.PopupPlayWithFriend
{
    public abstract class ControllerCommonScrollPlayWithFriend
    {
        protected readonly IElementScroll Scroll;
        protected readonly IGuiService GuiService;
        protected readonly IElementCheckbox CheckboxAll;
        protected readonly IServiceFriend ServiceFriend;
        protected readonly IElementButton ButtonCallToTable;
        protected readonly IElementButton ButtonSearch;
        protected readonly IElementInputLabel InputSearch;
        protected readonly PoolManagerPlayWithFriend Pool;
        /// <summary>
        /// Null until Initialize. Every handler below iterates or filters it.
        /// </summary>
        protected ControllerCommonListPlayWithFriend List;

        protected abstract void CallToTable(params long[] friendsToInvite);
        public abstract void HandleAddFriendEvent(EventAddFriend evt);
        public abstract void HandleRemoveFriendEvent(EventRemoveFriend evt);
        public abstract void HandleLoadedFriendsEvent(EventLoadedFriends evt);

        public ControllerCommonScrollPlayWithFriend(IGuiService guiService,
                                                    IServiceFriend serviceFriend,
                                                    PoolManagerPlayWithFriend pool,
                                                    IElementScroll scroll,
                                                    IElementInputLabel inputSearch,
                                                    IElementButton buttonSearch,
                                                    IElementCheckbox checkboxAll,
                                                    IElementButton buttonCallToTable)
        {
            Pool = pool;
            Scroll = scroll;
            GuiService = guiService;
            CheckboxAll = checkboxAll;
            InputSearch = inputSearch;
            ButtonSearch = buttonSearch;
            ServiceFriend = serviceFriend;
            ButtonCallToTable = buttonCallToTable;
        }
        public void Initialize()
        {
            List = new ControllerCommonListPlayWithFriend(Scroll);
            CheckboxAll.Register(OnClickSelectAll);
            ButtonSearch.Register(OnClickSearch);
            ButtonCallToTable.Register(OnClickCallToTable);
            InputSearch.TextInputSubmitEvent += HandleInputSearch;
        }
        public void OnEnabled()
        {
            // Runs on every show, so a reopened popup never carries over earlier selections or a
            // stale filter.
            SetSelectAll(false);
            ResetInputSearch();
            ButtonCallToTable.SetActive(!ServiceFriend.HasNoFriends());
        }

        private void ResetInputSearch()
        {
            InputSearch.ClearInput();
            // Filtering by the empty string matches every row, so clearing the search also brings
            // back the full list.
            HandleInputSearch(string.Empty);
        }
        private void HandleInputSearch(string text)
        {
            List.FilterByNameContains(text);
        }
        private void OnClickSearch(GuiElement el)
        {
            // The button delegates to the input's own submit rather than filtering here.
            InputSearch.OnInputSubmit();
        }
        private void OnClickSelectAll(GuiElement el)
        {
            // Flips the master checkbox and pushes the same value to each row. Rows the user
            // changed one by one are overwritten.
            SetSelectAll(!CheckboxAll.IsSelected);
        }
        private void SetSelectAll(bool isSelected)
        {
            CheckboxAll.IsSelected = isSelected;
            foreach (var item in List)
            {
                item.IsSelected = isSelected;
            }
        }
        private void OnClickCallToTable(GuiElement el)
        {
            // For example, with three rows where the rows for ids 11 and 42 are checked, this
            // calls CallToTable(11, 42) and unchecks those two rows. With none checked,
            // CallToTable still runs with an empty array and the popup still closes.
            var selectedUserIds = new List<long>();
            foreach (var item in List)
            {
                if (item.IsSelected)
                {
                    selectedUserIds.Add(item.GetFriendId());
                    item.IsSelected = false;
                }
            }
            CallToTable(selectedUserIds.ToArray());
            GuiService.ClosePopup<ControllerCommonPopupPlayWithFriend>();
        }
    }
}
