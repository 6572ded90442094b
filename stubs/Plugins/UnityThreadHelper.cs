// Stands in for UnityThreadHelper (a third-party threading asset): CreateThread runs an action on a new background thread and returns that thread.
using System;
using System.Threading;

public class UnityThreadHelper
{
	// The thread is a background one, so it does not keep the program alive. An exception in the
	// action ends only that thread: it is written to the console (the engine's log is not
	// thread-safe) and kept in last_exception.
	public static Thread CreateThread(Action action)
	{
		if (action == null)
			throw new ArgumentNullException("action");
		var thread = new Thread(() =>
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				last_exception = e;
				Console.Error.WriteLine("UnityThreadHelper: the thread's action threw " + e);
			}
		});
		thread.IsBackground = true;
		thread.Start();
		return thread;
	}

	public static volatile Exception last_exception;
}
