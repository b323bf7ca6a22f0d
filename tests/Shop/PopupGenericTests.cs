/*
 * A server popup command is sent through Play, and the test watches whether the popup view opens.
 * The same popup sent a second time stays hidden, a different popup still shows, and after a
 * restart and a guest login the first popup stays hidden, so its last-shown time survives the
 * restart.
 */
using Rummy.Tests.Jobs;
using Xunit;

namespace Rummy.Tests.Shop
{
    /// <summary>
    /// ServicePopupGeneric shows a server popup (SM_DISPLAY_POPUPS) at most once per its delay in
    /// hours, counted from when it last showed (PlayerPrefs GENERIC_POPUP_id), across restarts.
    /// </summary>
    public class PopupGenericTests
    {
        static bool Shows(Play play, string command)
        {
            play.Server(command);
            string changes = "";
            // The loop polls up to 10 times at 0.2 s intervals, about 2 s in all, and stops early
            // once any change to the popup view appears.
            for (int i = 0; i < 10 && !changes.Contains("ViewCommonPopupGeneric"); i++)
            {
                play.Game.Wait(0.2f);
                changes += play.Game.Changes();
            }
            if (changes.Contains("opened ViewCommonPopupGeneric"))
            {
                // The popup is closed so that the next call starts with no popup on screen.
                play.Do("click ElementButtonCancel");
                return true;
            }
            return false;
        }

        [Fact]
        public void PopupShowsOncePerItsDelayEvenAfterARestart()
        {
            using (var play = new Play())
            {
                play.Lobby();
                Assert.True(Shows(play, "popup 7 24 - Daily offer"));
                Assert.False(Shows(play, "popup 7 24 - Daily offer"));
                Assert.True(Shows(play, "popup 8 24 - Other offer"));

                play.StartGame();
                play.LoginAsGuest();
                Assert.False(Shows(play, "popup 7 24 - Daily offer"));
            }
        }
    }
}
