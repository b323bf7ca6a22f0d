/*
 * Declares a game-request service that steps through pending requests with first, previous, next
 * and current-or-next calls and a count, responds to the current one, and sends invitations, where
 * params accepts any number of requests.
 */
using CmnTools.Suice;
using Calleza.Packets;

namespace Rummy.PopupGameRequest {
	[ImplementedBy(typeof (ServiceGameRequest))]
	public interface IServiceGameRequest {
		int Count { get; }
		bool HasNoRequests();
		GameRequest GetNextRequest();
		GameRequest GetFirstRequest();
		GameRequest GetPreviousRequest();
		GameRequest GetCurrentOrNextRequest();
		void RespondToCurrentRequest(bool accept);
		void SendGameInvitation(params GameRequest[] gameRequests);
		void SendGameInvitationResponse(long friendId, bool accepted);
	}
}
