/*
 * Turns runtime JIT events into timing metrics. A jitting-started event records the method and
 * start time per OS thread. The next verbose method-load event on that thread, if it carries the
 * same method id, closes the job, and its elapsed time is added to totals per thread, per module,
 * per module and tier, and for generic methods. ReadyToRun entry-point lookups are only counted.
 * When the lifetime terminates, all totals are logged, with module ids resolved through
 * ModuleEnumerator into sanitized names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using JetBrains.Collections;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Collections;
using JetBrains.Util.Logging;
using ILogger = JetBrains.Util.ILogger;

namespace JetBrains.Rider.Backend.Product.PerformanceMonitoring
{
  public class JitEventConsumer : IRuntimeEventConsumer
  {
    /// <summary>
    /// https://medium.com/criteo-labs/c-in-depth-series-part-2-4-2-what-are-the-jit-and-clr-methodflags-of-a-given-function-420f3e3cddd4
    /// </summary>
    [Flags]
    public enum MethodFlags
    {
      None = 0,
      Dynamic = 0x1,
      Generic = 0x2,
      HasSharedGenericCode = 0x4,
      Jitted = 0x8,
      JitHelper = 0x10,
      ProfilerRejectedPrecompiledCode = 0x20,
      ReadyToRunRejectedPrecompiledCode = 0x40,
    }

    /// <summary>
    /// Values are decoded from bits 7 to 9 of the MethodFlags field in OnMethodLoadVerbose.
    /// </summary>
    public enum OptimizationTier : byte
    {
      Unknown = 0,
      MinOptJitted = 1,
      Optimized = 2,
      QuickJitted = 3,
      OptimizedTier1 = 4,
      /// <summary>
      /// i.e. a method is R2R precompiled
      /// </summary>
      ReadyToRun = 5,
      PreJIT = 255,
    }
    
    private readonly object mySync = new object();
    private readonly ILogger myLogger = Logger.GetLogger<JitEventConsumer>();
    /// <summary>
    /// Keeps only the latest started job per OS thread; a new start overwrites one that was never
    /// matched by a load event.
    /// </summary>
    private readonly Dictionary<long, JittingInProgress> myJitJobsPerThread = new Dictionary<long, JittingInProgress>();
    private readonly Dictionary<long, TimeSpan> myJitTimesPerThread = new Dictionary<long, TimeSpan>();
    private readonly Dictionary<ulong,  TimeSpan> myJitTimesPerModule = new Dictionary<ulong, TimeSpan>();
    /// <summary>
    /// Unlike the other per-module tables, this one also receives ReadyToRun entries, which is why
    /// tier totals can include them.
    /// </summary>
    private readonly Dictionary<(ulong Module, OptimizationTier), TimeSpan> myJitTimesPerModuleAndTier = new Dictionary<(ulong Module, OptimizationTier), TimeSpan>();
    private readonly Dictionary<ulong,  TimeSpan> myGenericsJitTimePerModule = new Dictionary<ulong, TimeSpan>();
    private TimeSpan myJittingTime;
    private TimeSpan myGenericMethodsJittingTime;
    private long myR2RMethodsCount;
    private long myR2RDiscardedMethodsCount;
    /// <summary>
    /// Counts load events dropped because no matching start was recorded or the elapsed time was
    /// negative.
    /// </summary>
    private long myEventsInvalid;

    public JitEventConsumer(Lifetime lifetime)
    {
      // All reporting runs once, when the lifetime terminates; the module map is taken at that
      // moment, so modules loaded and unloaded earlier cannot be named.
      lifetime.OnTermination(() =>
      {
        myLogger.LogMeasuredTime("backend.jit.total", (long)myJittingTime.TotalMilliseconds);
        myLogger.LogMeasuredTime("backend.jit.generics", (long)myGenericMethodsJittingTime.TotalMilliseconds);
        myLogger.LogMeasuredCount( "backend.jit.events.invalid.count", myEventsInvalid);
        myLogger.LogMeasuredCount("backend.jit.r2r.loaded.count", myR2RMethodsCount);
        myLogger.LogMeasuredCount("backend.jit.r2r.discarded.count", myR2RDiscardedMethodsCount);
        
        var moduleILPaths = ModuleEnumerator.Enumerate();
        var melbetraHostBin = FileSystemPath.TryParse(Environment.GetEnvironmentVariable("MELBETRA_HOST_BIN"));

        // When the path parses, it is made relative to the MELBETRA_HOST_BIN directory, and every
        // character that is not a letter or digit becomes '_', e.g. "lib/Foo.dll" gives
        // "lib_Foo_dll".
        string ToSafeModuleName(string path)
        {
          var parsed = FileSystemPath.TryParse(path);
          if (parsed.IsNotEmpty)
            path = parsed.MakeRelativeTo(melbetraHostBin).FullPath;  
          return string.Join("", path.Select(x => x.IsLetterOrDigitFast() ? x : '_')); // normalize '/' on Unix
        }
        
        bool TryGetSafeModuleName(ulong moduleId, out string name)
        {
          // Fails for unknown module ids and empty paths; the assignment never yields null, so it
          // only serves to rewrite name with its sanitized form.
          return moduleILPaths.TryGetValue(moduleId, out name) && !name.IsEmpty() && (name = ToSafeModuleName(name)) != null;
        }
        
        lock (mySync)
        {
          // Sorted descending, so top1 is the thread that spent the most time jitting; one metric
          // is written per recorded thread.
          var topTimes = myJitTimesPerThread.Values.OrderByDescending(x => x).ToArray();
          for (int i = 0; i < topTimes.Length; i++)
          {
            myLogger.LogMeasuredTime($"backend.jit.thread.top{i+1}", (long)(topTimes[i].TotalMilliseconds), dynamicThreshold:ourJitThreadTimeThreshold);
          }
          
          foreach (var (moduleId, time) in myJitTimesPerModule.OrderByDescending(x=>x.Value))
          {
            if (TryGetSafeModuleName(moduleId, out var name))
              myLogger.LogMeasuredTime($"backend.jit.module.{name}", (long)time.TotalMilliseconds, dynamicThreshold:ourJitModuleTimeThreshold);
          }
          
          foreach (var ((moduleId, optimizationTier), time) in myJitTimesPerModuleAndTier.OrderByDescending(x => x.Value))
          {
            if (TryGetSafeModuleName(moduleId, out var name))
              myLogger.LogMeasuredTime($"backend.jit.tier.{optimizationTier}.module.{name}", (long)time.TotalMilliseconds, dynamicThreshold:ourJitModuleTimeThreshold);
          }
          
          // This table is written in dictionary order, unlike the sorted tables above.
          foreach (var (moduleId, time) in myGenericsJitTimePerModule)
          {
            if (TryGetSafeModuleName(moduleId, out var name))
              myLogger.LogMeasuredTime($"backend.jit.generics.module.{name}", (long)time.TotalMilliseconds, dynamicThreshold: ourJitModuleTimeThreshold);
          }
          
          // Sums time per tier across all modules, e.g. Optimized at 5 ms in one module and 7 ms
          // in another gives backend.jit.tier.Optimized = 12.
          foreach (var (optimizationTier, time) in myJitTimesPerModuleAndTier.GroupBy(x=>x.Key.Item2).ToDictionary(x => x.Key, x => x.Aggregate(TimeSpan.Zero, (a, c) => a.Add(c.Value))))
          {
            myLogger.LogMeasuredTime($"backend.jit.tier.{optimizationTier}", (long)time.TotalMilliseconds);
          }
        }
      });
    }


    private static readonly TimeSpan ourJitThreadTimeThreshold = 100.Milliseconds();
    private static readonly TimeSpan ourJitModuleTimeThreshold = 10.Milliseconds();

    public void OnJittingStarted(EventWrittenEventArgs @event)
    {
      var methodId = @event.GetFieldValue<ulong>("MethodID");
      var timestamp = @event.GetTimestamp();
      var threadId = @event.GetOSThreadID();

      myJitJobsPerThread[threadId] = new JittingInProgress { MethodId = methodId, StartTime = timestamp };
    }

    public void OnMethodLoadVerbose(EventWrittenEventArgs @event)
    {
      var methodId = @event.GetFieldValue<ulong>("MethodID");
      var moduleId = @event.GetFieldValue<ulong>("ModuleID");
      var methodFlags = @event.GetFieldValue<uint>("MethodFlags");
      // The tier sits in bits 7 to 9: flags 0x108 give (0x108 >> 7) & 7 = 2, which is Optimized.
      var optimizationTier = (OptimizationTier)(byte)((methodFlags >> 7) & 0x7);
      // Bit 0x2 is the Generic flag of MethodFlags.
      var isWithGenericArguments = (methodFlags & 2) != 0;
      var threadId = @event.GetOSThreadID();
      var timestamp = @event.GetTimestamp();
      if (!myJitJobsPerThread.TryGetValue(threadId, out var startJobInfo))
      {
        myEventsInvalid++;
        return; //started before profiling
      }

      // A load on the same thread for a different method cannot close the pending job, so it is
      // counted as invalid and the job stays open.
      if (startJobInfo.MethodId != methodId)
      {
        myEventsInvalid++;
        return; // R2R one?
      }

      // Both timestamps come from events on the same thread; a negative difference is rejected
      // rather than subtracted from the totals.
      var time = timestamp - startJobInfo.StartTime;
      if (time < TimeSpan.Zero)
      {
        myEventsInvalid++;
        return;
      }

      lock (mySync)
      {
        // ReadyToRun loads are left out of all jitting totals but are still recorded per module
        // and tier below.
        if (optimizationTier != OptimizationTier.ReadyToRun)
        {
          myJittingTime += time;
          Init(myJitTimesPerThread, threadId);
          myJitTimesPerThread[threadId] += time;
          Init(myJitTimesPerModule, moduleId);
          myJitTimesPerModule[moduleId] += time;

          if (isWithGenericArguments)
          {
            myGenericMethodsJittingTime += time;
            Init(myGenericsJitTimePerModule, moduleId);
            myGenericsJitTimePerModule[moduleId] += time;
          }
        }
      
        var key = (moduleId, optimizationTier);
        Init(myJitTimesPerModuleAndTier, key);
        myJitTimesPerModuleAndTier[key] += time;
      }
    }

    public void OnR2RGetEntryPoint(EventWrittenEventArgs @event)
    {
      // https://github.com/dotnet/runtime/blob/master/docs/design/coreclr/jit/ReadyToRun.md
      var entryPoint = @event.GetFieldValue<ulong>("EntryPoint");
      // A nonzero entry point counts as a loaded precompiled method, and zero counts as a
      // discarded one.
      if (entryPoint != 0)
      {
        myR2RMethodsCount++;
        return;
      }
      
      myR2RDiscardedMethodsCount++;
    }

    /// <summary>
    /// Seeds a missing key with the default (zero) so the following += on the indexer does not
    /// throw KeyNotFoundException.
    /// </summary>
    private static void Init<TKey, TValue>(Dictionary<TKey, TValue> dict, TKey key) where TValue : struct
    {
      if (!dict.ContainsKey(key))
      {
        dict[key] = default(TValue);
      }
    }

    public EventLevel EventLevel => EventLevel.Verbose;
    /// <summary>
    /// RuntimeEventListener ORs this mask with the other consumers' keywords before enabling the
    /// runtime source.
    /// </summary>
    public EventKeywords EventKeywords => (EventKeywords)0x20_0000_0010; // Jit

    public void ConsumeEvent(EventWrittenEventArgs eventArgs)
    {
      const int MethodLoadVerbose = 143;
      const int MethodJittingStarted = 145;
      const int R2RGetEntryPoint = 159; 
      
      // JIT (Just-in-Time) compiler: https://blogs.msdn.microsoft.com/seteplia/2017/09/20/diagnosing-net-core-performance-issues-with-net-core-event-source-instrumentation/
      switch (eventArgs.EventId)
      {
        case MethodJittingStarted:
          OnJittingStarted(eventArgs);
          break;
        case MethodLoadVerbose:
          OnMethodLoadVerbose(eventArgs);
          break;
        case R2RGetEntryPoint:
          OnR2RGetEntryPoint(eventArgs);
          break;
      }
    }
  }
}
