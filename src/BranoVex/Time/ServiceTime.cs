/*
 * Converts server timestamps to local time using the clock offset taken from SM_INIT.
 */
using CmnTools.Suice;
using System;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Calleza.Packets;

namespace BranoVex.Time
{
	[Singleton]
	public class ServiceTime :IServiceTime
	{
		/// <summary>
		/// Server millis minus local millis. E.g. server 1,000,500 and local 1,000,000 give 500, so
		/// 2,000,500 maps to 2,000,000. Zero until SM_INIT arrives.
		/// </summary>
		private long diffServerTime;

		[Inject]
		public ServiceTime ()
		{
		}

		[PacketListener]
		private void HandleInit (SM_INIT packet) {
			diffServerTime = packet.serverTime - DateUtil.CurrentEpocTimeMillis ();
		}

		public DateTime GetLocalDateTime (long serverTime)
		{
			return DateUtil.GetDateTime (serverTime - diffServerTime);
		}
	}
}
