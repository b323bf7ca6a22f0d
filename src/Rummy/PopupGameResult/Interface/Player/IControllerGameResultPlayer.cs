/*
 * Declares a per-player game-result controller that initializes, fills from a GamerEndGameResult
 * plus an ended flag, and clears.
 */
using Rummy.GameTable.Model;

namespace Rummy.PopupGameResult.Interface.Player {
	public interface IControllerGameResultPlayer {
		void PopulateData(GamerEndGameResult result, bool isGameEnded);
		void ClearResult();
		void Initialize();
	}
}
