/*
 * Lists three element keys for a card front, implicitly valued 0 to 2 in declaration order.
 */
namespace Rummy.Interface.Views {
	public enum ElementsViewCardFront {
		FaceImage,
		LabelRank,
		SpriteSuit,
	}
}
