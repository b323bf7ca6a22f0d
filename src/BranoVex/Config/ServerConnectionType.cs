/*
 * Three server targets; LOCAL_TEST is 0, the default when unset.
 */
namespace BranoVex.Config
{
	public enum ServerConnectionType
	{
		LOCAL_TEST,
		DEV,
		PROD
	}
}
