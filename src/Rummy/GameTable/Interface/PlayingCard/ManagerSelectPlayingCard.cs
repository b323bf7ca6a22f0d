/*
 * Keeps the single injected list of selected cards for the table, in the order they were selected,
 * and broadcasts a selection-updated event after every change.
 */
using System;
using System.Collections.Generic;
using CmnTools.Suice;
using BranoVex.CardGame.Model;
using BranoVex.EventDispatcher;
using BranoVex.Util.Precondition;
using System.Linq;

namespace Rummy.GameTable.Interface.PlayingCard
{
	[Singleton]
	public class ManagerSelectPlayingCard : IManagerSelectPlayingCard
	{
		private readonly GlobalEventDispatcher eventDispatcher;

		private readonly List<ICard> listCard = new List<ICard>();

		[Inject]
		public ManagerSelectPlayingCard(GlobalEventDispatcher eventDispatcher)
		{
			this.eventDispatcher = eventDispatcher;
		}

		public int Count { get { return listCard.Count; } }

		/// <summary>
		/// Selecting a selected card or unselecting an unselected one throws, so callers check
		/// IsSelected first.
		/// </summary>
		public void Select(ICard card)
		{
			if (listCard.Contains(card))
			{
				throw new InvalidCardException("Card is already selected");
			}

			listCard.Add(card);
			BroadcastHandSelectionUpdated ();
		}

		public void Unselect(ICard card)
		{
			if (!listCard.Contains(card))
			{
				throw new InvalidCardException("Card does not exist to be unselected");
			}
			listCard.Remove(card);
			BroadcastHandSelectionUpdated ();
		}

		public bool IsSelected(ICard card)
		{
			return listCard.Contains(card);
		}

		private void BroadcastHandSelectionUpdated ()
		{
			eventDispatcher.BroadcastEvent (new Event.EventHandSelectionUpdated ());
		}

		/// <summary>
		/// Returns a copy, so callers cannot change the selection through the array.
		/// </summary>
		public ICard[] GetSelectedCards ()
		{
			return listCard.ToArray();
		}

		#region Exceptions

		private class InvalidCardException : Exception
		{
			public InvalidCardException(string message) : base(message)
			{
			}
		}

		#endregion
	}

}
