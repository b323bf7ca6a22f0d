/*
 * Three auth states; Authenticated is 0, so it is the default value.
 */
namespace BranoVex.Auth
{
	public enum ServiceAuthState
	{
		Authenticated,
		Authenticating,
		WaitingForAuth
	}
}
