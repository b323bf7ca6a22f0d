/*
 * Lists the game-info popup's element keys alphabetically, mostly as ElementLabel and MappedLabel
 * entries that share a stem, such as ElementLabelJoker and MappedLabelJoker.
 */
namespace Rummy.Interface.Views {
	public enum ElementsViewPopupGameInfo {
		/// <summary>
		/// Values are implicit, from ElementButtonCancel at 0 to MappedNoOfDeck at 33, so adding a
		/// member mid-list shifts every later value.
		/// </summary>
		ElementButtonCancel,
		ElementButtonTint,
		ElementHandId,
		ElementLabelDropFirst,
		ElementLabelGameId,
		ElementLabelGameType,
		ElementLabelHandId,
		ElementLabelJoker,
		ElementLabelNoOfDeck,
		ElementLabelPointValue,
		ElementLabelPrintedJoker,
		ElementLabelPrizeAmount,
		ElementLabels,
		ElementLabelTableCost,
		ElementLabelTableName,
		ElementLabelTime,
		ElementLabelVariant,
		ElementSpriteBackground,
		ElementTableCost,
		GroupPrizeAmount,
		MappedLabelDropFirst,
		MappedLabelGameId,
		MappedLabelGameInfo,
		MappedLabelGameType,
		MappedLabelHandId,
		MappedLabelJoker,
		MappedLabelPointValue,
		MappedLabelPrintedJoker,
		MappedLabelPrizeAmount,
		MappedLabelTableCost,
		MappedLabelTableName,
		MappedLabelTime,
		MappedLabelVariant,
		MappedNoOfDeck,
	}
}
