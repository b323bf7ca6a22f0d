/*
 * Unity test component, requiring a GuiView on the same object, that holds a card suit and rank
 * settable only within its assembly.
 */
using UnityEngine;
using BranoVex.CardGame.Model;
using BranoVex.Interface.Views;

namespace Rummy.GameTable.Test
{
    [System.Serializable]
    [RequireComponent (typeof (GuiView))]
    public class CardGeneratorTest : MonoBehaviour
    {
        public CardSuit Suit { get; internal set;}
        public CardRank Rank { get; internal set;}
    }
}
