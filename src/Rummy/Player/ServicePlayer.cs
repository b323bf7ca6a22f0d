/*
 * Keeps the local player's data in step with the server and the login state, and offers simple
 * read and add operations on it. Packet listeners copy server values into the injected
 * MyPlayerData: a player-info packet replaces profile, stats, level data built by FactoryLevelData
 * and premium currency in one call, while a chips packet overwrites the chip count. Event
 * listeners copy Facebook user info in after a Facebook login and reset it on logout. The public
 * methods read or increment the same containers, so their results reflect whichever update ran
 * last.
 */
using CmnTools.Suice;
using Calleza.Packets;
using BranoVex.Auth.Event;
using BranoVex.EventDispatcher;
using BranoVex.Network.Packets;
using BranoVex.Player;
using BranoVex.SocialPlatforms.Facebook.Event;
using Rummy.Config;
using Rummy.Player.Model;
using UnityEngine;

namespace Rummy.Player
{
    [Singleton]
    public class ServicePlayer : IPlayerService
    {
        private readonly MyPlayerData myPlayerData;
        private readonly FactoryLevelData levelDataFactory;

        [Inject]
        public ServicePlayer(MyPlayerData myPlayerData,
                             FactoryLevelData levelDataFactory)
        {
            this.myPlayerData = myPlayerData;
            this.levelDataFactory = levelDataFactory;
        }

        //Listeners
        [PacketListener]
        private void OnExpUpdate(SM_EXP_UPDATED expUpdate)
        {
        }

        [PacketListener]
        private void OnChipsUpdated(SM_CHIPS_UPDATED packet)
        {
            // Sets the absolute value from the server, replacing any local change made through
            // AddChips.
            myPlayerData.PlayerData.PlayerInfoData.Chips.Data = packet.chips;
        }

        [PacketListener]
        private void OnReceivePlayerInfo(SM_PLAYER_INFO playerInfoPacket)
        {
            // Level data is built from the same playerInfo section passed alongside it, so profile
            // and level come from one packet.
            myPlayerData.UpdatePlayerData(playerInfoPacket.playerInfo,
                                          playerInfoPacket.playerStats,
                                          levelDataFactory.CreateStaticData(playerInfoPacket.playerInfo),
                                          playerInfoPacket.premiumCurrency);
        }

        [EventListener]
        private void OnLoggedIntoFacebook(EventFacebookLoginSuccess loginFacebookSuccess)
        {
            myPlayerData.UpdateFacebookInfo(loginFacebookSuccess.LoggedInUserInfo);
        }

        [EventListener]
        private void OnLogout(EventLoggedOut loggedOut)
        {
            myPlayerData.ResetFacebookInfo();
        }

        //Public methods
        public void AddPremiumCurrency(int currency)
        {
            // Adds to the current value in place; a negative amount lowers the total.
            myPlayerData.Gold.Data += currency;
        }

        public void AddChips(int amount)
        {
            myPlayerData.PlayerData.PlayerInfoData.Chips.Data += amount;
        }

        public long GetPlayerChips()
        {
            return myPlayerData.PlayerData.PlayerInfoData.Chips.Data;
        }

        public int GetGamesPlayed()
        {
            return myPlayerData.PlayerData.StatsData.GamesPlayed.Data;
        }

        public int GetGamesWon()
        {
            return myPlayerData.PlayerData.StatsData.GamesWon.Data;
        }

        public bool IsFBConnected()
        {
            // Delegates to PlayerInfoData.IsFacebookUser, which is true only for a nonzero
            // FacebookId.
            return myPlayerData.PlayerData.PlayerInfoData.IsFacebookUser;
        }
    }
}
