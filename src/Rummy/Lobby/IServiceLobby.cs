/*
 * Declares the lobby service with a new-user flag and a void join request, so the request's
 * outcome is not returned from the call.
 */
using CmnTools.Suice;
using Rummy.GameTable.Model;

namespace Rummy.Lobby {
	[ImplementedBy(typeof (ServiceLobby))]
	public interface IServiceLobby {
		bool IsNewUser { get; }
		void RequestJoinGame(GameType gameType);
	}
}
