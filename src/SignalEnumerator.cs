/*
 * An IEnumerator that a coroutine yields on: MoveNext answers true, keeping the coroutine waiting,
 * until Notify is called, from any thread.
 */
using System.Collections;

public class SignalEnumerator : IEnumerator
{
	private volatile bool signaled;

	public void Notify()
	{
		signaled = true;
	}

	public object Current
	{
		get { return null; }
	}

	public bool MoveNext()
	{
		return !signaled;
	}

	public void Reset()
	{
		signaled = false;
	}
}
