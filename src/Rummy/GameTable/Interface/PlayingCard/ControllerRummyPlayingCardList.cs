/*
 * Holds the card controllers of one group, parenting them under a given transform and taking card
 * spacing from that grid's cell width.
 */
using BranoVex.Interface;
using UnityEngine;

namespace Rummy.GameTable.Interface.PlayingCard
{
	public class ControllerRummyPlayingCardList : GuiListController<ControllerRummyHandPlayingCard>
	{


		private readonly Transform parent;

		private readonly UIGrid grid;

		public ControllerRummyPlayingCardList (Transform parent, UIGrid grid)
		{
			this.parent = parent;
			this.grid = grid;
		}

		public float Spacing{ get { return this.grid.cellWidth; } }

		protected override Transform GetParent ()
		{
			
			return parent;
		}
	}

}
