/*
 * Exposes a started tween's paused, running and finished state, seconds left and target object,
 * with pause, resume, destroy and reset controls.
 */
using UnityEngine;
namespace BranoVex.Animation.Tween
{
	public interface IActiveTween
	{
		bool IsPaused
		{
			get;
		}

		bool IsTweening
		{
			get;
		}

		bool IsFinished
		{
			get;
		}

		float TweenSecondsLeft
		{
			get;
		}

		GameObject ObjectToTween
		{
			get;
		}

		void Pause();
		void Resume();
		void Destroy();
		void Reset();
	}
}
