/*
 * Four suits valued 0 to 3, with JOKER as value 4.
 */
namespace BranoVex.CardGame.Model
{
	public enum CardSuit
	{
		SPADES,
		HEARTS,
		CLUBS,
		DIAMONDS,
		JOKER
	}
}
