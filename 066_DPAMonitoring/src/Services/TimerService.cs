/*
 * Publishes a Tick signal about 30 times per second, carrying a QPC timestamp, from a timer that
 * is disposed when the given lifetime ends. An interlocked flag drops a tick while the previous
 * one is still being handled.
 */
using System;
using System.Threading;
using JetBrains.DataFlow;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util;
using JetBrains.Lifetimes;
using JetBrains.Util.Logging;

namespace DPA.Monitoring.Services
{
    public class TimerService
    {
        /// <summary>
        /// 0 while idle, 1 while Tick handlers run.
        /// </summary>
        private long myIsProcessing;
        public TimerService(Lifetime lifetime)
        {
            var timer = new Timer(
                x =>
                    {
                        // A tick arriving while handlers still run is dropped, not queued, so
                        // handlers are not run concurrently by this timer.
                        if(Interlocked.CompareExchange(ref myIsProcessing,1,0)  == 1)
                            return;
                        
                        // Subscriber exceptions are logged here, so the flag reset below still
                        // runs.
                        Logger.Catch(
                            () => { Tick.Fire((ulong)ProcessInfoApi.QpcTimestamp); });
                        
                        Interlocked.Exchange(ref myIsProcessing,0);
                    }, null, TimeSpan.Zero, TimeSpan.FromSeconds(1D / 30));

            // this is guaranteed to remove the handler after lifetime termination
            lifetime.AddDispose(timer);
        }

        public ISignal<ulong> Tick { get; } = new Signal<ulong>("TimerService");
    }
}
