/*
 * Two login kinds; Device is 0, so it is the default.
 */
namespace BranoVex.Auth
{
	public enum AuthenticationType
	{
		Device,
		Facebook
	}
}
