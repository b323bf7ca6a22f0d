/*
 * Holds one group of cards as a packet: a group id, an ordered card array and a creation time. The
 * helpers rebuild `cards` as a new array on every change, going through a list of `ICard` and
 * casting back to `Card`. Any card passed in must therefore be a `Card`, or the cast throws. On
 * the wire, each card body sits behind a short length prefix. The reader uses that prefix to jump
 * to the next card, so a card that reads fewer bytes than it wrote does not shift the rest of the
 * group.
 */
using System;
using System.Linq;
using BranoVex.CardGame.Model;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Rummy.Util;

namespace Calleza.Packets
{
    public class CardGroup : Packet
    {
        public byte groupId;
        public Card[] cards;
        public Int64 createdTimeMS;

        public CardGroup()
        {

        }

        /// <summary>
        /// Orders the group by `SortHand.SortCardsByRank` and replaces the array. `cards` must be
        /// non-null here.
        /// </summary>
        public void SortCards()
        {
            var cardsList = cards.ToList<ICard>();
            cardsList.Sort(SortHand.SortCardsByRank);
            cards = cardsList.Cast<Card>().ToArray();
        }

        /// <summary>
        /// An index equal to the current length appends the card. An index greater than the length
        /// leaves the group unchanged and gives no signal.
        /// </summary>
        public void AddCardAtIndex(ICard card, int index)
        {
            if (index <= cards.Length)
            {
                var cardsList = cards.ToList<ICard>();
                cardsList.Insert(index, card);
                cards = cardsList.Cast<Card>().ToArray();
            }
        }

        /// <summary>
        /// `cards` may be null or empty here: the group then becomes just the new cards. Sorting is
        /// on by default, so the order given by the caller is lost unless `sort` is false.
        /// </summary>
        public void AddCards(ICard[] cardsArray, bool sort = true)
        {
            var cardsList = new System.Collections.Generic.List<ICard>();
            if (cards != null && cards.Length > 0)
            {
                cardsList.AddRange(cards);
            }
            cardsList.AddRange(cardsArray);
            if (sort)
            {
                cardsList.Sort(SortHand.SortCardsByRank);
            }
            cards = cardsList.Cast<Card>().ToArray();
        }

        /// <summary>
        /// Walks the group backwards so that `RemoveAt` does not shift cards that are still to be
        /// checked. Matching is by `Id` only, so every card in the group whose id appears in
        /// `cardsArray` is removed, duplicates included. Returns true if at least one card went.
        /// </summary>
        public bool RemoveCards(ICard[] cardsArray, bool sort = true)
        {
            var cardsList = cards.ToList<ICard>();
            bool removed = false;
            for (int i = cardsList.Count() - 1; i >= 0; i--)
            {
                for (int k = 0; k < cardsArray.Count(); k++)
                {
                    if (CardsAreEqual(cardsArray[k], cardsList[i]))
                    {
                        cardsList.RemoveAt(i);
                        removed = true;
                        break;
                    }
                }
            }
            if (sort)
            {
                cardsList.Sort(SortHand.SortCardsByRank);
            }
            cards = cardsList.Cast<Card>().ToArray();
            return removed;
        }

        private bool CardsAreEqual(ICard cardA, ICard cardB)
        {
            return cardA.Id == cardB.Id;
        }


        public override string ToString()
        {
            return "CardGroup " + groupId + " Cards: " + EnumerableUtil.PrintToString(cards);
        }


        protected override
            void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            groupId = protocol.ReadByte(buffer);
            int cardsLength = buffer.getShort();
            cards = new Card[cardsLength];
            for (int i = 0; i < cards.Length; i++)
            {
                // After the card is created, the reader moves to `position + dataLength` whatever
                // the card consumed. For example, a prefix of 5 read at body position 12 always
                // resumes at 17.
                int dataLength = protocol.ReadShort(buffer);
                int position = buffer.Position;
                cards[i] = (Card)pf.CreatePacket(buffer, null);
                buffer.position(position + dataLength);
            }
            createdTimeMS = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer,
            IPacketFactory pf)
        {
            protocol.WriteByte(buffer, groupId);
            protocol.WriteShort(buffer, cards.Length);
            for (int i = 0; i < cards.Length; i++)
            {
                // The length prefix is written as 0 first, then patched with the byte length of
                // the card's body once the body has been written.
                int lengthPosition = buffer.Position;
                protocol.WriteShort(buffer, 0);
                int bodyStart = buffer.Position;
                // Each card is stamped with the id the factory assigns before its body is written.
                cards[i].SetPacketId(pf.GetPacketId(cards[i]));
                cards[i].WritePacketBody(protocol, buffer, pf);
                int bodyEnd = buffer.Position;
                buffer.position(lengthPosition);
                // Worked case: with `lengthPosition` 10, `bodyStart` 12 and `bodyEnd` 17, the
                // value 5 is written back at 10, and the buffer then returns to 17.
                protocol.WriteShort(buffer, bodyEnd - bodyStart);
                buffer.position(bodyEnd);
            }
            protocol.WriteLong(buffer, createdTimeMS);
        }
    }
}
