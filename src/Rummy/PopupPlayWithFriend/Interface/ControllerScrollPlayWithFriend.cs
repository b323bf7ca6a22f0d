/*
 * Controls the friend list inside the play-with-friend popup. It keeps the rows in step with
 * friend events. A loaded list rebuilds all rows from the pool, an added friend appends one row,
 * and a removed friend drops its row. Each of these events resets the scroll position. CallToTable
 * wraps the selected friend ids into game requests and sends them in one call.
 */
using System;
using System.Linq;
using BranoVex.Friend.Event;
using BranoVex.InviteFriend;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupPlayWithFriend;
using BranoVex.Interface.Element;
using UnityEngine;

namespace Rummy.PopupPlayWithFriend.Interface
{
    public class ControllerScrollPlayWithFriend : ControllerCommonScrollPlayWithFriend
    {
        private readonly Rummy.PopupGameRequest.IServiceGameRequest serviceRequest;
        public ControllerScrollPlayWithFriend(IGuiService guiService, IServiceFriend serviceFriend, Rummy.PopupGameRequest.IServiceGameRequest serviceRequest, PoolManagerPlayWithFriend pool, IElementScroll scroll, IElementInputLabel inputSearch, IElementButton buttonSearch, IElementCheckbox checkBox, IElementButton buttonCallToTable)
            : base(guiService, serviceFriend, pool, scroll, inputSearch, buttonSearch, checkBox, buttonCallToTable)
        {
            this.serviceRequest = serviceRequest;
        }


        protected override void CallToTable(params Int64[] friendIds)
        {
            // One request per id, in the same order. For ids [7, 9], two requests are sent in one
            // SendGameInvitation call. An empty selection sends an empty array.
            var request = new Calleza.Packets.GameRequest[friendIds.Length];
            for(int i = 0; i < friendIds.Length; i++)
            {
                request[i] = new Calleza.Packets.GameRequest() { friendId = friendIds[i] };
            }
            serviceRequest.SendGameInvitation(request);
        }

        public override void HandleAddFriendEvent(EventAddFriend evt)
        {
            Debug.Log("Add friend event");

            List.AddItems(Pool.SpawnItem(evt.FriendData));
            Scroll.ResetPosition();
        }

        public override void HandleRemoveFriendEvent(EventRemoveFriend evt)
        {
            Debug.Log("Remove friend event");

            // Removes the first row whose friend id matches. First throws
            // InvalidOperationException if no row matches.
            List.RemoveItem(List.Where(c => c.GetFriendId() == evt.FriendData.Id).First(), true);
            Scroll.ResetPosition();
        }

        public override void HandleLoadedFriendsEvent(EventLoadedFriends evt)
        {
            Debug.Log("Loaded friends event");

            // The list is cleared before the new rows are spawned, so nothing is left over from
            // the previous load.
            List.Clear();
            var friends = new ControllerCommonDynamicPlayWithFriend[evt.Friends.Length];
            for (int i = 0; i < evt.Friends.Length; i++)
            {
                friends[i] = Pool.SpawnItem(evt.Friends[i]);
            }

            // All new rows are added in one call, in the order the event lists the friends.
            List.AddItems(friends);
            Scroll.ResetPosition();
        }
    }
}
