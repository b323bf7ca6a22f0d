/*
 * Counts down to a finish time on the label, refreshing the text once a second through a chain of
 * coroutines. StartTimer stops the running chain, stores the finish time and format settings, and
 * starts the first pass. Each pass writes the remaining time, formatted with the EnumTimeSpan and
 * the separators, then waits a second and starts the next pass. Once the remaining time is no
 * longer positive, the pass raises OnTimerFinish and the chain ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BranoVex.Interface.Element;
using BranoVex.Util.Extension;

namespace BranoVex.Interface.NGUI
{
    public sealed class NGUIElementLabelTimer : NGUIElementLabel, IElementLabelTimer
    {
        public event Action OnTimerFinish;

        private DateTime timeFinish;

        private EnumTimeSpan timeSpan;
        private string[] timeSeperators;
        private Coroutine timerCoroutine;

        public void StartTimer(DateTime timeFinish, EnumTimeSpan timeSpan, params string[] timeSeperators)
        {
            StopTimer();
            this.timeSeperators = timeSeperators;
            this.timeFinish = timeFinish;
            this.timeSpan = timeSpan;
            timerCoroutine = StartCoroutine(RunTimer());
        }

        private IEnumerator RunTimer()
        {
            // Compares with local DateTime.Now, so timeFinish is treated as local time; a time
            // already past gives a negative span, shown once before finishing.
            var timeRemaining = timeFinish.Subtract(DateTime.Now);
            SetText(timeRemaining.ToString(timeSpan, timeSeperators));
            
            if (timeRemaining.TotalMilliseconds > 0)
            {
                yield return new WaitForSeconds(1);
                // The new handle is stored, so StopTimer stops the pass that is currently waiting.
                timerCoroutine = StartCoroutine(RunTimer());
            }
            else
            {
                if(OnTimerFinish != null)
                {
                    OnTimerFinish.Invoke();
                }
            }
        }

        public void StopTimer()
        {
            if (timerCoroutine != null)
            {
                StopCoroutine(timerCoroutine);
            }
        }
    }
}
