/*
 * Holds the local player's profile as a singleton, with each value in a keyed data container so
 * views bound to those keys see every update. The constructor starts with zero ids and an empty
 * registration date. The internal update methods fill them in later, stats packets refresh part of
 * the stats, and a successful auth triggers fetching the player's own picture. PlayerData is the
 * model for any player, and its update methods write into existing containers rather than
 * replacing them.
 */
using System;
using Calleza.Packets;
using BranoVex.Data;
using BranoVex.Interface;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.Util;
using UnityEngine;
using CmnTools.Suice;
using Rummy.Lobby.Interface;
using BranoVex.EventDispatcher;
using BranoVex.Localization;
using BranoVex.Auth.Event;
using BranoVex.Auth;
using BranoVex.Network.Packets;
using BranoVex.SocialPlatforms.Facebook;

namespace Rummy.Player.Model
{
	[Singleton]
	public class MyPlayerData : GameData
	{
		readonly BranoVex.Image.IServiceImage serviceImage;

		[Inject]
		public MyPlayerData(IMappedGameDataManager mappedGameDataManager, ILocalizationManager localizationManager, BranoVex.Image.IServiceImage serviceImage) 
			: base(mappedGameDataManager, localizationManager)
		{
			this.serviceImage = serviceImage;

			// Ids start at zero until UpdatePlayerData sets the unique id; the Facebook id is set
			// only through UpdateFacebookInfo.
			PlayerInfoData playerInfoData = new PlayerInfoData(0, 0, 
				CreateStringContainer(GameDataKey.Player_DisplayName), CreateIntContainer(GameDataKey.Player_AvatarId),
				CreateTextureContainer(GameDataKey.MyPlayerImage), CreateIntContainer(GameDataKey.Player_Level), 
				CreateLongContainer(GameDataKey.Player_Exp), CreateLongContainer(GameDataKey.Player_NextLevelExpRequired),
				CreateLongContainer(GameDataKey.Player_Chips), CreateStringContainer(GameDataKey.Player_Rank)); 

			PlayerStatsData playerStatsData = new PlayerStatsData(string.Empty, CreateIntContainer(GameDataKey.Player_GamesPlayed), CreateIntContainer(GameDataKey.Player_GamesWon),
                CreateLongContainer(GameDataKey.Player_BiggestPotWon), CreateLongContainer(GameDataKey.Player_HighestChipsLevel), 
                CreateIntContainer(GameDataKey.Player_ConsecutiveLoginDays), CreateIntContainer(GameDataKey.Player_DropCount), 
                CreateLongContainer(GameDataKey.Player_PointsWon), CreateLongContainer(GameDataKey.Player_PointsLoss));

			// Marked as the local player, and FactoryPlayerData hands back this very instance when
			// a packet's unique id matches.
			this.PlayerData = new PlayerData(playerInfoData, playerStatsData, true);
			Gold = CreateIntContainer(GameDataKey.Player_Gold);
		}

		public PlayerData PlayerData{get; private set;}
		public DataContainer<int> Gold{get; private set;}

		internal void UpdateLevelData(LevelData levelData)
		{
			PlayerData.UpdateLevelData(levelData);
		}

		/// <summary>
		/// Info, stats and level are written in turn, and then the premium currency goes into Gold.
		/// </summary>
		internal void UpdatePlayerData(PublicPlayerInfo playerInfo, PlayerStatsPacket playerStats, LevelData levelData, int premiumCurrency)
		{
			PlayerData.UpdatePlayerInfo(playerInfo);
			PlayerData.UpdateStatsData(playerStats);
			UpdateLevelData(levelData);
			Gold.Data = premiumCurrency;
		}

		internal void UpdateFacebookInfo(IFacebookUserInfo facebookInfo)
		{
			PlayerData.PlayerInfoData.FacebookId = facebookInfo.Id;
		}

