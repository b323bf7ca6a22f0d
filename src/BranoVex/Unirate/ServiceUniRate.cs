/*
 * Decides when to ask the player to rate the app. Initialize creates the configured UniRate prefab
 * as a persistent object when rating is enabled in config. Each move from a game back to the lobby
 * advances a ShowInterval counter with interval INTERVAL_RATINGS, and the rating popup opens only
 * when both that interval and UniRate allow it. OpenRatePage and RemindLater broadcast EventRate
 * with whether the player chose to rate and how many times the popup was shown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CmnTools.Suice;
using BranoVex.Analytics.Events;
using BranoVex.Config;
using BranoVex.EventDispatcher;
using BranoVex.GameState.Event;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupRating;
using BranoVex.Rank.Event;
using BranoVex.Rate;
using BranoVex.Util;
using UnityEngine;

namespace BranoVex.Unirate
{
    [Singleton]
	public class ServiceUniRate : InitializeDependency , IServiceRate
	{
		public const int INTERVAL_RATINGS = 3;

		private readonly IGuiService guiService;
		private readonly BranoVexConfig config;
		private readonly GlobalEventDispatcher eventDispatcher;
		/// <summary>
		/// Counts popups shown since this service was created; it is not saved.
		/// </summary>
		private int showCount;

		private readonly ShowInterval intervalRatings = new ShowInterval("PlayerPref_Ratings", INTERVAL_RATINGS);

		[Inject]
		public ServiceUniRate(BranoVexConfig config, IGuiService guiService, GlobalEventDispatcher eventDispatcher)
		{
			this.config = config;
			this.guiService = guiService;
			this.eventDispatcher = eventDispatcher;
		}

		public void Initialize()
		{
			if(config.UniRateConfig.Enabled)
			{
				UnityHelper.InstantateDoNotDestroyObj(config.UniRateConfig.UniRatePrefab);
			}
		}

		[EventListener]
		private void OnGameStateUpdated(EventGameStateUpdated evt)
		{
			if(evt.IsFromGameToLobby())
			{			
				// The counter is advanced before the check, so the current transition counts
				// toward the interval.
				intervalRatings.IncrementCount();
				if (ShouldShow ()) 
				{						
					Show();
				}							
			}
		}

		private void Show()
		{
			++showCount;
			// Updates UniRate's lastReminded time when the popup opens; RemindLater sets it again.
			UniRate.Instance.lastReminded = DateTime.Now;
			guiService.OpenPopup<ControllerCommonPopupRating>();
		}

		private bool ShouldShow()
		{
			return intervalRatings.ShouldShow() && UniRate.Instance.ShouldPromptForRating();
		}

		public void OpenRatePage()
		{
			eventDispatcher.BroadcastEvent(new EventRate(true, showCount));
			UniRate.Instance.OpenRatePage();
		}

		public void RemindLater()
		{
			eventDispatcher.BroadcastEvent(new EventRate(false, showCount));
			UniRate.Instance.lastReminded = DateTime.Now;
		}
	}
}
