/*
 * Feeds CPU, managed-memory and total-memory samples into the monitoring data container. A timer
 * callback creates a process monitor once a process id is known, then records CPU every tick and
 * memory values. The managed-memory figure is shared between the timer and CLR event callbacks
 * through Interlocked calls. Allocation ticks add to it until the first usable GC heap-stat event,
 * after which it is replaced by the sum of per-CLR-instance heap sizes.
 */
#nullable enable
using System;
using System.Linq;
using System.Threading;
using System.Collections.Concurrent;
using DPA.Core.ControllerScope;
using DPA.Core.DataCollector.Dal.Clr;
using DPA.Core.Session;
using DPA.Monitoring.Services.Issues;
using JetBrains.Common.Util.ProcessMonitor;
using JetBrains.Diagnostics;
using JetBrains.HabitatDetector;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Monitoring.Services.EventHandlers
{
    public class CpuAndMemoryEventHandler
    {
        private ProcessMonitor? myProcessMonitor;

        public CpuAndMemoryEventHandler(Lifetime lifetime, IMonitoringSessionDataContainer dataContainer, IClrEvents source, ClrSessionTickCalculator sessionTickCalculator, ProcessLifetime processLifetime, TimerService timer)
        {
            var processMonitorLifetime = new LifetimeDefinition(lifetime);
            var previousUsage = 0D;
            var previousTime = dataContainer.Now;
            long currentManagedMemory = 0L;
            // track/monitor RAM utilization only in separate timer
            timer.Tick.Advise(processMonitorLifetime.Lifetime, _ =>
            {
                // The monitor is created at most once, on the first tick after the process id has
                // a value; earlier ticks record nothing.
                if (myProcessMonitor == null && processLifetime.ProcessId.Value.HasValue)
                {
                    myProcessMonitor = new ProcessMonitor(processLifetime.ProcessId.Value!.Value);
                }

                if (myProcessMonitor == null)
                {
                    return;
                }

                try
                {
                    var cpuUsage = myProcessMonitor.CpuUsage;
                    // Readings above 100 are replaced by the last accepted reading, so 130 records
                    // the previous value, or 0 if none was accepted yet.
                    if (cpuUsage > 100)
                    {
                        cpuUsage = previousUsage;
                    }
                    else
                    {
                        previousUsage = cpuUsage;
                    }

                    dataContainer.AddValue(MonitoringDataKind.CpuUsage, cpuUsage);
                    // On macOS, CPU is still recorded every tick, but memory is skipped until more
                    // than one second has passed since the last memory sample.
                    if (PlatformUtil.RuntimePlatform == JetPlatform.MacOsX && dataContainer.Now - previousTime <= TimeSpan.FromSeconds(1))
                    {
                        return;
                    }

                    dataContainer.AddValue(MonitoringDataKind.ManagedMemoryUsage, Interlocked.Read(ref currentManagedMemory));
                    dataContainer.AddValue(MonitoringDataKind.TotalMemoryUsage, myProcessMonitor.PrivateMemory);
                    previousTime = dataContainer.Now;
                }
                catch (Exception ex)
                {
                    Logger.GetLogger<CpuAndMemoryEventHandler>().Warn(ex);
                    // Any exception ends the timer subscription, so sampling stops for good after
                    // the first failure.
                    processMonitorLifetime.Dispose();
                }
            });

            var clrInstanceMemoryMap = new ConcurrentDictionary<ushort, long>();
            // Until this is terminated, allocation ticks add their amounts to the managed-memory
            // estimate.
            LifetimeDefinition? ltBeforeFirstHeapStat = Lifetime.Define(lifetime);
            source.OnAllocationTickWithCallstack.AdviseWithTimestamp(ltBeforeFirstHeapStat.Lifetime, allocation => { Interlocked.Add(ref currentManagedMemory, allocation.Event.Event.AllocationAmount); });
            source.OnGcHeapStat.AdviseWithTimestamp(lifetime, gcHeapStat =>
            {
                if (!sessionTickCalculator.CanConvert)
                {
                    return;
                }

                // The first heap-stat event received once tick conversion is possible stops the
                // allocation-based accumulation; later events see null and skip this.
                ltBeforeFirstHeapStat?.Terminate();
                ltBeforeFirstHeapStat = null;
                
                var amount = gcHeapStat.Event.Gen0Size + gcHeapStat.Event.Gen1Size + gcHeapStat.Event.Gen2Size + gcHeapStat.Event.LohSize + gcHeapStat.Event.PohSize;
                clrInstanceMemoryMap.AddOrUpdate(gcHeapStat.Event.ClrInstanceId, (long) amount, (_, _) => (long) amount);
                    
                // This replaces the value rather than adding to it: if instances 0 and 1 report
                // 300 and 200, the value becomes 500.
                Interlocked.Exchange(ref currentManagedMemory, clrInstanceMemoryMap.Values.Sum());
            });
        }
    }
}