		/// <summary>
		/// Clearing the id alone would leave the Facebook picture showing, so the image is also
		/// reset to its default.
		/// </summary>
		internal void ResetFacebookInfo()
		{
			PlayerData.PlayerInfoData.FacebookId = 0;
			PlayerData.PlayerInfoData.Image.ResetToDefault();
		}

		[PacketListener]
		void OnStatsUpdated(SM_STATS_UPDATED packet)
		{
			// Only the fields this packet carries are refreshed; registration date, highest chips
			// level and login days keep their last values.
			PlayerData.UpdateStatsData(packet);
		}

		[EventListener]
		void OnSuccessfullyAuthed(EventAuthResponse authResponse)
		{
			// Any other auth response leaves the current picture as it is.
			if (authResponse.Response ==  AuthResponse.SUCCESS)
			{
				serviceImage.GetMyProfileImage(texture => PlayerData.PlayerInfoData.Image.Data = texture);
			}
		}
	}

    public class PlayerData
    {
        public readonly bool IsMyPlayer;

		public PlayerData(PlayerInfoData playerInfoData, PlayerStatsData statsData ,bool isMyPlayer)
        {
			this.PlayerInfoData = playerInfoData;
            this.StatsData = statsData;
            this.IsMyPlayer = isMyPlayer;
        }
            
		public PlayerInfoData PlayerInfoData{get; private set;}
        public PlayerStatsData StatsData {get; private set;}

		internal void UpdatePlayerInfo(PublicPlayerInfo playerInfo)
		{
			// Only the id, name, avatar and chips come from the packet; the Facebook id and level
			// fields are updated by other methods.
			PlayerInfoData.UniqueId = playerInfo.uniqueId;
			PlayerInfoData.DisplayName.Data = playerInfo.displayName;
			PlayerInfoData.AvatarId.Data = playerInfo.avatarId;
			PlayerInfoData.Chips.Data = playerInfo.chips;
		}

		internal void UpdateLevelData(LevelData levelData)
		{
			PlayerInfoData.Level.Data = levelData.level;
			PlayerInfoData.Exp.Data = levelData.exp;
			PlayerInfoData.NextLevelExpRequired.Data = levelData.nextLevelExp;
			PlayerInfoData.Rank.Data = levelData.rank;
		}

        internal void UpdateStatsData(PlayerStatsPacket playerStats)
        {
			// Milliseconds since 1970 become ticks at 10000 each: 86400000 ms gives 864000000000
			// ticks, which is the start of 2 January 1970.
			StatsData.RegistrationDate = BranoVex.Util.DateUtil.GetMonthDayYear(new DateTime(1970, 1, 1).AddTicks(playerStats.registrationDate * 10000));
			StatsData.GamesPlayed.Data = playerStats.gamesPlayed;
			StatsData.GamesWon.Data = playerStats.gamesWon;
			StatsData.BiggestPotWon.Data = playerStats.highestChipsWon;
			StatsData.HighestChipsLevel.Data = playerStats.highestChipsLevel;
			StatsData.ConsecutiveLoginDays.Data = playerStats.consecutiveLoginDays;
			StatsData.CountDropped.Data = playerStats.countDropped;
			StatsData.PointsWon.Data = playerStats.pointsWon;
			StatsData.PointsLoss.Data = playerStats.pointsLost;
        }

        internal void UpdateStatsData(SM_STATS_UPDATED packet)
        {
            StatsData.BiggestPotWon.Data = packet.highestChipsWon;
            StatsData.GamesPlayed.Data = packet.gamesPlayed;
            StatsData.GamesWon.Data = packet.gamesWon;
            StatsData.CountDropped.Data = packet.countDropped;
            StatsData.PointsWon.Data = packet.pointsWon;
            StatsData.PointsLoss.Data = packet.pointsLost;
        }

		public override string ToString()
		{
			return "PlayerData: " + this.PlayerInfoData.DisplayName + ", id:" + this.PlayerInfoData.UniqueId;
		}
    }
}
