/*
 * Read-only card view: a short Id, rank, suit and printed-joker flag.
 */
namespace BranoVex.CardGame.Model
{
	public interface ICard
	{
		short Id
		{
			get;
		}

		CardRank Rank
		{
			get;
		}

		CardSuit Suit
		{
			get;
		}

		bool IsPrintedJoker
		{
			get;
		}
	}
}
