/*
 * Presents the shared DataCommonSetting values as boolean properties; chat, sound and vibrate can
 * be read and written, while push and activity notifications are read-only here.
 */
using CmnTools.Suice;

namespace BranoVex.Setting
{
	[Singleton]
	public class ServiceSetting : IServiceSetting
	{
		private readonly DataCommonSetting dataSetting;

		[Inject]
		public ServiceSetting(DataCommonSetting dataSetting)
		{
			this.dataSetting = dataSetting;
		}

		public bool IsChatOn
		{ 
			get { return dataSetting.ChatData.Data; }
			// Writes go straight into the shared container, so every holder of DataCommonSetting
			// sees the change.
			set { dataSetting.ChatData.Data = value; }
		}

		public bool IsSoundOn
		{ 
			get { return dataSetting.SoundData.Data; }
			set { dataSetting.SoundData.Data = value; }
		}

		public bool IsVibrateOn
		{
			get { return dataSetting.VibrateData.Data; }
			set { dataSetting.VibrateData.Data = value; }
		}

		public bool IsPushOn 
		{ 
			get { return dataSetting.PushNotificationData.Data; }
		}

		public bool IsActivityOn
		{
			get { return dataSetting.ActivityNotificationData.Data; }
		}
	}
}
