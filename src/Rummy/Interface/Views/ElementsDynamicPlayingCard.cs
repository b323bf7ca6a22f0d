/*
 * Card view parts valued 0 to 8: a button, drag-and-drop pieces, face, joker and suit fronts,
 * face-down and face-up groups, and the rank label.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicPlayingCard
    {
        ButtonPlayingCard = 0,
        DragDropItem = 1,
        DragDropListener = 2,
        FrontCardFace = 3,
        FrontCardJoker = 4,
        FrontCardSuit = 5,
        GroupFaceDown = 6,
        GroupFaceUp = 7,
        MappedLabelRank = 8
    }
}
