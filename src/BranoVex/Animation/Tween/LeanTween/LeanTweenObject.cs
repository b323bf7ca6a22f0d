/*
 * Animates one GameObject using LeanTween descriptors. Each Tween* method creates a descriptor for
 * TweenTimeSeconds, pauses it at once and stores it in ltDescrs, so nothing moves until BeginStart
 * resumes every stored descriptor together. Pause, destroy and reset likewise act on all the
 * stored descriptors. Option methods affect only descriptors added before them, so actions must
 * come first, and several options reject a tween with no descriptors. HasStarted, set by the start
 * wrapper, gates IsFinished and IsTweening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BranoVex.Util;
using BranoVex.Util.Precondition;
using UnityEngine;

namespace BranoVex.Animation.Tween.LeanTween
{
    internal class LeanTweenObject : TweenObject
    {
        /// <summary>
        /// Descriptors in the order they were added; the paused check and SetDestroyOnComplete read
        /// the first one, and the completion handler goes on the last one.
        /// </summary>
        private readonly List<LTDescr> ltDescrs = new List<LTDescr>();

        internal LeanTweenObject(LeanTweenFactory tweenFactory,
                                 GameObject objectToTween,
                                 float tweenTimeSeconds,
                                 UnityTaskManager taskManager,
                                 TweenObject parent = null)
            : base(tweenFactory, objectToTween, tweenTimeSeconds, taskManager, parent)
        {}

        public override bool IsPaused
        {
            // Only the first descriptor's direction is checked; with no descriptors the tween
            // counts as paused when all its children are.
            get { return ltDescrs.Count == 0 ? AreChildrenPaused : ltDescrs[0].direction == 0.0f; }
        }

        public override bool IsFinished
        {
            get
            {
                // With no descriptors, a started tween counts as finished at once. Otherwise each
                // descriptor's elapsed time must reach its duration, for example passed 0.5 with
                // time 0.5.
                return HasStarted
                    && (ltDescrs.Count == 0 || ltDescrs.TrueForAll(tween => tween.passed >= tween.time));
            }
        }

        public override bool IsTweening
        {
            get
            {
                // Unlike IsFinished, an empty list never counts as tweening, even after start.
                return HasStarted && (ltDescrs.Count > 0 && ltDescrs.Any(tween => tween.passed < tween.time));
            }
        }

        protected override void BeginStart()
        {
            BeginResume();
        }

        protected override void BeginResume()
        {
            ltDescrs.ForEach(tween => tween.resume());
        }

        protected override void BeginPause()
        {
            ltDescrs.ForEach(tween => tween.pause());
        }

        protected override void BeginDestroy()
        {
            ltDescrs.ForEach(tween => tween.cancel());
        }

        protected override void BeginReset()
        {
            // Sets direction to 0 on each descriptor, which the paused check then reads as paused,
            // and rewinds elapsed time so the next start plays from the beginning.
            ltDescrs.ForEach(tween =>
            {
                tween.direction = 0;
                tween.passed = 0f;
            });
        }

        private void ValidateCanAddSettings()
        {
            // Throws through Preconditions when no action has been added yet.
            Preconditions.CheckArgument(ltDescrs.Count > 0, "Can't set tween options when the tween has no actions");
        }

        public override ITweenOptions AddCompletionHandlerAction(Action action)
        {
            ValidateCanAddSettings();
            Preconditions.CheckNotNullCondition(action, "Can't send null completion handler");

            // Only the last-added descriptor gets the handler, so it fires when that action
            // completes, which is not necessarily when all of them do.
            ltDescrs.Last().setOnComplete(obj => action());

            return this;
        }

        public override ITweenOptions SetActionOnStart(Action action)
        {
            // No descriptor check here, so this can come before any action. HasStarted is set only
            // after the caller's action returns, and stays unchanged if that action throws.
            actionOnStartTween = () =>
            {
                action();

                HasStarted = true;
            };

            return this;
        }

        public override ITweenOptions SetLoopCount(int count)
        {
            ValidateCanAddSettings();

            // Applies only to descriptors that exist now; actions added afterwards are not looped
            // by this call.
            ltDescrs.ForEach(tween => tween.setLoopCount(count));

            return this;
        }

        public override ITweenOptions SetDestroyOnComplete()
        {
            ValidateCanAddSettings();

            // Only the first descriptor is marked, so destruction follows that action's
            // completion.
            ltDescrs[0].setDestroyOnComplete(true);

            return this;
        }

        public override ITweenOptions SetDisableOnComplete()
        {
            // Each descriptor deactivates the object on its own completion, so the object goes
            // inactive as soon as any one of them completes.
            ltDescrs.ForEach(tween => tween.onComplete += () =>
            {
                ObjectToTween.SetActive(false);
            });

            return this;
        }

        public override ITweenOptions SetStartDelay(float startDelaySeconds)
        {
            // Seconds are stored in the base field as whole milliseconds, so 0.25 becomes 250.
            // Existing descriptors get the delay in seconds.
            startDelayMilliseconds = (long)(startDelaySeconds * 1000f);

            ltDescrs.ForEach(tween => tween.setDelay(startDelaySeconds));

            return this;
        }

        public override ITweenOptions SetLoopPingLong()
        {
            // Ping-pong looping applies only to descriptors added before this call.
            ltDescrs.ForEach(tween => tween.setLoopPingPong());
            
            return this;
        }

        public override ITweenActions OverrideActiveTweens()
        {
            // Cancels every LeanTween tween on the object, including descriptors already stored
            // here and tweens from other tween objects, so it belongs before any actions are
            // added.
            global::LeanTween.cancel(ObjectToTween);

            return this;
        }

        public override ITweenActions TweenToGlobalTransform(Transform targetTransform)
        {
            // Position is always tweened, even when the object is already at the target.
            ltDescrs.Add(global::LeanTween.move(ObjectToTween, targetTransform.position, TweenTimeSeconds).pause());

            // The check and the target both use lossy scale, converted to local scale for the tween;
            // scale and rotate are added only when different to avoid redundant tweens.
            if (targetTransform.lossyScale != ObjectToTween.transform.lossyScale)
            {
                ltDescrs.Add(global::LeanTween.scale(ObjectToTween, ToLocalScale(ObjectToTween.transform, targetTransform.lossyScale), TweenTimeSeconds).pause());
            }

            if (targetTransform.rotation != ObjectToTween.transform.rotation)
            {
                ltDescrs.Add(global::LeanTween.rotate(ObjectToTween, targetTransform.rotation.eulerAngles, TweenTimeSeconds).pause());
            }

            return this;
        }

        /// <summary>
        /// Divides the target world scale by the parent's world scale on each axis: target (2,2,2)
        /// under a parent of (4,1,2) gives (0.5,2,1). With no parent, world and local scale
        /// coincide. A zero parent axis produces an infinite or NaN component.
        /// </summary>
        private static Vector3 ToLocalScale(Transform transform, Vector3 globalScale)
        {
            Transform parent = transform.parent;
            if (parent == null)
            {
                return globalScale;
            }

            Vector3 parentScale = parent.lossyScale;
            return new Vector3(globalScale.x / parentScale.x, globalScale.y / parentScale.y, globalScale.z / parentScale.z);
        }

        public override ITweenActions TweenToLocalTransform(Transform targetTransform)
        {
            // Compares and targets local values directly, so unlike the global variant no scale
            // conversion is needed.
            ltDescrs.Add(global::LeanTween.moveLocal(ObjectToTween, targetTransform.localPosition, TweenTimeSeconds).pause());

            if (targetTransform.localScale != ObjectToTween.transform.localScale)
            {
                ltDescrs.Add(global::LeanTween.scale(ObjectToTween, targetTransform.localScale, TweenTimeSeconds).pause());
            }

            if (targetTransform.localRotation != ObjectToTween.transform.localRotation)
            {
                ltDescrs.Add(global::LeanTween.rotateLocal(ObjectToTween, targetTransform.localRotation.eulerAngles, TweenTimeSeconds).pause());
            }

            return this;
        }

        public override ITweenActions TweenLocalX(float xPos)
        {
            ltDescrs.Add(global::LeanTween.moveLocalX(ObjectToTween, xPos, TweenTimeSeconds).pause());

            return this;
        }

        public override ITweenActions TweenLocalY(float yPos)
        {
            ltDescrs.Add(global::LeanTween.moveLocalY(ObjectToTween, yPos, TweenTimeSeconds).pause());

            return this;
        }

        public override ITweenActions TweenLocalZ(float zPos)
        {
            ltDescrs.Add(global::LeanTween.moveLocalZ(ObjectToTween, zPos, TweenTimeSeconds).pause());

            return this;
        }

        public override ITweenActions TweenX(float xPos)
        {
            ltDescrs.Add(global::LeanTween.moveX(ObjectToTween, xPos, TweenTimeSeconds).pause());

            return this;
        }

        public override ITweenActions TweenY(float yPos)
        {
            ltDescrs.Add(global::LeanTween.moveY(ObjectToTween, yPos, TweenTimeSeconds).pause());

            return this;
        }

        public override ITweenActions TweenZ(float zPos)
        {
            ltDescrs.Add(global::LeanTween.moveZ(ObjectToTween, zPos, TweenTimeSeconds).pause());

            return this;
        }

        public override ITweenActions TweenScale(Vector3 targetScale)
        {
            ltDescrs.Add(global::LeanTween.scale(ObjectToTween, targetScale, TweenTimeSeconds).pause());

            return this;
        }

        public override ITweenActions TweenValue(float startValue, float endValue, Action<float> onValueUpdated)
        {
            // Once resumed, the callback receives values interpolated from startValue to endValue
            // over the tween's duration.
            ltDescrs.Add(global::LeanTween.value(ObjectToTween, onValueUpdated, startValue, endValue, TweenTimeSeconds).pause());

            return this;
        }
    }
}
