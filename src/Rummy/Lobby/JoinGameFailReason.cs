/*
 * Lists three reasons a join-game request can fail, implicitly valued 0 to 2.
 */
namespace Rummy.Lobby {
	public enum JoinGameFailReason {
		ALREADY_IN_ROOM,
		ALREADY_IN_MATCHING,
		DISABLED_GAME_TYPE,
	}
}
