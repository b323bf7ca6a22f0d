/*
 * Bound to ServiceDailyReward; pairs a collect call with the next collect time, held in a
 * DataContainer<DateTime>.
 */
using System;
using CmnTools.Suice;
using BranoVex.Data;
namespace BranoVex.DailyReward
{
	[ImplementedBy(typeof(ServiceDailyReward))]
	public interface IServiceDailyReward
	{
		DataContainer<DateTime> NextTreasureCollectTime
		{
			get;
		}

		void CollectTreasureReward();
	}
}
