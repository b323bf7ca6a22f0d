/*
 * Turns server player packets into client player models. FactoryLevelData pairs the level and
 * experience from a player's public info with the next-level experience and rank looked up for
 * that level. FactoryPlayerData returns the local player's shared model when the unique id
 * matches. Otherwise it builds a new model from the info and stats, starting with the cached
 * default picture and requesting the Facebook picture for Facebook users. The default picture is
 * cached on the Unity start event, so building other players must come after it.
 */
using System;
using BranoVex.Data;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.Util;
using Calleza.Packets;
using UnityEngine;
using CmnTools.Suice;
using Rummy.Player.Model;
using BranoVex.EventDispatcher;

namespace Rummy.Player
{
	[Singleton]
	public class FactoryLevelData
	{
		readonly Rummy.StaticData.StaticData staticData;

		[Inject]
		public FactoryLevelData(Rummy.StaticData.StaticData staticData)
		{
			this.staticData = staticData;
		}

		public LevelData CreateStaticData(PublicPlayerInfo playerInfo)
		{
			// Example: at level 4, the packet's exp is paired with the next-level exp and the rank
			// that LvlUpData gives for level 4.
			return new LevelData(playerInfo.level, playerInfo.exp, staticData.LvlUpData.GetNextLevelExp(playerInfo.level), 
				staticData.LvlUpData.GetLevelRank(playerInfo.level));
		}
	}
    
    [Singleton]
    public class FactoryPlayerData : IFactoryPlayerData
    {
		readonly BranoVex.Image.IServiceImage serviceImage;
		readonly MyPlayerData myPlayerData;
		readonly FactoryLevelData factoryLevelData;
		readonly IMappedGameDataManager mappedGameDataManager;
		/// <summary>
		/// Null until OnStart runs, and CreatePlayerInfoData reads it for every other player.
		/// </summary>
		DataContainer<Texture> cachedDefaultImage;

        [Inject]
        public FactoryPlayerData(BranoVex.Image.IServiceImage serviceImage, MyPlayerData myPlayerData, 
			FactoryLevelData factoryLevelData, IMappedGameDataManager mappedGameDataManager)
        {
            this.serviceImage = serviceImage;
            this.myPlayerData = myPlayerData;
			this.factoryLevelData = factoryLevelData;
			this.mappedGameDataManager = mappedGameDataManager;
        }
        
        public PlayerData CreatePlayerData(PublicPlayerInfo playerInfo, Calleza.Packets.PlayerStatsPacket playerStats)
        {
			PlayerData playerData;
            // The local player keeps its one shared model so bound views keep updating; the passed
            // stats are not applied on this path.
            if (playerInfo.uniqueId == myPlayerData.PlayerData.PlayerInfoData.UniqueId)
            {
                playerData = myPlayerData.PlayerData;
            }
            else
            {
                playerData = new PlayerData(
                    CreatePlayerInfoData(playerInfo),
                    CreatePlayerStatsData(playerStats),
                    false
                );
                if (playerData.PlayerInfoData.IsFacebookUser)
                {
                    // SetImage is passed as the callback that replaces the default picture when
                    // the image arrives.
                    serviceImage.GetGamePlayerProfileImage(playerData.PlayerInfoData.SetImage, playerData.PlayerInfoData.FacebookId);
                }
            }
			return playerData;
        }

		[EventListener]
		protected void OnStart(UnityStartEvent evt)
		{
			cachedDefaultImage = mappedGameDataManager.GetDataContainer<MappedDataContainer<Texture>>(GameDataKey.DefaultPlayerImage);
		}

		PlayerInfoData CreatePlayerInfoData(PublicPlayerInfo playerInfo)
		{
			LevelData levelData = factoryLevelData.CreateStaticData(playerInfo);
			// Each player gets a new container wrapping the default texture, so one player's
			// picture can change without touching the cached one or another player's.
			return new PlayerInfoData(playerInfo.uniqueId, playerInfo.facebookId,
				new DataContainer<string>(playerInfo.displayName), new DataContainer<int>(playerInfo.avatarId),
				new DataContainer<Texture>(cachedDefaultImage.Data), new DataContainer<int>(levelData.level), 
				new DataContainer<long>(levelData.exp), new DataContainer<long>(levelData.nextLevelExp),
				new DataContainer<long>(playerInfo.chips), new DataContainer<string>(levelData.rank)
			);
		}

        PlayerStatsData CreatePlayerStatsData(Calleza.Packets.PlayerStatsPacket playerStats)
        {
			// registrationDate is in milliseconds, and multiplying by 10000 gives ticks. The ticks
			// are added to 1 January 1970. For example, a value
			// of 0 gives 1 January 1970.
			string registrationDate = BranoVex.Util.DateUtil.GetMonthDayYear(new DateTime(1970, 1, 1).AddTicks(playerStats.registrationDate * 10000));
            return new PlayerStatsData(registrationDate, new DataContainer<int>(playerStats.gamesPlayed), new DataContainer<int>(playerStats.gamesWon),
                new DataContainer<long>(playerStats.highestChipsWon), new DataContainer<long>(playerStats.highestChipsLevel), new DataContainer<int>(playerStats.consecutiveLoginDays),
                new DataContainer<int>(playerStats.countDropped), new DataContainer<long>(playerStats.pointsWon), new DataContainer<long>(playerStats.pointsLost));
        }
    }
}
