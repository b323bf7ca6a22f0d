/*
 * Two scopes; NO_SCOPE is 0 and therefore the default Scope.
 */
namespace CmnTools.Suice
{
	public enum Scope
	{
		NO_SCOPE,
		SINGLETON
	}
}
