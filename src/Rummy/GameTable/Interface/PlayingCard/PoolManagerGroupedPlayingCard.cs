/*
 * Creates and recycles hand card controllers from a pool tagged for grouped playing cards. Each
 * controller built by InstantiateController receives the shared selection manager and drag
 * service. SpawnGroupedPlayingCard prepares a pooled card face up on the interactive layer under
 * the given parent, with its local transform reset.
 */
using CmnTools.Suice;
using Calleza.Packets;
using BranoVex.Animation.Tween;
using BranoVex.CardGame.Model;
using BranoVex.Data;
using BranoVex.Interface;
using BranoVex.Interface.PoolManager;
using UnityEngine;

namespace Rummy.GameTable.Interface.PlayingCard
{
	[Singleton]
	public class PoolManagerGroupedPlayingCard : PooledDynamicControllerManager<ControllerRummyHandPlayingCard>
	{
		private readonly IGuiService guiService;
		private readonly IManagerSelectPlayingCard managerSelectPlayingCard;
		private readonly IServiceDragPlayingCard serviceDragPlayingCard;
		
		private const string TAG = "PooledGroupedPlayingCard";

		/// <summary>
		/// Resolved from the layer name once when the manager is built; NameToLayer yields -1 if no
		/// layer has that name.
		/// </summary>
		private readonly int LAYER_DEFAULT = LayerMask.NameToLayer("Interactive");

		[Inject]
		public PoolManagerGroupedPlayingCard(IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory, IGuiService guiService, IManagerSelectPlayingCard managerSelectPlayingCard, IServiceDragPlayingCard serviceDragPlayingCard)
			: base(mappedGameDataManager, tweenFactory)
		{
			this.guiService = guiService;
			this.serviceDragPlayingCard = serviceDragPlayingCard;
			this.managerSelectPlayingCard = managerSelectPlayingCard;
		}

		protected override string GetPooledItemTag ()
		{
			return TAG;
		}

		public ControllerRummyHandPlayingCard SpawnGroupedPlayingCard (ICard card, Transform parent)
		{
			var controller = CloneController ();
			controller.SetCard (card);
			controller.SetCardFaceUp();
			//Esse layer precisa ser Interactive para funcionar o drag/drop
			controller.View.gameObject.layer = LAYER_DEFAULT;
			// Reparenting before scale and position means both are then set in the parent's local
			// space.
			controller.View.transform.parent = parent;
			controller.View.transform.Rotate(Vector3.zero);
			controller.View.transform.localScale = Vector3.one;
			controller.View.transform.localPosition = Vector3.zero;
			return controller;
		}

		/// <summary>
		/// Wires each new controller to the same selection manager and drag service this singleton
		/// received.
		/// </summary>
		protected override ControllerRummyHandPlayingCard InstantiateController (GuiView prefabView)
		{
			return new ControllerRummyHandPlayingCard (guiService, prefabView, managerSelectPlayingCard, serviceDragPlayingCard);
		}
	}

}
