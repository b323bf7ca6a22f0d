// Stand-in for LeanTween's LTDescr: one tween (target, end value, time, delay, loops, callbacks) and its
// fluent setters. LeanTween advances it every frame; passed reaches time when it ends.
using System;
using UnityEngine;

/// <summary>
/// Each frame Advance first spends any delay, then does nothing while pause has set direction to 0,
/// then on its first moving frame reads the start from the Transform (value tweens get theirs from
/// the constructor). Apply places the target linearly between start and end at passed/time, with
/// single-axis moves using only the x of the end. At the end a Once tween, or one on its last loop,
/// runs its callbacks and may destroy its object; Clamp restarts at 0, PingPong reverses, and a
/// count of -1 never runs out.
/// </summary>
public class LTDescr
{
	internal enum TweenAction
	{
		Move, MoveX, MoveY, MoveZ,
		MoveLocal, MoveLocalX, MoveLocalY, MoveLocalZ,
		Rotate, RotateLocal, Scale, Value
	}

	private enum LoopType
	{
		Once,
		Clamp,
		PingPong
	}

	public float passed;
	public float time;
	public float direction = 1f;
	public Action onComplete;

	internal Transform trans;
	internal bool toggle = true;
	private readonly TweenAction type;
	private Vector3 from;
	private Vector3 to;
	private readonly Action<float> onUpdateFloat;
	private bool hasInitialized;
	private float directionLast = 1f;
	private float delay;
	private int loopCount;
	private LoopType loopType = LoopType.Once;
	private bool destroyOnComplete;
	private Action<object> onCompleteObject;

	internal LTDescr(Transform trans, TweenAction type, Vector3 to, float time)
	{
		this.trans = trans;
		this.type = type;
		this.to = to;
		this.time = time;
	}

	internal LTDescr(Transform trans, Action<float> onUpdate, float from, float to, float time)
		: this(trans, TweenAction.Value, new Vector3(to, 0f, 0f), time)
	{
		onUpdateFloat = onUpdate;
		this.from = new Vector3(from, 0f, 0f);
		hasInitialized = true;
	}

	public LTDescr pause()
	{
		if (direction != 0f)
		{
			directionLast = direction;
			direction = 0f;
		}
		return this;
	}

	public LTDescr resume()
	{
		direction = directionLast;
		return this;
	}

	public LTDescr cancel()
	{
		LeanTween.Remove(this);
		return this;
	}

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setDestroyOnComplete(bool doesDestroy)
	{
		destroyOnComplete = doesDestroy;
		return this;
	}

	public LTDescr setLoopCount(int loopCount)
	{
		this.loopCount = loopCount;
		if (loopType == LoopType.Once)
		{
			loopType = LoopType.Clamp;
		}
		return this;
	}

	public LTDescr setLoopPingPong()
	{
		loopType = LoopType.PingPong;
		if (loopCount == 0)
		{
			loopCount = -1;
		}
		return this;
	}

	public LTDescr setOnComplete(Action<object> onComplete)
	{
		onCompleteObject = onComplete;
		return this;
	}

	/// <summary>Moves the tween on by dt seconds; true once it has ended (or its object is gone).</summary>
	internal bool Advance(float dt)
	{
		if (trans == null)
		{
			return true;
		}
		if (delay > 0f)
		{
			delay -= dt;
			if (delay < 0f)
			{
				delay = 0f;
				passed = 0f;
			}
			return false;
		}
		if (direction == 0f)
		{
			return false;
		}
		if (!hasInitialized)
		{
			hasInitialized = true;
			Init();
		}

		bool finished = false;
		if (direction > 0f && passed + dt > time)
		{
			finished = true;
			passed = time;
		}
		else if (direction < 0f && passed - dt < 0f)
		{
			finished = true;
			passed = 0f;
		}

		Apply(time <= 0f ? 1f : passed / time);

		if (!finished)
		{
			passed += dt * direction;
			return false;
		}
		if (loopType == LoopType.Once || loopCount == 1)
		{
			if (onComplete != null)
			{
				onComplete();
			}
			if (onCompleteObject != null)
			{
				onCompleteObject(null);
			}
			if (destroyOnComplete && trans != null)
			{
				UnityEngine.Object.Destroy(trans.gameObject);
			}
			return true;
		}
		if (loopCount >= 1)
		{
			loopCount--;
		}
		if (loopType == LoopType.PingPong)
		{
			direction = -direction;
		}
		else
		{
			passed = 0f;
		}
		return false;
	}

	private void Init()
	{
		switch (type)
		{
			case TweenAction.Move:
			case TweenAction.MoveX:
			case TweenAction.MoveY:
			case TweenAction.MoveZ:
				from = trans.position;
				break;
			case TweenAction.MoveLocal:
			case TweenAction.MoveLocalX:
			case TweenAction.MoveLocalY:
			case TweenAction.MoveLocalZ:
				from = trans.localPosition;
				break;
			case TweenAction.Scale:
				from = trans.localScale;
				break;
			case TweenAction.Rotate:
				from = trans.eulerAngles;
				to = new Vector3(ClosestRot(from.x, to.x), ClosestRot(from.y, to.y), ClosestRot(from.z, to.z));
				break;
			case TweenAction.RotateLocal:
				from = trans.localEulerAngles;
				to = new Vector3(ClosestRot(from.x, to.x), ClosestRot(from.y, to.y), ClosestRot(from.z, to.z));
				break;
		}
	}

	private void Apply(float ratio)
	{
		Vector3 v = from + (to - from) * ratio;
		Vector3 p;
		switch (type)
		{
			case TweenAction.Move:
				trans.position = v;
				break;
			case TweenAction.MoveX:
				p = trans.position;
				trans.position = new Vector3(v.x, p.y, p.z);
				break;
			case TweenAction.MoveY:
				p = trans.position;
				trans.position = new Vector3(p.x, v.x, p.z);
				break;
			case TweenAction.MoveZ:
				p = trans.position;
				trans.position = new Vector3(p.x, p.y, v.x);
				break;
			case TweenAction.MoveLocal:
				trans.localPosition = v;
				break;
			case TweenAction.MoveLocalX:
				p = trans.localPosition;
				trans.localPosition = new Vector3(v.x, p.y, p.z);
				break;
			case TweenAction.MoveLocalY:
				p = trans.localPosition;
				trans.localPosition = new Vector3(p.x, v.x, p.z);
				break;
			case TweenAction.MoveLocalZ:
				p = trans.localPosition;
				trans.localPosition = new Vector3(p.x, p.y, v.x);
				break;
			case TweenAction.Scale:
				trans.localScale = v;
				break;
			case TweenAction.Rotate:
				trans.eulerAngles = v;
				break;
			case TweenAction.RotateLocal:
				trans.localEulerAngles = v;
				break;
			case TweenAction.Value:
				onUpdateFloat(v.x);
				break;
		}
	}

	/// <summary>The end angle nearest to the start, so a rotation takes the short way round.</summary>
	private static float ClosestRot(float from, float to)
	{
		float minusWhole = to - 360f;
		float plusWhole = to + 360f;
		float toDiff = Math.Abs(to - from);
		float minusDiff = Math.Abs(minusWhole - from);
		float plusDiff = Math.Abs(plusWhole - from);
		if (toDiff < minusDiff && toDiff < plusDiff)
		{
			return to;
		}
		return minusDiff < plusDiff ? minusWhole : plusWhole;
	}
}
