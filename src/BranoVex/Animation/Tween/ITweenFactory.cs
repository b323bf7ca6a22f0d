/*
 * CreateTween begins a chain for one object; parent is optional and defaults to null.
 */
using UnityEngine;
namespace BranoVex.Animation.Tween
{
	public interface ITweenFactory
	{
		ITweenActions CreateTween(GameObject objectToTween, float tweenTimeSeconds, TweenObject parent = null);
	}
}
