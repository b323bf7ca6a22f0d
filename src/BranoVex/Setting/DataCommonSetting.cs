/*
 * Singleton holding five on/off settings as DataContainer<bool> values, each starting true;
 * ServiceSetting reads and writes them through boolean properties.
 */
using CmnTools.Suice;
using BranoVex.Data;

namespace BranoVex.Setting
{
	[Singleton]
	public class DataCommonSetting
	{
		public DataContainer<bool> ChatData;
		public DataContainer<bool> SoundData; 		  		
		public DataContainer<bool> VibrateData;

		public DataContainer<bool> PushNotificationData;
		public DataContainer<bool> ActivityNotificationData;

		[Inject]
		public DataCommonSetting()
		{
			ChatData = new DataContainer<bool>(true);
			SoundData = new DataContainer<bool>(true); 		  		
			VibrateData = new DataContainer<bool>(true);
			PushNotificationData = new DataContainer<bool>(true);
			ActivityNotificationData = new DataContainer<bool>(true);
		}
	}
}
