/*
 * Lets callers add and remove parameterless update listener actions.
 */
using System;
namespace BranoVex.Data
{
	public interface IDataContainer
	{
		void AddUpdateListener(Action action);
		void RemoveUpdateListener(Action action);
	}
}
