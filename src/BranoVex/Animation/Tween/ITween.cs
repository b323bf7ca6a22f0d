/*
 * Start launches a configured tween and returns its IActiveTween handle.
 */
namespace BranoVex.Animation.Tween
{
	public interface ITween
	{
		IActiveTween Start();
	}
}
