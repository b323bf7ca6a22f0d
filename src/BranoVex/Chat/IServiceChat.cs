/*
 * Bound to ServiceChat; AddPDM takes any number of strings through params, including none.
 */
using CmnTools.Suice;
namespace BranoVex.Chat
{
	[ImplementedBy(typeof(ServiceChat))]
	public interface IServiceChat
	{
		bool IsChatOn
		{
			get;
		}

		string[] PDMs
		{
			get;
		}

		void SendMessage(string text);
		string GetPlayerName(byte seatId);
		void AddPDM(params string[] pdms);
	}
}
