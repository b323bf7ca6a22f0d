/*
 * Base class for a tween that drives one GameObject and can own child tweens built through a
 * factory. Start first starts the parent chain, then applies optional activation and a start
 * action, recording the start time before handing off to the subclass through BeginStart. The
 * start action is delayed through the task manager when a delay is set. Resume, Pause, Destroy and
 * Reset each run the subclass hook on this tween and then forward the same call to every child, so
 * one call on a root governs the whole tree. Subclasses supply the paused, finished and tweening
 * state and all per-axis motion.
 */
using System;
using System.Collections.Generic;
using BranoVex.Util.Precondition;
using UnityEngine;
using System.Linq;

namespace BranoVex.Animation.Tween
{
	public abstract class TweenObject : IActiveTween, ITween, ITweenActions, ITweenOptions
	{
		/// <summary>
		/// Length of this tween in seconds; children created through CreateChildTween may not
		/// exceed it.
		/// </summary>
		protected readonly float TweenTimeSeconds;

		/// <summary>
		/// Owning tween, or null for a root; Start walks up through it before doing its own work.
		/// </summary>
		private readonly TweenObject parent;
		/// <summary>
		/// Children receive forwarded lifecycle calls in the order they were created.
		/// </summary>
		private readonly List<IActiveTween> childrenTweens = new List<IActiveTween>();
		private readonly ITweenFactory tweenFactory;
		private readonly UnityTaskManager taskManager;

		protected Action actionOnStartTween;
		/// <summary>
		/// Delays only actionOnStartTween, not BeginStart; zero or below runs the action at once.
		/// </summary>
		protected long startDelayMilliseconds = 0;
		/// <summary>
		/// Set in Start; before the first Start it holds the default DateTime, so TweenSecondsLeft
		/// reads as zero.
		/// </summary>
		private DateTime startTime;
		private bool enableOnStart;

		public GameObject ObjectToTween { get; private set; }

		protected TweenObject(ITweenFactory tweenFactory, GameObject objectToTween, float tweenTimeSeconds, UnityTaskManager taskManager, TweenObject parent)
		{
			this.tweenFactory = tweenFactory;
			this.taskManager = taskManager;
			this.ObjectToTween = objectToTween;
			TweenTimeSeconds = tweenTimeSeconds;
			this.parent = parent;
		}

		public float TweenSecondsLeft
		{
			// Remaining time by wall clock, clamped at zero; e.g. a 2 s tween started 0.5 s ago
			// gives 1.5, and 3 s after start gives 0.
			get { return Mathf.Max((float)(startTime.AddSeconds(TweenTimeSeconds) - DateTime.Now).TotalSeconds, 0); } 
		}

		public bool HasStarted { get; protected set; }

		public ITweenActions CreateChildTween(float tweenTimeSeconds)
		{
			// A child may be at most as long as this tween; on a 1 s tween, 0.5 passes and 1.5
			// fails the precondition.
			Preconditions.CheckArgument(tweenTimeSeconds <= TweenTimeSeconds, "Parameter tweenTimeSeconds for new SubTween must be <= tweenTimeSeconds");

			// The factory receives this tween as the parent, so starting the child later also
			// starts this one.
			var subTween = tweenFactory.CreateTween(ObjectToTween, tweenTimeSeconds, this) as TweenObject;
			childrenTweens.Add(subTween);
			return subTween;
		}


		#region ITweenOptions

		public ITweenOptions SetEnableOnStart()
		{
			enableOnStart = true;

			return this;
		}

		#endregion

		#region IActiveTween

