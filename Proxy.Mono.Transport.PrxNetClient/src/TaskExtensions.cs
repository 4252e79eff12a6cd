using System;
using System.Threading;
using System.Threading.Tasks;

namespace Proxy.Mono.Transport.PrxNetClient
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Completes as task does, or throws TimeoutException if it has not completed in time.
        /// The task itself keeps running.
        /// </summary>
        public static async Task TimeoutAfter(this Task task, TimeSpan timeout)
        {
            using (var timeoutCancellation = new CancellationTokenSource())
            {
                Task completed = await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellation.Token));
                if (completed != task)
                {
                    throw new TimeoutException();
                }
                timeoutCancellation.Cancel();
                await task;
            }
        }

        /// <summary>
        /// Completes as task does, or throws OperationCanceledException once cancellationToken
        /// is cancelled. The task itself keeps running.
        /// </summary>
        public static async Task Attach(this Task task, CancellationToken cancellationToken)
        {
            if (!cancellationToken.CanBeCanceled)
            {
                await task;
                return;
            }

            var cancelled = new TaskCompletionSource<bool>();
            using (cancellationToken.Register(() => cancelled.TrySetResult(true)))
            {
                Task completed = await Task.WhenAny(task, cancelled.Task);
                if (completed != task)
                {
                    throw new OperationCanceledException(cancellationToken);
                }
                await task;
            }
        }

        /// <summary>
        /// Wraps task for the Begin/End pattern: the returned IAsyncResult is a Task of the
        /// same result carrying state, and callback is called with it once task has completed.
        /// </summary>
        public static IAsyncResult AsApm<T>(this Task<T> task, AsyncCallback callback, object state)
        {
            var completion = new TaskCompletionSource<T>(state);
            task.ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    completion.TrySetException(t.Exception.InnerExceptions);
                }
                else if (t.IsCanceled)
                {
                    completion.TrySetCanceled();
                }
                else
                {
                    completion.TrySetResult(t.Result);
                }
                callback?.Invoke(completion.Task);
            }, TaskScheduler.Default);
            return completion.Task;
        }

        /// <summary>
        /// The Begin/End wrapper of a task without a result.
        /// </summary>
        public static IAsyncResult AsApm(this Task task, AsyncCallback callback, object state)
        {
            return AsApm(task.ContinueWith(t =>
            {
                t.GetAwaiter().GetResult();
                return true;
            }, TaskScheduler.Default), callback, state);
        }
    }
}
