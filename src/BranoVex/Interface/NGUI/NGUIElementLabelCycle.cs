/*
 * Cycles the label through a list of game data keys, binding the next key every
 * CycleIntervalSeconds. Each pass of the coroutine advances the index, binds that key through
 * SetGameDataText, waits, and then starts a fresh coroutine. An empty list skips the binding but
 * keeps the chain running. Disabling the object stops the coroutine whose handle is stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BranoVex.Interface.Element;
using BranoVex.Util.Extension;
using BranoVex.Interface.Views;

namespace BranoVex.Interface.NGUI
{
    public sealed class NGUIElementLabelCycle : NGUIElementLabel, IElementLabelCycle
    {
        public float CycleIntervalSeconds;

        private readonly List<GameDataKey> ListCycle = new List<GameDataKey>();
        private int cycleIndex = 0;
        /// <summary>
        /// Last valid index rather than the count; -1 for an empty list.
        /// </summary>
        private int cycleIndexLength { get { return ListCycle.Count - 1; } }
        private Coroutine cycleCoroutine;

        protected override void Awake()
        {
            base.Awake();
        }

        private void OnDisable()
        {
            if (cycleCoroutine != null)
            {
                StopCoroutine(cycleCoroutine);
            }
        }

        public void StartCyclingLabels()
        {
            // A second call while a cycle runs starts another chain and overwrites the stored
            // handle.
            cycleCoroutine = StartCoroutine(CoroutineCycleLabels());
        }

        private IEnumerator CoroutineCycleLabels()
        {
            if (ListCycle.Count > 0)
            {
                // Wraps to 0 at or past the last index. With three keys and the index at 0 the
                // sequence is 1, 2, 0, so the first key appears only after a full round; with one
                // key the index stays 0.
                cycleIndex = cycleIndex >= cycleIndexLength ? 0 : ++cycleIndex;
                SetGameDataText(ListCycle[cycleIndex]);
            }

            yield return new WaitForSeconds(CycleIntervalSeconds);
            cycleCoroutine = StartCoroutine(CoroutineCycleLabels());
        }

        public void AddKey(GameDataKey key)
        {
            ListCycle.Add(key);
        }

        public void RemoveKey(GameDataKey key)
        {
            ListCycle.Remove(key);
        }
    }
}
