/*
 * Enumerates the game-table view's element keys in alphabetical order, so entries of one kind sit
 * together by prefix: buttons, dynamic containers, anchors, element controls, groups and mapped
 * labels.
 */
namespace Rummy.Interface.Views {
	/// <summary>
	/// Values are implicit, running from ButtonChat at 0 to PlayerUser at 45, so inserting a member
	/// anywhere but the end renumbers every member after it, which changes any value stored or
	/// compared as an integer.
	/// </summary>
	public enum ElementsViewGameTable {
		ButtonChat,
		ButtonDiscard,
		ButtonGameClear,
		ButtonGameDiscard,
		ButtonGameDone,
		ButtonGameDrop,
		ButtonGameFinish,
		ButtonGameGroup,
		ButtonIAP,
		ButtonMenu,
		ButtonTableInfo,
		ButtonTheme,
		DynamicDeckClose,
		DynamicDeckFinish,
		DynamicDeckOpen,
		DynamicPlayerGame0,
		DynamicPlayerGame1,
		DynamicPlayerGame2,
		ElementAnchorDeckMyPlayer,
		ElementAnchorDeckMyPlayerDraw,
		ElementAnchorDeckPlayerGame0,
		ElementAnchorDeckPlayerGame1,
		ElementAnchorDeckPlayerGame2,
		ElementButtonDeckClosed,
		ElementButtonDeckFinish,
		ElementButtonDeckOpen,
		ElementButtonRequest,
		ElementButtonSort,
		ElementDeckFinishDragListener,
		ElementDeckOpenDragListener,
		ElementLabelRequest,
		ElementWidgetHand,
		GroupClosedDeckText,
		GroupFinishedDeckText,
		GroupOpenDeckText,
		MappedLabelClear,
		MappedLabelClosedDeck,
		MappedLabelDeckFinish,
		MappedLabelDeckOpen,
		MappedLabelDiscard,
		MappedLabelDone,
		MappedLabelDrop,
		MappedLabelFinish,
		MappedLabelGroup,
		MappedLabelSort,
		PlayerUser,
	}
}
