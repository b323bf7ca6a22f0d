/*
 * Declares a factory that builds a PlayerData from a PublicPlayerInfo and a PlayerStatsPacket;
 * FactoryPlayerData is named as its implementation.
 */
using CmnTools.Suice;
using Calleza.Packets;
using Rummy.Player.Model;

namespace Rummy.Player {
	[ImplementedBy(typeof (FactoryPlayerData))]
	public interface IFactoryPlayerData {
		PlayerData CreatePlayerData(PublicPlayerInfo playerInfo, PlayerStatsPacket playerStats);
	}
}
