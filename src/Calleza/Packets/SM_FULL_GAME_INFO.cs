using BranoVex.Network.Packets;
using BranoVex.Network;
using Rummy.GameState.Model;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
    //For Server packet 
    public class SM_FULL_GAME_INFO : Packet, IGameInfo
    {

        /// <summary>
        /// * server sends this packet to user reconnecting/joining game in progress 
        /// </summary>

        /// <summary>
        /// identifies the currently running game 
        /// isn't DataType.Long 
        /// (could be) DataType.Unsigned Int right now
        /// </summary>
        public long gameId;
        /// <summary>
        /// identifies the currently running hand 
        /// isn't DataType.Long 
        /// (could be) DataType.Unsigned Int right now
        /// </summary>
        public long handId;
        /// <summary>
        /// gives the dealer seat id 
        /// </summary>
        public byte dealerSeat;
        /// <summary>
        /// active gamer states for each gamer unrelated to active hand or not 
        /// </summary>
        public ActiveGamerState[] activeGamerStates;
        /// <summary>
        /// currect user seat id 
        /// </summary>
        public byte currentGamerSeat;
        /// <summary>
        /// waiting time before server considered that the product is in session. right now this will be 5000 (5 sec) always 
        /// </summary>
        public long waitTime;
        /// <summary>
        /// number of decks in use for currently exsisting hand inside the game 
        /// will be 1/0 right now as the product only supports single deck 
        /// </summary>
        public byte numberOfDecks;
        /// <summary>
        /// joker/wild card 
        /// </summary>
        public Card jokerCard;
        /// <summary>
        /// cards discarded above open card 
        /// </summary>
        public Card[] discardedCards;
        /// <summary>
        /// flag saying that declartion phase is running 
        /// </summary>
        public bool declarationPhaseInProgress;
        // Non zero if pool gamemode
        public long poolValue;
        public bool canPickFromOpenDeck;

        #region IGameInfo Implementation
        public long GameId { get { return gameId; } }
        public long HandId { get { return handId; } }
        public byte NoOfDecks { get { return numberOfDecks; } }
        public byte DealerSeatId { get { return dealerSeat; } }

        public Card[] OpenDeck { get { return discardedCards; } }

        public Card JokerCard { get { return jokerCard; } }

        public long PoolPrize { get { return poolValue; } }
        #endregion IGameInfo Implementation

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            gameId = protocol.ReadLong(buffer);
            handId = protocol.ReadLong(buffer);
            dealerSeat = protocol.ReadByte(buffer);
            // The count is read with buffer.getShort rather than through protocol, unlike the
            // other fields.
            activeGamerStates = new ActiveGamerState[buffer.getShort()];
            for (int i = 0;i < activeGamerStates.Length;i++)
            {
                int length = protocol.ReadShort(buffer);
                // Each element carries a short length prefix. The position is reset to start plus
                // length so that the next field lines up, whatever the nested packet consumed.
                int loc = buffer.Position;
                activeGamerStates[i] = (ActiveGamerState)pf.CreatePacket(buffer, null);
                buffer.position(loc + length);
            }
            currentGamerSeat = protocol.ReadByte(buffer);
            waitTime = protocol.ReadLong(buffer);
            numberOfDecks = protocol.ReadByte(buffer);
            // The joker card is always read; there is no null or absent case.
            int joker_card_length = protocol.ReadShort(buffer);
            int joker_card_loc = buffer.Position;
            jokerCard = (Card)pf.CreatePacket(buffer, null);
            buffer.position(joker_card_loc + joker_card_length);
            discardedCards = new Card[buffer.getShort()];
            for (int i2 = 0;i2 < discardedCards.Length;i2++)
            {
                int length2 = protocol.ReadShort(buffer);
                int loc2 = buffer.Position;
                discardedCards[i2] = (Card)pf.CreatePacket(buffer, null);
                buffer.position(loc2 + length2);
            }
            declarationPhaseInProgress = protocol.ReadBool(buffer);
            poolValue = protocol.ReadLong(buffer);
            canPickFromOpenDeck = protocol.ReadBool(buffer);
        }

        /// <summary>
        /// Fields are written in the same order ReadPacketData reads them. Any change must be made
        /// to both methods.
        /// </summary>
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, gameId);
            protocol.WriteLong(buffer, handId);
            protocol.WriteByte(buffer, dealerSeat);
            protocol.WriteShort(buffer, activeGamerStates.Length);
            for (int i = 0;i < activeGamerStates.Length;i++)
            {
                // The length slot is filled in after the body, since ReadPacketData skips by that
                // length.
                int activeGamerStatesLengthPosition = buffer.Position;
                protocol.WriteShort(buffer, 0);
                int activeGamerStatesStart = buffer.Position;
                activeGamerStates[i].SetPacketId(pf.GetPacketId(activeGamerStates[i]));
                activeGamerStates[i].WritePacketBody(protocol, buffer, pf);
                int activeGamerStatesEnd = buffer.Position;
                buffer.position(activeGamerStatesLengthPosition);
                protocol.WriteShort(buffer, activeGamerStatesEnd - activeGamerStatesStart);
                buffer.position(activeGamerStatesEnd);
            }
            protocol.WriteByte(buffer, currentGamerSeat);
            protocol.WriteLong(buffer, waitTime);
            protocol.WriteByte(buffer, numberOfDecks);
            int jokerCardLengthPosition = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int jokerCardStart = buffer.Position;
            jokerCard.SetPacketId(pf.GetPacketId(jokerCard));
            jokerCard.WritePacketBody(protocol, buffer, pf);
            int jokerCardEnd = buffer.Position;
            buffer.position(jokerCardLengthPosition);
            protocol.WriteShort(buffer, jokerCardEnd - jokerCardStart);
            buffer.position(jokerCardEnd);
            protocol.WriteShort(buffer, discardedCards.Length);
            for (int i2 = 0;i2 < discardedCards.Length;i2++)
            {
                int discardedCardsLengthPosition = buffer.Position;
                protocol.WriteShort(buffer, 0);
                int discardedCardsStart = buffer.Position;
                discardedCards[i2].SetPacketId(pf.GetPacketId(discardedCards[i2]));
                discardedCards[i2].WritePacketBody(protocol, buffer, pf);
                int discardedCardsEnd = buffer.Position;
                buffer.position(discardedCardsLengthPosition);
                protocol.WriteShort(buffer, discardedCardsEnd - discardedCardsStart);
                buffer.position(discardedCardsEnd);
            }
            protocol.WriteBool(buffer, declarationPhaseInProgress);
            protocol.WriteLong(buffer, poolValue);
            protocol.WriteBool(buffer, canPickFromOpenDeck);
        }
    }
}
