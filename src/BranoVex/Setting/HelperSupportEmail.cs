/*
 * Opens the device's mail client with a support message. EmailSupport builds a body of a prompt,
 * blank lines and a marked block holding the device's unique id, name and model. Email then puts
 * the fixed address, escaped subject and escaped body into a mailto URI and passes it to
 * Application.OpenURL.
 */
using System.Text;
using CmnTools.Suice;
using BranoVex.Util.Extension;
using UnityEngine;

namespace BranoVex.Setting
{
	[Singleton]
	public class HelperSupportEmail
	{
		/// <summary>
		/// The subject and the body are both URL-escaped before they go into
		/// the mailto URI.
		/// </summary>
		const string ADDRESS = "support@cardgame-help.example";
		const string DEVICE_NAME = "Device Name:";
		const string DEVICE_ID = "Device Id:";
		const string DEVICE_MODEL = "Device Model:";
		const string SUBJECT = "Rummy Pro Mobile Support";
		const string TEXT = "How can we help?";

		/// <summary>
		/// Lines that mark off the device details block in the body.
		/// </summary>
		const string START_DO_NOT_MODIFY = "==== DO NOT MODIFY BELOW =======";
		const string END_DO_NOT_MODIFY = "================================";

		[Inject]
		public HelperSupportEmail()
		{

		}

		private string DeviceName
		{
			get
			{
				return SystemInfo.deviceName;
			}
		}

		private string DeviceModel
		{
			get
			{
				return SystemInfo.deviceModel;
			}
		}

		private string DeviceId
		{
			get
			{
				return SystemInfo.deviceUniqueIdentifier;
			}
		}

		public void EmailSupport()
		{
			// The body is the prompt, three line breaks, the start marker, one "label value" line
			// each for id, name and model, then the end marker.
			string body = new StringBuilder().Append(TEXT).AppendLine()
											.AppendLine()
											.AppendLine()
											.Append(START_DO_NOT_MODIFY).AppendLine()
											.AppendFormat("{0} {1}", DEVICE_ID, DeviceId).AppendLine()
											.AppendFormat("{0} {1}", DEVICE_NAME, DeviceName).AppendLine()
											.AppendFormat("{0} {1}", DEVICE_MODEL, DeviceModel).AppendLine()
											.Append(END_DO_NOT_MODIFY).ToString();
			Email(body);
		}

		private void Email(string body)
		{				
			string uri = new StringBuilder().AppendFormat("mailto:{0}?subject={1}&body={2}", ADDRESS, SUBJECT.EscapeURL(), body.EscapeURL()).ToString();         
			Application.OpenURL(uri);
		}
	}
}
