/*
 * Bound to ServiceAuth; reports authentication state, authenticates by type, and logs out.
 */
using CmnTools.Suice;
namespace BranoVex.Auth
{
	[ImplementedBy(typeof(ServiceAuth))]
	public interface IServiceAuth
	{
		bool IsAuthenticated
		{
			get;
		}

		void Authenticate(AuthenticationType authType);
		void Logout();
	}
}
