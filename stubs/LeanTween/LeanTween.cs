// Stand-in for LeanTween: tweens of position, rotation, scale and plain values. A hidden "~LeanTween"
// object (DontDestroyOnLoad, made on first use) advances every tween each frame by Time.deltaTime and
// calls its update and complete callbacks; cancel drops tweens before they end.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All tweens share one static list. Update walks a copy of it, so a callback may cancel or start
/// tweens mid-pass. Remove clears toggle, so a tween cancelled by an earlier tween's callback is
/// skipped for the rest of that pass. Push makes the runner again if Unity has destroyed it.
/// </summary>
public class LeanTween : MonoBehaviour
{
	private static readonly List<LTDescr> tweens = new List<LTDescr>();
	private static LeanTween runner;

	public static void cancel(GameObject gameObject)
	{
		Transform trans = gameObject.transform;
		foreach (LTDescr tween in tweens.FindAll(t => t.trans == trans))
		{
			Remove(tween);
		}
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		return Push(new LTDescr(gameObject.transform, LTDescr.TweenAction.Move, to, time));
	}

	public static LTDescr moveX(GameObject gameObject, float to, float time)
	{
		return Push(new LTDescr(gameObject.transform, LTDescr.TweenAction.MoveX, new Vector3(to, 0f, 0f), time));
	}

	public static LTDescr moveY(GameObject gameObject, float to, float time)
	{
		return Push(new LTDescr(gameObject.transform, LTDescr.TweenAction.MoveY, new Vector3(to, 0f, 0f), time));
	}

	public static LTDescr moveZ(GameObject gameObject, float to, float time)
	{
		return Push(new LTDescr(gameObject.transform, LTDescr.TweenAction.MoveZ, new Vector3(to, 0f, 0f), time));
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		return Push(new LTDescr(gameObject.transform, LTDescr.TweenAction.MoveLocal, to, time));
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		return Push(new LTDescr(gameObject.transform, LTDescr.TweenAction.MoveLocalX, new Vector3(to, 0f, 0f), time));
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		return Push(new LTDescr(gameObject.transform, LTDescr.TweenAction.MoveLocalY, new Vector3(to, 0f, 0f), time));
	}

	public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
	{
		return Push(new LTDescr(gameObject.transform, LTDescr.TweenAction.MoveLocalZ, new Vector3(to, 0f, 0f), time));
	}

	public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
	{
		return Push(new LTDescr(gameObject.transform, LTDescr.TweenAction.Rotate, to, time));
	}

	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
	{
		return Push(new LTDescr(gameObject.transform, LTDescr.TweenAction.RotateLocal, to, time));
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		return Push(new LTDescr(gameObject.transform, LTDescr.TweenAction.Scale, to, time));
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Push(new LTDescr(gameObject.transform, callOnUpdate, from, to, time));
	}

	internal static void Remove(LTDescr tween)
	{
		tween.toggle = false;
		tweens.Remove(tween);
	}

	private static LTDescr Push(LTDescr tween)
	{
		if (runner == null)
		{
			var go = new GameObject("~LeanTween");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTween>();
		}
		tweens.Add(tween);
		return tween;
	}

	private void Update()
	{
		float dt = Time.deltaTime;
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (tween.toggle && tween.Advance(dt))
			{
				Remove(tween);
			}
		}
	}
}
