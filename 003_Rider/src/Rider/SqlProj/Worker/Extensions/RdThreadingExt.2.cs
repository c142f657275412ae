#nullable enable

using System;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using Rider.Sqlproj.Worker.Rd;

namespace Rider.Sqlproj.Worker.Extensions
{
    internal static class RdThreadingExt
    {
        /// <summary>
        /// Subscribes to the <paramref name="source"/> and queues handler for execution using <see cref="Scheduler"/> of
        /// protocol under <see cref="model"/>, if any
        /// </summary>
        /// <param name="source">Source to subscribe</param>
        /// <param name="model">Model to find scheduler</param>
        /// <param name="lifetime">Any lifetime which is suitable for subscription</param>
        /// <param name="handler">Handler that process each source update</param>
        /// <typeparam name="T">Type of the value used in the source</typeparam>
        /// <typeparam name="TRd">Type of the RD model</typeparam>
        public static void AdviseOn<T, TRd>(this ISource<T> source, RdModel<TRd> model, Lifetime lifetime, Action<T> handler)
            where TRd : RdBindableBase
        {
            source.Advise(lifetime, value => model.Queue(() => handler.Invoke(value)));
        }
        
        /// <summary>
        /// Queues the <paramref name="action"/> for execution and <b>waits</b> for it's result using this scheduler,
        /// also respects the <paramref name="lifetime"/> for cancelling waiters
        /// </summary>
        public static T QueueAndWait<T>(this IScheduler scheduler, Func<T> action, Lifetime lifetime)
        {
            var resultRef = default(T);
            Exception? exception = null;
            var completed = false;

            using (var waiter = new AutoResetEvent(false))
            using (var nested = lifetime.CreateNested())
            {
                void WaiterTermination()
                {
                    waiter.Set();
                }
                
                // Ending the lifetime wakes the waiter so a cancelled caller is not stuck waiting.
                nested.Lifetime.OnTermination(WaiterTermination);

                scheduler.InvokeOrQueue(() =>
                {
                    try
                    {
                        resultRef = action();
                    }
                    catch (Exception e)
                    {
                        exception = e;
                    }
                    finally
                    {
                        completed = true;
                        using var cookie = nested.Lifetime.UsingExecuteIfAlive();
                        if (cookie.Succeed) waiter.Set();
                    }
                });

                waiter.WaitOne();
            }

            if (!completed)
            {
                throw new OperationCanceledException();
            }

            if (exception is not null)
            {
                // Rethrowing this way replaces the original stack trace with this location.
                throw exception;
            }
            
            return resultRef;
        }

        /// <summary>
        /// Passes <paramref name="action"/> for execution using the protocol scheduler of <see cref="rdModel"/> (if any)
        /// with respect to <see cref="RdModel{TRd}.Lifetime"/>
        /// </summary>
        public static void InvokeOrQueue<T>(this RdModel<T> rdModel, Action action) where T : RdBindableBase
        {
            var proto = rdModel.Model.TryGetProto();
            // With no bound protocol the action is silently skipped.
            if (proto is null) return;
            
            proto.Scheduler.InvokeOrQueue(rdModel.Lifetime, action);
        }
        
        /// <summary>
        /// Passes <paramref name="action"/> for execution using the protocol scheduler of <see cref="rdModel"/> (if any)
        /// </summary>
        public static void Queue<T>(this RdModel<T> rdModel, Action action) where T : RdBindableBase
        {
            rdModel.Model.TryGetProto()?.Scheduler.Queue(action);
        }

        /// <summary>
        /// Passes <paramref name="action"/> for execution using the protocol scheduler of <see cref="rdModel"/> (if any)
        /// with respect to custom <see cref="lifetime"/>
        /// </summary>
        public static void QueueIfAlive<T>(this RdModel<T> rdModel, Lifetime lifetime, Action action)
            where T : RdBindableBase
        {
            rdModel.Model.TryGetProto()?.Scheduler.Queue(() =>
            {
                // The lifetime is checked on the scheduler thread at run time, not when queued,
                // and it is held alive while the action runs.
                using var cookie = lifetime.UsingExecuteIfAlive();
                if (cookie.Succeed) action();
            });
        }
    }
}
