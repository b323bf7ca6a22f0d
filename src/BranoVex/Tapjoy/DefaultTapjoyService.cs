/*
 * Tapjoy service where setting the user id, showing the offer wall and showing an advertisement
 * only write a log line. OnAdsViewUpdated is not raised here.
 */
using System;
using Toolbox.Util;

namespace BranoVex.Tapjoy
{
    public class DefaultTapjoyService : ITapjoyService
    {
		public event Action<bool> OnAdsViewUpdated;

		#region ITapjoyService implementation

		public void SetTapjoyUserId (object userId)
		{
			Debug.Log("DefaultTapjoyService#SetTapjoyUserId: "+ userId);
		}

		public void ShowOfferWall ()
		{
			Debug.Log("DefaultTapjoyService#ShowOfferWall");
		}

		public void ShowAdvertisement ()
		{
			Debug.Log("DefaultTapjoyService#ShowAdvertisement");
		}

		#endregion
	}

}
