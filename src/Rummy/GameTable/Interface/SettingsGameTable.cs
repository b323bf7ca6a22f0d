/*
 * Holds fixed numbers and strings for the rummy table screen: key strings, layout sizes, animation
 * and turn timings, seat and deck indexes, sprite names and card counts.
 */
namespace Rummy.GameTable.Interface
{
    /// <summary>
    /// Because these are const, each value is copied at compile time into the code that uses it, so
    /// that code must be rebuilt after a value changes.
    /// </summary>
    public static class SettingsGameTable
    {
        public const string KEY_SORT_PRESSED = "sortPressedKey";
        public const int INTERVAL_FACEBOOK_CONNECT = 3;
        public const long TIME_TO_SHOW_GAME_INFO = 3000L;

        public const int GAME_INFO_TABLE_FEE_MULTIPLIER = 100;
        public const int GAME_INFO_WIDTH = 1100;
        public const int GAME_INFO_HEIGHT_POOL = 940;
        public const int GAME_INFO_HEIGHT_POINTS = 800;
        public const float POSY_INFO_LABELS_POOL = 8f;
        public const float POSY_INFO_LABELS_POINTS = -30f;

        public const string KEY_LAST_GAME_ID = "lastGameIdKey";
        public const string KEY_LAST_HAND_ID = "lastHandIdKey";

        /// <summary>
        /// The hide position is 600 below the show position: -1000 against -400.
        /// </summary>
        public const int HAND_SHOW = -400;
        public const int HAND_HIDE = -1000;
        public const float SHOW_HAND_ANIMATION_SECONDS = 0.5f;
        public const float HIDE_HAND_ANIMATION_SECONDS = 0.3f;

        public const byte MAX_CARD_GROUPS = 6;

        /// <summary>
        /// 30000 ms gives a 30 second turn and 20000 ms a 20 second declare window.
        /// </summary>
        public const float TIME_ACTIVE_MS = 30000f;
        public const float TIME_DECLARING_MS = 20000f;
        public const float TIME_TWEEN_FILLED_INTERVAL = 100f;

        /// <summary>
        /// There are four seats, PLAYER_USER at 0 through PLAYER_GAME3 at 3; PLAYER_USER_DRAW, at
        /// -2, lies outside that range.
        /// </summary>
        public const int COUNT_SEAT_PLAYER = 4;
        public const int PLAYER_USER_DRAW = -2;
        public const int PLAYER_USER = 0;
        public const int PLAYER_GAME1 = 1;
        public const int PLAYER_GAME2 = 2;
        public const int PLAYER_GAME3 = 3;

        public const string SPRITE_WAITING = "AA_waiting";
        public const string SPRITE_DROPPED = "AA_drapped";
        public const string SPRITE_DECLARING = "AA_declaring";
        public const string SPRITE_DECLARED = "AA_declared";

        public const int OPEN_DECK = -1;
        public const int COUNT_DECK = 3;
        public const float ZERO_SPACING = 0f;

        /// <summary>
        /// Dealing takes 3000 ms; the open card follows 500 ms later at 3500, and the wild card
        /// shows another 500 ms later at 4000.
        /// </summary>
        public const long TIME_TO_DEAL_ALL_CARDS_MS = 3000L;
        public const long DELAY_DEAL_OPEN_CARD_MS = 3500L;
        public const long DELAY_SHOW_WILD_AFTER_CARDS_DELT_MS = 4000L;

        public const int CARDS_TO_DEAL = 13;

        public const float TIME_TO_ANIMATE_MESSAGE = 0.25f;
        public const long TIME_MESSAGE_INTERVAL_SECONDS = 3000L;
        public const long TIME_MESSAGE_SHOW_ADDITIONAL_SECONDS = 2000L;

        public const int MAX_DISCARD_CARDS = 21;

        public const long TIME_LEFT_TO_PLAY_TIMER_SOUND = 10000L;
    }
}
