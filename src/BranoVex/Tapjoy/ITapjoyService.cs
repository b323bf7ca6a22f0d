/*
 * Shows offer walls and ads, takes the user id as an object, and raises OnAdsViewUpdated with a
 * bool.
 */
using System;

namespace BranoVex.Tapjoy
{
    public interface ITapjoyService
    {
        event Action<bool> OnAdsViewUpdated;

        void SetTapjoyUserId(object userId);

        void ShowOfferWall();

        void ShowAdvertisement();
    }
}
