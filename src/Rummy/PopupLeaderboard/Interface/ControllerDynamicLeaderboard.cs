/*
 * Controls one leaderboard row. Its labels and sprites are looked up from the row's view and
 * cached on first use. The local player's row takes its picture and name from MyPlayerData and
 * uses its own bar sprite. Other rows load the profile picture by Facebook id through the image
 * service, and the bar sprite alternates with rank parity.
 */
using Calleza.Packets;
using BranoVex.Image;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupLeaderboard;
using BranoVex.Interface.Element;
using System;
using BranoVex.Util.Precondition;
using Rummy.Player.Model;
using Rummy.Interface.Views;
using UnityEngine;

namespace Rummy.PopupLeaderboard.Interface
{
    public class ControllerDynamicLeaderboard : ControllerCommonDynamicLeaderboard
    {
        private readonly MyPlayerData myPlayerData;

        private IElementLabel winning;
        private IElementSprite background;

        public ControllerDynamicLeaderboard(IGuiService guiService, GuiView view, IServiceImage serviceImage, MyPlayerData myPlayerData)
            : base(guiService, view, serviceImage)
        {
            this.myPlayerData = myPlayerData;
        }

        private IElementLabel Winning
        {
            // Looked up once and cached, because a pooled row keeps the same view.
            get { return winning ?? (winning = View.GetElement<IElementLabel>(ElementsDynamicViewLeaderboardItem.ElementLabelWinning)); }
        }

        private IElementSprite Background
        {
            get { return background ?? (background = View.GetElement<IElementSprite>(ElementsDynamicViewLeaderboardItem.ElementSpriteBar)); }
        }

        protected override void OnUpdateMyEntry()
        {
            Image.SetGameData(myPlayerData.PlayerData.PlayerInfoData.Image);
            DisplayName.SetGameData(myPlayerData.PlayerData.PlayerInfoData.DisplayName);
            // The player's own row gets a bar sprite that no other row uses.
            Background.SetSpriteName("bars_list_1");
        }

        protected override void OnUpdateEntry(int rank, LeaderboardEntry entry)
        {
        	// The texture arrives through a callback, so the picture may show up after the rest of
        	// the row.
        	ServiceImage.GetGamePlayerProfileImage(_texture => {
               Image.SetTexture(_texture);
            }, entry.facebookId);
            // Even ranks get bars_list_3 and odd ranks get bars_list_2. Rank 4 gives bars_list_3
            // and rank 5 gives bars_list_2.
            Background.SetSpriteName(rank % 2 == 0 ? "bars_list_3" : "bars_list_2");
        }

        /// <summary>
        /// These element ids let the base find the point, name, rank and image elements.
        /// </summary>
        protected override Enum EnumPoint() { return ElementsDynamicViewLeaderboardItem.ElementLabelMoneyWon; }
        protected override Enum EnumDisplayName() { return ElementsDynamicViewLeaderboardItem.ElementLabelPlayerName; }
        protected override Enum EnumRank() { return ElementsDynamicViewLeaderboardItem.ElementLabelRank; }
        protected override Enum EnumImage() { return ElementsDynamicViewLeaderboardItem.ElementImage; }
    }
}
