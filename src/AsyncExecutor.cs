/*
 * Runs the given action on a new thread and calls Notify once it returns without throwing.
 */
using System;
using System.Threading;

public class AsyncExecutor : SignalEnumerator
{
	public AsyncExecutor(Action action)
	{
		new Thread(() =>
		{
			action();
			Notify();
		}).Start();
	}

	public AsyncExecutor(Action<AsyncExecutor> action)
	{
		new Thread(() =>
		{
			action(this);
			Notify();
		}).Start();
	}
}
