/*
 * Runs work on each SequentialTimer tick through the InvokerService: registered callbacks run on
 * every tick, and queued calls run once and are then dropped. Nothing runs unless the timer is
 * enabled and an InvokerService exists and is Ready. One lock guards both lists and disposal, and
 * each list is copied under that lock before its entries run unlocked.
 */
using System.Linq;
using Pridania.Miriro.Common;
using System;
using Pridania.Miriro.Common.Service;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.Contribution;
using System.Collections.Generic;
using Pridania.Miriro.Common.Utils;

internal sealed class DeferredInvoker : IDisposable
{
	private List<Action> _sequentialActions;
	private object _lockSequentialActions;
	private SequentialTimer _sequentialTimer;
	/// <summary>
	/// Shared by all instances and passed to each SequentialTimer at construction; GetIntervalMs
	/// reads the value back from the timer.
	/// </summary>
	private static int _timerIntervall = 1000;
	private List<QueuedCall> _serialActions;

	public DeferredInvoker()
	{
		this._lockSequentialActions = new object();
		this._sequentialActions = new List<Action>();
		this._serialActions = new List<QueuedCall>();
		this._sequentialTimer = new SequentialTimer(true, _timerIntervall, sequentialActions);
	}

	public bool IsRunning() => this._sequentialTimer.Enabled;
	public int GetIntervalMs() => this._sequentialTimer.IntervallMS;

	public List<Action> GetCallbacks() => this._sequentialActions;

	public void AddCallback(Action action)
	{
		lock(_lockSequentialActions)
		{
			GetCallbacks().Add(action);
		}
	}

	public bool RemoveCallback(Action action)
	{
		lock(_lockSequentialActions)
		{
			return GetCallbacks().Remove(action);
		}
	}

	public void QueueCall(Action action)
	{
		lock(_lockSequentialActions)
		{
			_serialActions.Add(new QueuedCall(action));
		}
	}

	private void sequentialActions()
	{
		if (this.IsRunning())
		{
			var invoker = PridaniaFactory.TryGetInstance<InvokerService>();
			if (invoker != null && invoker.Ready)
			{
				Action[] snapshotActions = null;
				lock(_lockSequentialActions)
				{
					snapshotActions = this._sequentialActions.ToArray();
				}
				// Iterating a copy lets callbacks add or remove entries without invalidating this
				// loop, and Ready is rechecked before each call.
				foreach (var action in snapshotActions)
				{
					Execute.Call(() => { if (invoker.Ready) invoker.Invoke(action); }, Execute.CatchMode.CatchException);
				}

				QueuedCall[] snapshotCalls = null;
				lock(_lockSequentialActions)
				{
					snapshotCalls = this._serialActions.ToArray();
				}
				foreach (var queuedCall in snapshotCalls)
				{
					// Attempts rise only on ticks where the invoker is Ready, so a new call runs
					// on the second such tick: at attempts 1 it is skipped, and at attempts 2 it
					// is invoked.
					queuedCall.SetAttempts(queuedCall.GetAttempts() + 1);
					if (queuedCall.GetAttempts() >= 2 && invoker.Ready)
					{
						try
						{
							invoker.Invoke(queuedCall.GetAction());
						}
						catch (Exception exc)
						{
							PridaniaFactory.GetInstance<ILogger>().LogException(exc);
						}
						finally
						{
							// Removal in finally drops the call even when it throws, so a failing
							// call is not retried.
							lock(_lockSequentialActions)
							{
								_serialActions.Remove(queuedCall);
							}
						}
					}
				}
			}
		}
	}

	public void Dispose()
	{
		lock(_lockSequentialActions)
		{
			this._sequentialTimer.Dispose();
		}
	}

	private sealed class QueuedCall
	{
		private Action _action;
		private int _attempts;

		public QueuedCall(Action action)
		{
			this._action = action;
		}

		public Action GetAction() => this._action;

		public int GetAttempts() => this._attempts;

		public void SetAttempts(int attempts) => this._attempts = attempts;
	}
}
