/*
 * Bound to ServiceLogin; login state flags plus AuthType, with separate guest and Facebook login
 * calls and one logout.
 */
using CmnTools.Suice;
namespace BranoVex.Auth
{
	[ImplementedBy(typeof(ServiceLogin))]
	public interface IServiceLogin
	{
		bool IsLoggedIn
		{
			get;
		}

		bool IsGuestLogin
		{
			get;
		}

		bool IsFacebookLogin
		{
			get;
		}

		AuthenticationType AuthType
		{
			get;
		}

		void LoginGuest();
		void LoginFacebook();
		void Logout();
	}
}
