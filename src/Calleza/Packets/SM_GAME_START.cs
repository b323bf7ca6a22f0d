/*
 * Carries the server's game-start message: game and hand ids, dealer seat, the seats in play, the
 * open card, the joker card, deck count and pool value, all exposed through IGameInfo.
 * ReadPacketData and WritePacketData handle the fields in one fixed order, so a field added to one
 * must go in the same place in the other. Each card goes on the wire as a short length prefix
 * followed by its body, and the reader uses that length to land exactly after the card.
 */
using BranoVex.Network.Packets;
using BranoVex.Network;
using Rummy.GameState.Model;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
    //For Server packet 
    public class SM_GAME_START : Packet, IGameInfo
    {

        public long gameId;

        public long handId;
        /// <summary>
        /// dealer seat id 
        /// </summary>
        public byte delearSeatId;
        /// <summary>
        /// game playing seat id 
        /// </summary>
        public byte[] gamersSeat;
        /// <summary>
        /// open card after 12/13 deal 
        /// </summary>
        public Card openCard;
        /// <summary>
        /// joker or wild card 
        /// </summary>
        public Card jokerCard;
        /// <summary>
        /// number of decks used inside the hand 
        /// </summary>
        public byte numberOfDecks;
        // Zero if not pool game.
        public long poolValue;

        #region IGameInfo Implementation
        public long GameId { get { return gameId; } }

        public long HandId { get { return handId; } }

        public byte NoOfDecks { get { return numberOfDecks; } }

        public byte DealerSeatId { get { return delearSeatId; } }

        /// <summary>
        /// IGameInfo expects the whole open deck, so the single open card is wrapped in a
        /// one-element array; a new array is built on each read.
        /// </summary>
        public Card[] OpenDeck { get { return new Card[] { openCard }; } }

        public Card JokerCard { get { return jokerCard; } }

        public long PoolPrize { get { return poolValue; } }
        #endregion IGameInfo Implementation

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            gameId = protocol.ReadLong(buffer);
            handId = protocol.ReadLong(buffer);
            delearSeatId = protocol.ReadByte(buffer);
            // The seat count is a short, and one byte per seat follows it.
            gamersSeat = new byte[buffer.getShort()];
            for (int i = 0;i < gamersSeat.Length;i++)
            {
                gamersSeat[i] = protocol.ReadByte(buffer);
            }
            // The reader remembers where the card body starts, lets the factory parse it, then
            // jumps to start plus length. The next field is then found even if the factory read
            // more or fewer bytes than the body holds.
            int open_card_length = protocol.ReadShort(buffer);
            int open_card_loc = buffer.Position;
            openCard = (Card)pf.CreatePacket(buffer, null);
            buffer.position(open_card_loc + open_card_length);
            int joker_card_length = protocol.ReadShort(buffer);
            int joker_card_loc = buffer.Position;
            jokerCard = (Card)pf.CreatePacket(buffer, null);
            buffer.position(joker_card_loc + joker_card_length);
            numberOfDecks = protocol.ReadByte(buffer);
            poolValue = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, gameId);
            protocol.WriteLong(buffer, handId);
            protocol.WriteByte(buffer, delearSeatId);
            // The seat count is written as a short, matching the short the reader reads before the
            // seat bytes.
            protocol.WriteShort(buffer, gamersSeat.Length);
            for (int i = 0;i < gamersSeat.Length;i++)
            {
                protocol.WriteByte(buffer, gamersSeat[i]);
            }
            // The length prefix is filled in after the body, since the reader skips by it.
            int openCardLengthPosition = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int openCardStart = buffer.Position;
            // Each card is stamped with the id the factory gives its type before its body is
            // written.
            openCard.SetPacketId(pf.GetPacketId(openCard));
            openCard.WritePacketBody(protocol, buffer, pf);
            int openCardEnd = buffer.Position;
            // The writer goes back to the zero placeholder and writes the real body length, then
            // returns to the end. For example, a start at 40 and an end at 46 write 6.
            buffer.position(openCardLengthPosition);
            protocol.WriteShort(buffer, openCardEnd - openCardStart);
            buffer.position(openCardEnd);
            int jokerCardLengthPosition = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int jokerCardStart = buffer.Position;
            jokerCard.SetPacketId(pf.GetPacketId(jokerCard));
            jokerCard.WritePacketBody(protocol, buffer, pf);
            int jokerCardEnd = buffer.Position;
            buffer.position(jokerCardLengthPosition);
            protocol.WriteShort(buffer, jokerCardEnd - jokerCardStart);
            buffer.position(jokerCardEnd);
            // These two trail both cards, matching the order in which ReadPacketData reads them.
            protocol.WriteByte(buffer, numberOfDecks);
            protocol.WriteLong(buffer, poolValue);
        }
    }
}
