/*
 * Lays out the local player's hand as a row of card-group views keyed by group id, and slides the
 * whole hand container between a hidden and a shown vertical position. Groups are added, updated,
 * removed or replaced wholesale, and most of these changes end in UpdateMyPlayerHandView. That
 * method places groups left to right in creation order with a 5-unit gap and can center the row.
 * Each registered group also triggers that relayout when it is destroyed, so the row closes up
 * after a removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calleza.Packets;
using BranoVex.Animation.Tween;
using BranoVex.Interface;

namespace Rummy.GameTable.Interface.PlayingCard
{
	public class ControllerRummyHand
	{
		private readonly IGuiElement hand;
		private readonly PoolManagerPlayingCardGroup poolCardGroup;

		/// <summary>
		/// Local Y positions of the hand container; the hidden position sits 600 units below the
		/// shown one.
		/// </summary>
		private readonly float hidePosY = -1000;
		private readonly float showPosY = -400;

		/// <summary>
		/// Keyed by group id; Dictionary.Add throws on a duplicate id, so each id can be registered
		/// only once at a time.
		/// </summary>
		private readonly Dictionary<Int16, ControllerRummyHandGroup> groupCollection = new Dictionary<Int16, ControllerRummyHandGroup>();

		/// <summary>
		/// Holds the running show tween so it can be cancelled; it is cleared when the tween
		/// completes.
		/// </summary>
		private IActiveTween tweenShowHand;

		public ControllerRummyHand (PoolManagerPlayingCardGroup poolCardGroup, IGuiElement hand)
		{
			this.hand = hand;
			this.poolCardGroup = poolCardGroup;
		}

		/**
			If true, when updating the hand, the update will happen around the center of the screen 
		*/
		public bool IsCenterHandOnUpdate { private get; set; }

		public int Count{ get { return groupCollection.Count; } }

		public void HideHand ()
		{
			hand.SetLocalPositionY (hidePosY);
		}

		public void HideHandWithAnim (float seconds, Action onCompletedEvent = null)
		{
			ITweenActions tweenActions = hand.Tween (seconds)
				.TweenLocalY (hidePosY);

			if ( null != onCompletedEvent ){
				tweenActions.AddCompletionHandlerAction(onCompletedEvent);
			}

			tweenActions.Start ();
		}

		/// <summary>
		/// Stops a pending or running show animation and snaps the hand straight to its shown
		/// position; does nothing if no show tween is active.
		/// </summary>
		public void CancelTweenShowHand ()
		{
			if (tweenShowHand != null) {
				tweenShowHand.Destroy ();
				tweenShowHand = null;
				ShowHand ();
			}
		}

		public void ShowHand ()
		{
			hand.SetLocalPositionY (showPosY);
		}

		/// <summary>
		/// startDelay is in milliseconds and is converted to seconds, so 500 becomes a 0.5 s delay.
		/// </summary>
		public void ShowHandWithAnim (float duration, long startDelay = 0, Action onFinished = null)
		{
			tweenShowHand = hand.Tween (duration)
				.TweenLocalY (showPosY)
				.SetStartDelay (startDelay * 0.001f)
				.AddCompletionHandlerAction (() => {
					// Clearing the reference here makes CancelTweenShowHand a no-op once the
					// animation has finished.
					this.tweenShowHand = null;
					if (onFinished != null) {
						onFinished.Invoke ();
					}
				})
				.Start ();
		}

		public void UpdateMyPlayerHandView ()
		{
			bool first = true;
			float posx = 0;

			// Copying the values lets the order come from creation time rather than from
			// dictionary order.
			List<ControllerRummyHandGroup> groups = new List<ControllerRummyHandGroup> (groupCollection.Values);
			groups.Sort (SortHandGroupByCreated);
			foreach (ControllerRummyHandGroup group in groups) {
				if (first) {
					first = false;
					group.SetXPos (0);
				} else {
					group.SetXPos (posx);
				}
				// Each group advances the cursor by its width plus a 5-unit gap; widths 400 and
				// 620 give positions 0 and 405 and leave posx at 1030.
				posx += group.Width + 5;
			}

			if ( IsCenterHandOnUpdate ){
				// The trailing gap is removed, so in the example above the total width passed is
				// 1025.
				CenterHand (posx - 5);
			}

			// pra conseguir arrumar o grid que nunca atualiza o reposition
			this.hand.SetActive (false);
			this.hand.SetActive (true);
		}

		private static int SortHandGroupByCreated (ControllerRummyHandGroup a, ControllerRummyHandGroup b)
		{
			return a.Created.CompareTo (b.Created);
		}

		public void ClearSelected ()
		{
			foreach (ControllerRummyHandGroup handGroup in groupCollection.Values) {
				handGroup.ClearSelection ();
			}
		}

		/// <summary>
		/// True only when the counts match and every incoming group id maps to a registered group
		/// whose cards appear in the same order. A missing id or a different card order ends the
		/// loop with false, and two empty collections compare equal.
		/// </summary>
		public bool EqualsCardGroups (CardGroup[] cardGroups)
		{
			bool result = true;
			
			if (cardGroups.Length == groupCollection.Count) {
				int i = 0;
				while (result && i < cardGroups.Length) {
					CardGroup group = cardGroups [i++];

					ControllerRummyHandGroup rummyHandGroup;
					result = groupCollection.TryGetValue ((short)group.groupId, out rummyHandGroup)
					&& rummyHandGroup.CardGroup.cards.SequenceEqual (group.cards);
				}
			} else {
				result = false;
			}

			return result;
		}

		//Group Management
		public ControllerRummyHandGroup GetGroup (Int16 groupId)
		{
			// Throws KeyNotFoundException when the id is not registered.
			return this.groupCollection [groupId];
		}

		public void AddGroup (CardGroup cardGroup, bool updateView = true)
		{
			// The group view is spawned from the pool under the hand container and hooked to
			// relayout on destroy before it is stored.
			groupCollection.Add ((Int16)cardGroup.groupId, registerOnDestroyGroup(poolCardGroup.Spawn (cardGroup, hand.transform)));
			if (updateView) {
				UpdateMyPlayerHandView ();
			}
		}

		public void AddGroup (Int16 groupId, ControllerRummyHandGroup group, bool updateView = true)
		{
			groupCollection.Add (groupId, registerOnDestroyGroup(group));
			if (updateView) {
				UpdateMyPlayerHandView ();
			}
		}

		/// <summary>
		/// Adds every group without a relayout, then lays out the hand once at the end.
		/// </summary>
		public void AddGroups (params CardGroup[] cardGroups)
		{
			foreach (CardGroup cardGroup in cardGroups) {
				AddGroup (cardGroup, false);
			}
			UpdateMyPlayerHandView ();
		}

		public void UpdateGroup (Int16 groupId, CardGroup group)
		{
			groupCollection [groupId].UpdateList (group);
			UpdateMyPlayerHandView ();
		}

		/// <summary>
		/// With destroy false, only the dictionary entry is dropped and the group's view is left as
		/// it is; no relayout happens here unless the destroy hook runs.
		/// </summary>
		public void RemoveGroup (Int16 groupId, bool destroy = true)
		{
			if (destroy) {
				groupCollection [groupId].Destroy ();
			}
			groupCollection.Remove (groupId);
		}

		#region Event Receivers

		[BranoVex.EventDispatcher.EventListener]
		public void SortCards (Rummy.GameTable.Interface.PlayingCard.Event.EventSortHand sortHand)
		{
			UnityEngine.Debug.Log("Sorting Hand on GUI");
			// The old groups are destroyed and forgotten before the sorted set is added, so reused
			// group ids do not collide in the dictionary.
			ClearGroups ();
			this.AddGroups (sortHand.cardGroups);
			UpdateMyPlayerHandView ();
		}

		#endregion

		public void ClearGroups ()
		{
			foreach (ControllerRummyHandGroup controllerRummyHandGroup in groupCollection.Values) {
				controllerRummyHandGroup.Destroy ();
			}
			groupCollection.Clear ();
		}

		public bool HasNoGroup ()
		{
			return Count == 0;
		}

		/// <summary>
		/// Shifting the container left by half the row width centers the row on the container's
		/// origin; a row 1025 wide moves the container to -512.5.
		/// </summary>
		private void CenterHand (float totalWidth)
		{
			float newX = totalWidth * -0.5f;
			hand.SetLocalPositionX (newX);
		}

		private ControllerRummyHandGroup registerOnDestroyGroup(ControllerRummyHandGroup controller)
		{
			controller.RegisterDestroyedEvent (() => {
				UpdateMyPlayerHandView();
			}, true);

			return controller;
		}
	}

}
