/*
 * Element identifiers for the common login view, valued 0 to 4 by position.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonLogin
    {
        ButtonFacebookLogin,
        ButtonGuestLogin,
        LabelBonusChip,
        LabelConnecting,
        LoginScreen
    }

}
