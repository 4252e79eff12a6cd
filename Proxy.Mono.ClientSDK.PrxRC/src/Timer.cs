/*
 * Runs a callback on the thread pool after dueTime milliseconds and then every period milliseconds
 * until it is disposed. The class is itself a CancellationTokenSource, and Dispose cancels it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Proxy.Mono.ClientSDK.PrxRC
	{
	public delegate void TimerCallback(object state);

	public sealed class Timer : CancellationTokenSource, IDisposable
		{
		public Timer(TimerCallback callback, object state, int dueTime, int period)
			{
			Task.Delay(dueTime, Token).ContinueWith(
				async (t, s) =>
					{
					var tuple = (Tuple<TimerCallback, object>)s;
					while (!IsCancellationRequested)
						{
						// The callback is not awaited, so a slow callback overlaps later ticks
						// instead of delaying them.
						Task.Run(() => tuple.Item1(tuple.Item2));
						await Task.Delay(period, Token);
						}
					},
				Tuple.Create(callback, state), CancellationToken.None,
				TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously,
				TaskScheduler.Default);
			}

		public void Dispose()
			{
			Cancel();
			}
		}
	}
