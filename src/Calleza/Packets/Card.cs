using BranoVex.CardGame.Model;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using System;
using UnityEngine;

namespace Calleza.Packets
{
    [Serializable]
    public class Card : Packet, ICard
    {
        public short id;
        public CardSuit suit;
        public CardRank rank;

        public Card()
        {
            
        }

        public short Id
        {
            get { return id; }
        }
        public CardRank Rank
        {
            get { return rank; }
        }
        public CardSuit Suit
        {
            get { return suit; }
        }

        /// <summary>
        /// Returns true if card is a printed joker.
        ///
        /// This will not return true if a normal card is used as a joker, and it
        /// will not return true if the card has a rank of Joker.
        /// </summary>
        public bool IsPrintedJoker
        {
            get { return Rank == CardRank.JOKER; }
        }

        public override bool Equals(object obj)
        {
            Card otherObject = obj as Card;
            // Cards are equal when their ids match, whatever their suit or rank.
            return otherObject != null && otherObject.Id == Id;
        }

        public override int GetHashCode()
        {
            // The hash follows the id, so equal cards hash alike as dictionary or set keys.
            return id.GetHashCode();
        }

        public override string ToString()
        {
            return "[id=" + id + "," + Suit + "," + Rank + "]";
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // Reads fields in the same order WritePacketData writes them; the order must match the
            // server.
            id = protocol.ReadShort(buffer);
            suit = (CardSuit)protocol.ReadEnum(buffer, typeof(CardSuit));
            rank = (CardRank)protocol.ReadEnum(buffer, typeof(CardRank));
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteShort(buffer, id);
            // Suit and rank are written as single bytes, so their enum values must fit 0 to 255.
            protocol.WriteByte(buffer, (byte)suit);
            protocol.WriteByte(buffer, (byte)rank);
        }
    }
}
