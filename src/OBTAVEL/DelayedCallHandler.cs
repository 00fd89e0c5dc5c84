using System;
using UnityEngine;

namespace OBTAVEL
{
	/// <summary>
	/// Delayed calls of a behaviour's own methods through its Invoke, so that the behaviour's
	/// CancelInvoke cancels them too.
	/// </summary>
	public static class DelayedCallHandler
	{
		/// <param name="repeat"> Call again every delay seconds until cancelled </param>
		/// <param name="restart"> Cancel a pending call of the same method first </param>
		public static void Invoke(MonoBehaviour owner, Action call, float delay, bool repeat, bool restart)
		{
			string method = call.Method.Name;
			if (restart)
				owner.CancelInvoke(method);

			if (repeat)
				owner.InvokeRepeating(method, delay, delay);
			else
				owner.Invoke(method, delay);
		}
	}
}
