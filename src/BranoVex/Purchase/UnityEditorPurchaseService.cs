/*
 * Implements IMobilePurchaseService for the Unity editor by only logging the requested product id;
 * no store, receipt or reward code runs.
 */
using CmnTools.Suice;
using BranoVex.Analytics;
using BranoVex.Config;
using BranoVex.GameState;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.InAppPurchase;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Player;
using BranoVex.Util;
using Calleza.Packets;
using BranoVex.Data;
using BranoVex.Interface.Views;

namespace BranoVex.Purchase
{
	public class UnityEditorPurchaseService : IMobilePurchaseService
	{
		public void PurchaseProduct(string productId)
		{
			UnityEngine.Debug.Log("Purchasing product: " + productId);
		}
	}
}
