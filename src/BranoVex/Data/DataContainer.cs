using System;

namespace BranoVex.Data
{
	/// <summary>
	/// An observable value. Setting Data notifies the OnUpdatedEvent handlers with the new value,
	/// then the parameterless update listeners.
	/// </summary>
	public class DataContainer<T> : IDataContainer
	{
		private readonly T defaultValue;
		private T data;
		private Action updateListeners;

		public event Action<T> OnUpdatedEvent;

		public DataContainer(T initialValue)
		{
			defaultValue = initialValue;
			data = initialValue;
		}

		public T Data
		{
			get { return data; }
			set
			{
				data = value;
				BroadcastOnUpdatedEvent();
			}
		}

		/// <summary>
		/// Notifies the listeners again without changing Data, for values changed in place.
		/// </summary>
		public void BroadcastOnUpdatedEvent()
		{
			if (OnUpdatedEvent != null)
			{
				OnUpdatedEvent(data);
			}
			if (updateListeners != null)
			{
				updateListeners();
			}
		}

		/// <summary>
		/// Sets Data back to the value the container was created with.
		/// </summary>
		public void ResetToDefault()
		{
			Data = defaultValue;
		}

		public void AddUpdateListener(Action action)
		{
			updateListeners += action;
		}

		public void RemoveUpdateListener(Action action)
		{
			updateListeners -= action;
		}

		/// <summary>
		/// The value's text, as labels and sprites display it; null while Data is null.
		/// </summary>
		public override string ToString()
		{
			return data == null ? null : data.ToString();
		}
	}
}
