/*
 * Read-only view of one test result: state, message, run flag, names, id, success, duration in a
 * double, and stack trace.
 */
using UnityTest;
public interface ITestResult
{
	TestResultState ResultState
	{
		get;
	}

	string Message
	{
		get;
	}

	bool Executed
	{
		get;
	}

	string Name
	{
		get;
	}

	string FullName
	{
		get;
	}

	string Id
	{
		get;
	}

	bool IsSuccess
	{
		get;
	}

	double Duration
	{
		get;
	}

	string StackTrace
	{
		get;
	}
}
