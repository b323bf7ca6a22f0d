/*
 * Element identifiers for the play-with-friend popup, with separate dynamic items and scrolls for
 * the invite and play lists. ElementCheckboxSelectAll sits before ElementButtonTint, so values
 * follow this written order, not alphabetical order.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupPlayWithFriend
    {
        ElementButtonCallToTable,
        ElementButtonCancel,
        ElementButtonInviteFriend,
        ElementButtonPlayWithFriend,
        ElementButtonSearch,
        ElementCheckboxSelectAll,
        ElementButtonTint,
        ElementDynamicInviteFriend,
        ElementDynamicPlayWithFriend,
        ElementInputSearch,
        ElementScrollInviteFriend,
        ElementScrollPlayWithFriend,
        ElementSpriteTick,
        ElementSpriteToolbar,
        ElementTabPlayWithFriend,
        MappedLabelCallToTable,
        MappedLabelInviteFriends,
        MappedLabelPlayWithFriends,
        MappedLabelSelectAll
    }
}
