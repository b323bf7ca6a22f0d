/*
 * Single parameterless Initialize hook for implementing types.
 */
namespace CmnTools.Suice
{
	public interface InitializeDependency
	{
		void Initialize();
	}
}
