/*
 * Element identifiers for the common lobby view, listed in alphabetical order. Each value is the
 * member's position, so inserting a name shifts every later value.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonLobby
	{
        DynamicGameRequest,
        ElementButtonBonus,
        ElementButtonFriend,
        ElementButtonGetIAP,
        ElementButtonHowToPlay,
        ElementButtonInviteFriend,
        ElementButtonLeaderboard,
        ElementButtonPointsRummy,
        ElementButtonPool101Rummy,
        ElementButtonPool201Rummy,
        ElementButtonPrivateTable,
        ElementButtonProfile,
        ElementButtonSetting,
        ElementLabelInviteFriend,
        ElementLabelTimerBonus,
        ElementMenuList,
        ElementProgressBar,
        ElementScrollMenu,
        ElementTextureProfile,
        MappedLabelFriend,
        MappedLabelLevel,
        MappedLabelName,
        MappedLabelPlayerChip,
        MappedLabelPlayerGold,
        MappedLabelStatus,
        /// <summary>
        /// The trailing comma after the last member is legal C# and adds no member.
        /// </summary>
        SpriteFreeChips,
	}
}
