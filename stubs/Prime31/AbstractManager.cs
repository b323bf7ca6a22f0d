// Stand-in for Prime31's AbstractManager: the hidden DontDestroyOnLoad object on which plug-in results
// arrive. Results posted here are raised from its Update, i.e. on the engine's main loop, one frame later.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class AbstractManager : MonoBehaviour
	{
		private static readonly Queue<Action> pending = new Queue<Action>();
		private static AbstractManager manager;

		internal static void Post(Action result)
		{
			if (manager == null)
			{
				var go = new GameObject("prime[31]");
				DontDestroyOnLoad(go);
				manager = go.AddComponent<AbstractManager>();
			}
			pending.Enqueue(result);
		}

		private void Update()
		{
			for (int count = pending.Count; count > 0; count--)
			{
				pending.Dequeue()();
			}
		}
	}
}
