/*
 * Guard helpers that throw when a condition is false or a value is null. They throw either the
 * caller's exception instance or a nested exception type that wraps the message.
 */
using System;

namespace BranoVex.Util.Precondition
{
	public static class Preconditions
	{
		/// <summary>
		/// The caller builds the exception before the check runs, even when the condition holds.
		/// </summary>
		public static void CheckArgument(bool expression, Exception exception)
		{
			if (!expression)
			{
				throw exception;
			}
		}

		public static void CheckArgument(bool expression, string errorMsg)
		{
			if (!expression)
			{
				throw new FailedCheckArgumentCondition (errorMsg);
			}
		}

		public static void CheckNotNullCondition (object objectToCheck, string errorMsg)
		{
			if (objectToCheck == null)
			{
				throw new FailedCheckNotNullCondition(errorMsg);
			}
		}

		public static void CheckNotNullCondition (object objectToCheck, Exception exception)
		{
			if (objectToCheck == null)
			{
				throw exception;
			}
		}

		public class FailedCheckArgumentCondition : Exception {
			public FailedCheckArgumentCondition(string msg) : base(msg) {}
		}

		public class FailedCheckNotNullCondition : Exception {
			public FailedCheckNotNullCondition(string msg) : base(msg) {}
		}
	}
}
