namespace BranoVex.CardGame.Model
{
	public static class CardRankUtil
	{
		public static bool IsFaceCard(CardRank rank)
		{
			return rank == CardRank.JACK || rank == CardRank.QUEEN || rank == CardRank.KING;
		}

		/// <summary>
		/// Ace sorts low, before TWO, so A-2-3 reads as a sequence; the other ranks keep their
		/// order.
		/// </summary>
		public static int CardRankForSort(CardRank rank)
		{
			return rank == CardRank.ACE ? -1 : (int)rank;
		}
	}
}
