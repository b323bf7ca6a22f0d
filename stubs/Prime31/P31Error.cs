// Stand-in for Prime31's P31Error: the error a plug-in reports (only the message is read).
namespace Prime31
{
	public class P31Error
	{
		public string message { get; set; }

		public override string ToString()
		{
			return message;
		}
	}
}
