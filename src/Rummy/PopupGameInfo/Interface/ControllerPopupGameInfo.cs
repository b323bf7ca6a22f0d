/*
 * Fills and shows a singleton popup with details of the table the player has just joined. When an
 * EventTableJoined arrives, UpdateTableInfo passes the label and layout changes to
 * GuiService.ExecuteWhenPopupIsEnabled. ShowGameInfoFor then opens the popup and schedules its own
 * close on the UnityTaskManager. SetupInterface subscribes the hand id, game id and pool prize
 * labels to update events on the shared RummyGameData, and also hooks the table controller's
 * disabled event so the popup closes along with the table. No element is cached; every property
 * looks it up again from View when read.
 */
using System;
using CmnTools.Suice;
using BranoVex.Interface;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using Rummy.GameState.Model;
using Rummy.GameTable.Event;
using Rummy.GameTable.Interface;
using Rummy.GameTable.Model;
using Rummy.Interface;
using Rummy.Interface.Views;
using Rummy.Util;
using BranoVex.Data;
using BranoVex.Util.Extension;
using BranoVex.Localization;
using BranoVex.EventDispatcher;
using UnityEngine;

namespace Rummy.PopupGameInfo.Interface
{
    [Singleton]
    public class ControllerPopupGameInfo : GuiPopupController
    {
        private const string NA = "N/A";

        /// <summary>
        /// Shared game data whose HandId, GameId and PoolPrize update events feed three of the
        /// labels; the subscriptions are made in SetupInterface.
        /// </summary>
        private readonly RummyGameData gameData;
        /// <summary>
        /// Runs the delayed close that ShowGameInfoFor schedules after the popup opens.
        /// </summary>
        private readonly UnityTaskManager taskManager;
        /// <summary>
        /// Used only to register a callback for when the game table is disabled.
        /// </summary>
        private readonly ControllerGameTable controllerGameTable;

        [Inject]
        public ControllerPopupGameInfo(
            IGuiService guiService,
            UnityTaskManager taskManager,
            RummyGameData gameData,
            ControllerGameTable controllerGameTable
        ) : base(guiService)
        {
            this.gameData = gameData;
            this.taskManager = taskManager;
            this.controllerGameTable = controllerGameTable;
        }

        /// <summary>
        /// Like every element property below, this resolves the element through View.GetElement on
        /// each read instead of storing it.
        /// </summary>
        private IElementLabel LabelTime
        {
            get
            {
                return View.GetElement<IElementLabel>(ElementsViewPopupGameInfo.ElementLabelTime);
            }
        }

        private IElementLabel LabelHandId
        {
            get
            {
                return View.GetElement<IElementLabel>(ElementsViewPopupGameInfo.ElementLabelHandId);
            }
        }

        private IElementLabel LabelGameId
        {
            get
            {
                return View.GetElement<IElementLabel>(ElementsViewPopupGameInfo.ElementLabelGameId);
            }
        }

        private IElementLabel LabelVariant
        {
            get
            {
                return View.GetElement<IElementLabel>(ElementsViewPopupGameInfo.ElementLabelVariant);
            }
        }

        private IElementLabel LabelGameType
        {
            get
            {
                return View.GetElement<IElementLabel>(ElementsViewPopupGameInfo.ElementLabelGameType);
            }
        }

        private IElementLabel LabelPoolPrize
        {
            get
            {
                return View.GetElement<IElementLabel>(ElementsViewPopupGameInfo.ElementLabelPrizeAmount);
            }
        }
        private IElementLabel LabelNoOfDeck
        {
            get
            {
                return View.GetElement<IElementLabel>(ElementsViewPopupGameInfo.ElementLabelNoOfDeck);
            }
        }
        private IElementLabel LabelTableCost
        {
            get
            {
                return View.GetElement<IElementLabel>(ElementsViewPopupGameInfo.ElementLabelTableCost);
            }
        }
        
        private IElementLabel LabelTableName
        {
            get
            {
                return View.GetElement<IElementLabel>(ElementsViewPopupGameInfo.ElementLabelTableName);
            }
        }
        
        private IElementLabel LabelPointValue
        {
            get
            {
                return View.GetElement<IElementLabel>(ElementsViewPopupGameInfo.ElementLabelPointValue);
            }
        }
        private IElementLabel LabelDropFirst
        {
            get
            {
                return View.GetElement<IElementLabel>(ElementsViewPopupGameInfo.ElementLabelDropFirst);
            }
        }
        
        /// <summary>
        /// Resized by the two layout methods: 1100 by 940 for pool tables and 1100 by 800 for
        /// points tables.
        /// </summary>
        private IElementSprite SpriteBackground
        {
            get
            {
                return View.GetElement<IElementSprite>(ElementsViewPopupGameInfo.ElementSpriteBackground);
            }
        }

        /// <summary>
        /// Container of the info labels. Its local Y is set to 8 in the pool layout and -30 in the
        /// points layout.
        /// </summary>
        private IGuiElement ElementLabels
        {
            get
            {
                return View.GetElement(ElementsViewPopupGameInfo.ElementLabels);
            }
        }

        /// <summary>
        /// This element, the hand id and the prize group are shown only in the pool layout and
        /// hidden in the points layout.
        /// </summary>
        private IGuiElement ElementTableCost
        {
            get
            {
                return View.GetElement(ElementsViewPopupGameInfo.ElementTableCost);
            }
        }

        private IGuiElement ElementGroupPrizeAmount
        {
            get
            {
                return View.GetElement(ElementsViewPopupGameInfo.GroupPrizeAmount);
            }
        }

        private IGuiElement ElementHandId
        {
            get
            {
                return View.GetElement(ElementsViewPopupGameInfo.ElementHandId);
            }
        }