		public IActiveTween Start() 
		{
			// Activation happens before the parent is started and before any start action runs.
			if (enableOnStart) 
			{
				ObjectToTween.SetActive(true);
			}

			if (parent != null) 
			{
				// Starting a child first starts each ancestor in turn, which resets their start
				// times and runs their BeginStart again.
				parent.Start();
			}

			if (actionOnStartTween != null) 
			{
				if (startDelayMilliseconds > 0) 
				{
					// The delayed action runs later through the task manager, while the tween
					// itself begins below without waiting for it.
					taskManager.AddTask(() => 
					{
						actionOnStartTween();
					}, startDelayMilliseconds);
				} 
				else 
				{
					actionOnStartTween();
				}
			}

			startTime = DateTime.Now;

			BeginStart();

			// HasStarted turns true only after BeginStart returns, so it stays false if the
			// subclass hook throws.
			HasStarted = true;

			return this;
		}

		public void Resume()
		{
			// Resuming a tween that is not paused fails this check before any hook or child is
			// touched.
			Preconditions.CheckArgument(IsPaused == true, "Can't continue when tween isn't paused");
			BeginResume();
			// Children are resumed after this tween's own hook, each applying its own paused
			// check.
			childrenTweens.ForEach(child => child.Resume());
		}

		public void Pause()
		{
			// Pausing an already paused tween fails this check; each child below applies the same
			// check for itself.
			Preconditions.CheckArgument(!IsPaused, "Can't pause tween when is already paused!");
			BeginPause();

			childrenTweens.ForEach(child => child.Pause());
		}

		public void Destroy()
		{
			BeginDestroy();
			childrenTweens.ForEach(child => child.Destroy());
		}

		public void Reset()
		{
			// Clearing the start action first means a later Start runs no action until a new one
			// is set.
			actionOnStartTween = null;
			BeginReset();
			childrenTweens.ForEach(child => child.Reset());
		}

		public abstract bool IsPaused { get; }

		/// <summary>
		/// True when every child tween is paused, and when there are no children.
		/// </summary>
		protected bool AreChildrenPaused
		{
			get { return childrenTweens.TrueForAll(child => child.IsPaused); }
		}
		
		public abstract bool IsFinished { get; }
		
		public abstract bool IsTweening { get; }

		protected abstract void BeginStart();
		
		protected abstract void BeginResume();
		
		protected abstract void BeginPause();
		
		protected abstract void BeginDestroy();
		
		protected abstract void BeginReset();

		#endregion



		#region ITweenActions

		public abstract ITweenOptions AddCompletionHandlerAction(Action action);

		public abstract ITweenOptions SetActionOnStart(Action action);

		public abstract ITweenOptions SetLoopCount(int count);
		
		public abstract ITweenOptions SetDestroyOnComplete();
		
		public abstract ITweenOptions SetDisableOnComplete();

		public abstract ITweenOptions SetStartDelay(float startDelaySeconds);

		public abstract ITweenOptions SetLoopPingLong();
		
		public abstract ITweenActions OverrideActiveTweens();
		
		public abstract ITweenActions TweenToGlobalTransform(Transform targetTransform);
		
		public abstract ITweenActions TweenToLocalTransform(Transform transformToTween);
		
		public abstract ITweenActions TweenLocalX(float xPos);
		
		public abstract ITweenActions TweenLocalY(float yPos);
		
		public abstract ITweenActions TweenLocalZ(float zPos);
		
		public abstract ITweenActions TweenX(float xPos);
		
		public abstract ITweenActions TweenY(float yPos);
		
		public abstract ITweenActions TweenZ(float zPos);

		public abstract ITweenActions TweenScale(Vector3 targetScale);

        public abstract ITweenActions TweenValue(float startValue, float endValue, Action<float> setFilledAmount);

		/// <summary>
		/// Splits the vector into the three local-axis calls on this same tween, so the subclass
		/// handles each axis separately.
		/// </summary>
		public ITweenActions TweenLocalPosition(Vector3 position)
		{
			TweenLocalX(position.x);
			TweenLocalY(position.y);
			TweenLocalZ(position.z);

			return this;
		}
		
		/// <summary>
		/// World-space counterpart of TweenLocalPosition, issuing one call per axis.
		/// </summary>
		public ITweenActions Tween(Vector3 position)
		{
			TweenX(position.x);
			TweenY(position.y);
			TweenZ(position.z);
			
			return this;
		}

		#endregion
	}
}
