/*
 * Fluent builder for what a tween animates: each call returns ITweenActions so calls chain, and
 * since it also extends ITweenOptions and ITween, a chain can continue with options and end with
 * Start.
 */
using System;
using UnityEngine;
namespace BranoVex.Animation.Tween
{
	public interface ITweenActions : ITween, ITweenOptions
	{
		ITweenActions OverrideActiveTweens();
		ITweenActions TweenToGlobalTransform(Transform targetTransform);
		ITweenActions TweenToLocalTransform(Transform transformToTween);
		ITweenActions TweenLocalX(float xPos);
		ITweenActions TweenLocalY(float yPos);
		ITweenActions TweenLocalZ(float zPos);
		ITweenActions TweenLocalPosition(Vector3 position);
		ITweenActions TweenX(float xPos);
		ITweenActions TweenY(float yPos);
		ITweenActions TweenZ(float zPos);
		ITweenActions Tween(Vector3 position);
		ITweenActions TweenScale(Vector3 targetScale);
		/// <summary>
		/// Unlike the position and scale calls, this one takes explicit start and end floats plus
		/// an Action&lt;float&gt; callback.
		/// </summary>
		ITweenActions TweenValue(float startValue, float endValue, Action<float> updateValueCallback);
	}
}
