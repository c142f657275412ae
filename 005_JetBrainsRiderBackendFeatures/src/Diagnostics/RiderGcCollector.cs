/*
 * Runs a full garbage collection on a recurring schedule for as long as the solution lifetime
 * lasts, and writes a verbose log entry after each run. Each entry gives the time taken and a
 * snapshot of memory sizes and per-generation GC counts taken from
 * RiderMemoryUsageIndicator.GetState.
 */
using System;
using System.Diagnostics;
using System.Text;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [SolutionComponent]
  public class RiderGcCollector
  {
    private static readonly TimeSpan ourDefaultInterval = TimeSpan.FromMinutes(60);
    private readonly ILogger myLogger;
    public RiderGcCollector(Lifetime lifetime, ILogger logger, IThreading threading)
    {
      myLogger = logger;
      // The first run happens one interval after construction, not immediately, and then repeats
      // every 60 minutes until the lifetime ends.
      threading.Tasks.QueueRecurring(lifetime, Collect, DateTime.Now + ourDefaultInterval, ourDefaultInterval);
    }

    private void Collect()
    {
      myLogger.Verbose("Started UltraGcCollect.");
      var stopWatch = Stopwatch.StartNew();
      GcUtil.UltraCollect();
      stopWatch.Stop();
      myLogger.Verbose($"Finished UltraGcCollect ({stopWatch.ElapsedMilliseconds} ms): " + Environment.NewLine +
                       MemoryStateToString(RiderMemoryUsageIndicator.GetState()));
    }

    private static string MemoryStateToString(RdMemoryUsageState state)
    {
      var sb = new StringBuilder();
      sb.AppendLine("Allocated managed memory : " + MemoryToStr(state.AllocatedManagedMemory));
      sb.AppendLine("Working set              : " + MemoryToStr(state.WorkingSet));
      sb.AppendLine("Private memory size      : " + MemoryToStr(state.PrivateMemorySize));
      sb.AppendLine("Virtual memory size      : " + MemoryToStr(state.VirtualMemorySize));

      // One line per generation, with the index as the generation number.
      for (var i = 0; i < state.CollectionCount.Count; i++)
      {
        sb.AppendLine("GC(" + i + ")   : " + state.CollectionCount[i]);
      }

      sb.AppendLine("GC(LOH) : " + state.LohCollectionCount);

      return sb.ToString();
    }

    /// <summary>
    /// Truncating integer division: 1,048,575 bytes prints as "0 MB".
    /// </summary>
    private static string MemoryToStr(long memoryInBytes) => memoryInBytes / 1024 / 1024 + " MB";
  }
}
