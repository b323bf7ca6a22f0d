/*
 * Start, completion, loop and delay settings; every setter returns ITweenOptions for chaining,
 * while CreateChildTween takes its own duration and returns ITweenActions.
 */
using System;
namespace BranoVex.Animation.Tween
{
	public interface ITweenOptions : ITween
	{
		ITweenOptions AddCompletionHandlerAction(Action action);
		ITweenOptions SetActionOnStart(Action action);
		ITweenOptions SetLoopCount(int count);
		ITweenOptions SetDestroyOnComplete();
		ITweenOptions SetDisableOnComplete();
		ITweenOptions SetEnableOnStart();
		ITweenOptions SetStartDelay(float startDelaySeconds);
		ITweenOptions SetLoopPingLong();
		ITweenActions CreateChildTween(float tweenTimeSeconds);
	}
}
