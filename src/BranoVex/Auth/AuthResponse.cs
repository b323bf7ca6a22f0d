/*
 * Three outcomes; SUCCESS is 0 and so the enum's default value.
 */
namespace BranoVex.Auth
{
	public enum AuthResponse
	{
		SUCCESS,
		FAILED,
		ERROR
	}
}
