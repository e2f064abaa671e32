// Stand-in for the phone platform: its UI thread, one thread that runs what is posted to it in order.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace ElbeRix.Flow.Host
{
	/// <summary>
	/// The synchronisation context of the UI thread, so async continuations come back to it. An
	/// exception that escapes a posted action (an async void method) is reported, not fatal.
	/// </summary>
	public sealed class UiThread : SynchronizationContext, IDisposable
	{
		private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
		private readonly Thread thread;
		private readonly Action<Exception> report;
		private int pending;

		public UiThread(Action<Exception> report)
		{
			this.report = report;
			thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
			thread.Start();
		}

		public bool IsCurrent => Thread.CurrentThread == thread;

		/// <summary>Nothing queued and nothing running.</summary>
		public bool IsIdle => Volatile.Read(ref pending) == 0;

		/// <summary>Once the program has ended, what is posted is dropped.</summary>
		public override void Post(SendOrPostCallback d, object state)
		{
			Interlocked.Increment(ref pending);
			try
			{
				queue.Add(() => d(state));
			}
			catch (InvalidOperationException)
			{
				Interlocked.Decrement(ref pending);
			}
		}

		/// <summary>Runs the callback on the UI thread and waits for it; its exception is rethrown here.</summary>
		public override void Send(SendOrPostCallback d, object state)
		{
			if (IsCurrent)
			{
				d(state);
				return;
			}

			Exception error = null;
			using (var done = new ManualResetEventSlim())
			{
				Post(_ =>
				{
					try { d(state); }
					catch (Exception e) { error = e; }
					finally { done.Set(); }
				}, null);
				done.Wait();
			}

			if (error != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
		}

		public T Invoke<T>(Func<T> func)
		{
			var result = default(T);
			Send(_ => result = func(), null);
			return result;
		}

		public override SynchronizationContext CreateCopy() => this;

		public void Dispose() => queue.CompleteAdding();

		private void Loop()
		{
			SetSynchronizationContext(this);
			foreach (var action in queue.GetConsumingEnumerable())
			{
				try { action(); }
				catch (Exception e) { report(e); }
				finally { Interlocked.Decrement(ref pending); }
			}
		}
	}
}