        /// <summary>
        /// The three data handlers take the new long value and write it straight into the matching
        /// label. The table-disabled callback checks Enabled first, so Disable is called only while
        /// the popup is open.
        /// </summary>
        protected override void SetupInterface()
        {
            gameData.HandId.OnUpdatedEvent += HandleHandIdUpdated;
            gameData.GameId.OnUpdatedEvent += HandleGameIdUpdated;
            gameData.PoolPrize.OnUpdatedEvent += HandlePoolPrizeUpdated;

            controllerGameTable.RegisterDisabledEvent(() =>
            {
                if (Enabled)
                {
                    Disable();
                }
            });
        }

        private void HandleGameIdUpdated(long gameId)
        {
            LabelGameId.SetText(gameId);
        }

        private void HandleHandIdUpdated(long handId)
        {
            LabelHandId.SetText(handId);
        }

        private void HandlePoolPrizeUpdated(long poolPrize)
        {
            LabelPoolPrize.SetText(poolPrize);
        }

        /// <summary>
        /// Both the tint behind the popup and the cancel button close it through OnClickCancel.
        /// </summary>
        protected override void RegisterClickHandler()
        {
            View.GetElement<IElementButton>(ElementsViewPopupGameInfo.ElementButtonTint)
                .Register(OnClickCancel);
            View.GetElement<IElementButton>(ElementsViewPopupGameInfo.ElementButtonCancel)
                .Register(OnClickCancel);
        }

        /// <summary>
        /// The labels are filled first, and the popup is then opened for 3000 before it closes
        /// itself.
        /// </summary>
        [EventListener]
        private void HandleOnTableJoined(EventTableJoined evt)
        {
            UpdateTableInfo(evt.TableData);
            ShowGameInfoFor(3000);
        }

        /// <summary>
        /// Opens this popup and, inside the open callback, schedules OnClickCancel(null) after the
        /// given delay, so the popup dismisses itself without player input.
        /// </summary>
        private void ShowGameInfoFor(long milliseconds = 3000)
        {
            GuiService.OpenPopup<ControllerPopupGameInfo>(c =>
            {
                taskManager.AddTask(() => OnClickCancel(null), milliseconds, false);
            });
        }
        
        /// <summary>
        /// The table cost shown is the point value times 100; for example, a pointRummyValue of 5
        /// shows 500.
        /// </summary>
        private void ShowPoolLayout(int pointValue)
        {
            LabelTableCost.SetText(pointValue * 100);

            ElementTableCost.SetActive(true);
            ElementHandId.SetActive(true);
            ElementGroupPrizeAmount.SetActive(true);
            ElementLabels.SetLocalPositionY(8f);

            SpriteBackground.SetDimension(1100, 940);
        }

        /// <summary>
        /// Points tables hide the hand id, table cost and prize group, lower the label block and
        /// use the shorter background.
        /// </summary>
        private void ShowPointsLayout()
        {
            ElementHandId.SetActive(false);
            ElementTableCost.SetActive(false);
            ElementGroupPrizeAmount.SetActive(false);
            ElementLabels.SetLocalPositionY(-30f);
            
            SpriteBackground.SetDimension(1100, 800);
        }

        private void UpdateTableInfo(TableData tableData)
        {
            GuiService.ExecuteWhenPopupIsEnabled<ControllerPopupGameInfo>(() =>
            {
                // Every game type except POINT is treated as a pool table.
                if (tableData.Config.gameType != GameType.POINT)
                {
                    ShowPoolLayout(tableData.Config.pointRummyValue);
                    // The drop text gets 20, 40, 80 for POOL_101 and 25, 50, 80 for every other
                    // non-POINT type.
                    LabelDropFirst.SetGameDataText(tableData.Config.gameType == GameType.POOL_101
                        ? GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_Drop, 20, 40, 80)
                        : GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_Drop, 25, 50, 80));
                }
                else
                {
                    ShowPointsLayout();
                    // POINT tables use the same 20, 40, 80 drop arguments as POOL_101.
                    LabelDropFirst.SetGameDataText(GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_Drop, 20, 40, 80));
                }

                LabelTableName.SetText(tableData.Name);
                LabelGameType.SetText(tableData.Config.gameType);
                // GetVariant throws for any variant other than THIRTEEN_CARD. The throw ends this
                // callback, so the time and point value labels after it are not set.
                LabelVariant.SetGameDataText(GetVariant(tableData.Config.gameVariant));
                // turnTime goes through ConvertMsToSeconds before formatting, and 0 is passed as
                // the second format argument.
                LabelTime.SetGameDataText(GameDataKeyHelper.ToLocalizationText(GameDataKey.GameInfo_TurnTime_Message, tableData.Config.turnTime.ConvertMsToSeconds(), 0));
                LabelPointValue.SetGameDataText(GameDataKeyHelper.ToLocalizationText(GameDataKey.GameInfo_PointValue_Message, tableData.Config.pointRummyValue));
            });
        }

        /// <summary>
        /// Maps a variant to its localized text. THIRTEEN_CARD is the only variant with an entry.
        /// </summary>
        private LocalizationText GetVariant(GameVariant variant)
        {
            switch (variant)
            {
                case GameVariant.THIRTEEN_CARD:
                    return GameDataKeyHelper.ToLocalizationText(GameDataKey.GameInfo_Variant_13Cards_Message);
                default:
                    throw new Exception("Variant not recognized");
            }
        }

        /// <summary>
        /// Tells the GUI service which scene view backs this popup.
        /// </summary>
        public override Enum GetViewName()
        {
            return SceneNames.ViewPopupGameInfo;
        }
    }
}
