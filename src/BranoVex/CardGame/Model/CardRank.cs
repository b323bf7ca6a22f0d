/*
 * Ranks ascend from TWO at 0 to ACE at 12, then JOKER at 13.
 */
namespace BranoVex.CardGame.Model
{
	public enum CardRank
	{
		TWO,
		THREE,
		FOUR,
		FIVE,
		SIX,
		SEVEN,
		EIGHT,
		NINE,
		TEN,
		JACK,
		QUEEN,
		KING,
		ACE,
		JOKER
	}
}
