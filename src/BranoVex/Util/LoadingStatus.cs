/*
 * Tracks loading progress as a tree of statuses, reporting the mean of every node's own progress.
 * Children are attached through the constructor, SetChildLoadingStatus or
 * SetChildLoadingStatusInternal. The getters recurse through the whole tree on each read, while
 * the setter changes only this node's own value and notifies a listener.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BranoVex.Util {
	public class LoadingStatus  {
		public readonly string Name;
		/// <summary>
		/// This node's own share; the setter keeps it within 0 to 1, and it starts at 0.
		/// </summary>
		protected float progress;
		internal Action<float> OnProgressUpdated;
		private List<LoadingStatus> ChildrenLoadingStatuses;

		public LoadingStatus (string name, LoadingStatus childLoadingStatus = null)
		{
			Name = name;
			SetChildLoadingStatus(childLoadingStatus);
		}

		public static readonly float COMPLETED_PROGRESS = 1.0f;
		/// <summary>
		/// Builds an already finished node, so as a child it adds a full share to its parent's
		/// average.
		/// </summary>
		public static LoadingStatus COMPLETED_LOADING_STATUS (string name = "")
		{
			return new LoadingStatus("COMPLETED_LOADING:" + name)
			{
				progress = COMPLETED_PROGRESS
			};
		}

		private int StatusesCount {
			get {
				int count = 1;
				if(ChildrenLoadingStatuses != null)
				{
					foreach (LoadingStatus childLoadingStatus in ChildrenLoadingStatuses)
					{
						count += childLoadingStatus.StatusesCount;
					}
				}
				return count;
			}
		}

		private float TotalProgress {
			get {
				float totalProgress = progress;
				if(ChildrenLoadingStatuses != null)
				{
					foreach (LoadingStatus childLoadingStatus in ChildrenLoadingStatuses)
					{
						// Because this recurses into TotalProgress rather than Progress, a
						// subclass override of Progress does not change a parent's total.
						totalProgress += childLoadingStatus.TotalProgress;
					}
				}
				return totalProgress;
			}
		}

		public virtual float Progress {
			get
			{
				// Example: own progress 0.5 with two leaf children at 1.0 and 0 gives (0.5 + 1 +
				// 0) / 3 = 0.5.
				return TotalProgress / StatusesCount;
			}
			set
			{
				// The listener hears the value before the range check, so rejected values are
				// reported too. Out-of-range values leave progress unchanged.
				if(OnProgressUpdated != null)
				{
					OnProgressUpdated(value);
				}
				if (value > 1f)
				{
					Toolbox.Util.Debug.LogError("Cannot set loading status greater than 1");
				}
				else if(value < 0f)
				{
					Toolbox.Util.Debug.LogError("Cannot set loading status less than 0");
				}
				else
				{
					progress = value;
				}
			}
		}


		public LoadingStatus SetChildLoadingStatus (LoadingStatus childLoadingStatus)
		{
			if(childLoadingStatus != null)
			{
				if (UnityEngine.Debug.isDebugBuild)
				{
					StringBuilder sb = new StringBuilder("Setting child LoadingStatus.\nPARENT:");
					PrintHierarchy (sb, 1);
					sb.Append ("\nAPPENDED CHILD:");
					childLoadingStatus.PrintHierarchy (sb, 1);
				}

				SetChildLoadingStatusInternal(childLoadingStatus);
			}

			return this;
		}

		private void PrintHierarchy (StringBuilder sb, int indentLevel)
		{
			sb.Append("\n")
			  .Append(new String('\t', indentLevel))
			  .Append(" LoadingStatus hc=")
			  .Append(GetHashCode())
			  .Append(" name=")
			  .Append( Name );

			if(ChildrenLoadingStatuses != null)
			{
				foreach (LoadingStatus childLoadingStatus in ChildrenLoadingStatuses)
				{
					childLoadingStatus.PrintHierarchy(sb, indentLevel + 1);
				}
			}
		}

		public LoadingStatus SetChildLoadingStatusInternal (LoadingStatus childLoadingStatus)
		{
			// A node is never added as its own direct child, and a child already in the list is
			// not added twice.
			if(childLoadingStatus != this)
			{
				if (ChildrenLoadingStatuses == null)
				{
					ChildrenLoadingStatuses = new List<LoadingStatus>();
				}

				if (! ChildrenLoadingStatuses.Contains(childLoadingStatus))
				{
					ChildrenLoadingStatuses.Add(childLoadingStatus);
				}
			}
			
			return this;
		}

		public bool IsDone
		{
			// Exact equality holds when every node's own progress is exactly 1.
			get { return Progress == COMPLETED_PROGRESS; }
		}
	}
}
