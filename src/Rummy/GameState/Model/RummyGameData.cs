/*
 * Singleton store of the current table's state, held as observable DataContainer values. The
 * constructor creates keyed containers for the ids, table limits and prize through the base
 * GameData helpers. Initialize registers the three mapped containers (variant, type and currency)
 * with the mapped data manager. UpdateTableConfig copies a table configuration in, and
 * UpdateGameInfo copies the live game fields from any IGameInfo packet, such as the game-start or
 * full-game-info message.
 */
using Calleza.Packets;
using CmnTools.Suice;
using BranoVex.Data;
using BranoVex.Interface.Views;
using Rummy.GameTable.Model;
using BranoVex.Localization;

namespace Rummy.GameState.Model
{
    [Singleton]
    public class RummyGameData : GameData, InitializeDependency
    {
        public readonly DataContainer<long> GameId;

        public readonly DataContainer<long> HandId;

        public readonly DataContainer<long> ConfigId;

        public readonly DataContainer<int> MaxUser;

        public readonly DataContainer<int> PointRummyValue;

        public readonly DataContainer<float> RakePercentage;

        public readonly DataContainer<long> PoolPrize;
        
        public readonly DataContainer<int> NumberOfDecks;

        public readonly DataContainer<byte> DealerSeatId = new DataContainer<byte>(0);

        /// <summary>
        /// Holds null until UpdateGameInfo supplies the joker card.
        /// </summary>
        public readonly DataContainer<Card> WildCard = new DataContainer<Card>(null);
        
        public readonly DataContainer<long> GameStartTime = new DataContainer<long>(0);

        public readonly DataContainer<long> TurnTimerMs = new DataContainer<long>(0);

        public readonly DataContainer<long> FinishedTimerMs = new DataContainer<long>(0);
        public readonly DataContainer<long> ViewResultTimer = new DataContainer<long>(0);

        /// <summary>
        /// The mapped containers start at thirteen-card, point and chips, and are tied to their
        /// keys only once Initialize registers them.
        /// </summary>
        public readonly MappedDataContainer<GameVariant> GameVariant = new MappedDataContainer<GameVariant>(GameDataKey.GameTable_GameVarient, GameTable.Model.GameVariant.THIRTEEN_CARD);

        public readonly MappedDataContainer<GameType> GameType = new MappedDataContainer<GameType>(GameDataKey.GameTable_GameType, GameTable.Model.GameType.POINT);
        public readonly MappedDataContainer<CurrencyType> CurrencyType = new MappedDataContainer<CurrencyType>(GameDataKey.GameTable_CurrencyType, GameTable.Model.CurrencyType.CHIPS);

        [Inject]
        public RummyGameData(IMappedGameDataManager mappedGameDataManager, ILocalizationManager localizationManager) : base(mappedGameDataManager, localizationManager)
        {
            // These are created here, not in field initializers, because the helpers are instance
            // methods, and C# field initializers cannot use this.
            GameId = CreateLongContainer(GameDataKey.GameTable_GameId);
            HandId = CreateLongContainer(GameDataKey.GameTable_HandId);
            ConfigId = CreateLongContainer(GameDataKey.GameTable_ConfigId);
            MaxUser = CreateIntContainer(GameDataKey.GameTable_MaxUser);
            PointRummyValue = CreateIntContainer(GameDataKey.GameTable_PointRummyValue);
            RakePercentage = CreateFloatContainer(GameDataKey.GameTable_RakePercentage);
            PoolPrize = CreateLongContainer(GameDataKey.GameTable_PoolPrize);
            NumberOfDecks = CreateIntContainer(GameDataKey.GameTable_NumberOfDecks);
        }

        /// <summary>
        /// This runs after construction, when the container registers InitializeDependency; until
        /// then, the three mapped containers are not registered.
        /// </summary>
        public void Initialize()
        {
            MappedGameDataManager.RegisterDataContainer(this.GameVariant);
            MappedGameDataManager.RegisterDataContainer(this.GameType);
            MappedGameDataManager.RegisterDataContainer(this.CurrencyType);
        }

        /// <summary>
        /// Copies the table limits and timers; game, hand and card fields are left to
        /// UpdateGameInfo.
        /// </summary>
        internal void UpdateTableConfig(RummyGameConfigPD gameConfig)
        {
            ConfigId.Data = gameConfig.id;
            MaxUser.Data = gameConfig.maxUser;
            PointRummyValue.Data = gameConfig.pointRummyValue;
            RakePercentage.Data = gameConfig.rakePercentage;

            // gameStartTime and TurnTime. 
            GameStartTime.Data = gameConfig.gameStartTime;
            // Both timer values are copied unchanged from the config.
            TurnTimerMs.Data = gameConfig.turnTime;
        }

        /// <summary>
        /// Any IGameInfo works here. For a game start, the wild card is that packet's joker card,
        /// and PoolPrize is zero outside pool games.
        /// </summary>
        internal void UpdateGameInfo(IGameInfo gameInfo)
        {
            GameId.Data = gameInfo.GameId;
            WildCard.Data = gameInfo.JokerCard;
            DealerSeatId.Data = gameInfo.DealerSeatId;
            HandId.Data = gameInfo.HandId;
            // The byte deck count widens to int, so 1 is stored as 1.
            NumberOfDecks.Data = gameInfo.NoOfDecks;
            PoolPrize.Data = gameInfo.PoolPrize;
        }
    }
}
