/*
 * Attaches to a target process through ClrMD, walks the managed stack of each live thread and
 * sorts threads into empty, runaway, well-known or useful ones; only useful threads are returned,
 * along with counts of the others. When the target needs a 32-bit worker, collection runs in a
 * helper process and its serialized result is read back. A nested lifetime, which can end after an
 * optional timeout, bounds the walk. Runtime metadata can be cached per PID, and a background loop
 * evicts entries whose process has changed or is gone.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Reflection;
using JetBrains.Rider.Model.ClrStackWorker;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Collections;
using Microsoft.Diagnostics.Runtime;
using ClrThread = JetBrains.Rider.Model.ClrStackWorker.ClrThread;

namespace JetBrains.ClrStack.Worker;

internal static class StackTracesCollector
{
  public static CollectStackTracesResult CollectStackTracesSync(Lifetime outerLifetime, ExecuteOptions options, bool useCache)
  {
    try
    {
      return DoCollectStackTracesSync(outerLifetime, options, useCache);
    }
    finally
    {
        // Sits in finally so the resume attempt runs on every exit path, including exceptions
        // thrown by the 32-bit delegation.
        MacProcessResume.TryForceResume(options.Pid);
    }
  }


  private static CollectStackTracesResult DoCollectStackTracesSync(Lifetime outerLifetime, ExecuteOptions options,
    bool useCache)
  {
      if (RunProcessHelper.ShouldRun32BitProcess(options.Pid))
      {
        try
        {
          // The helper process sends the result back serialized, and it is read with a fresh
          // context that uses client-side identities.
          return RunProcessHelper.ExecuteIn32BitProcessAndGetResult<CollectStackTracesResult>(outerLifetime, options,
            reader => CollectStackTracesResult.Read(
              new SerializationCtx(new Serializers(), new SequentialIdentities(IdKind.Client), null), reader));
        }
        catch (ProcessHasExitedException e)
        {
          // A target that has already exited becomes an error message with zero counts instead of
          // an exception.
          return new(string.Format("Process: {0} has already exited", e.Pid), 0, 0, 0, new List<ClrThread>());
        }
      }

    return CollectStackTracesSyncInternal(outerLifetime, options, useCache);
  }

  private static CollectStackTracesResult CollectStackTracesSyncInternal(Lifetime outerLifetime,
    ExecuteOptions options, bool useCache)
  {
    using var lifetimeDefinition = outerLifetime.CreateNested();
    lifetimeDefinition.TerminationTimeoutKind = LifetimeTerminationTimeoutKind.FailFast;
    // A null TimeoutMs means no deadline; with 5000, the lifetime ends after 5 s and the frame
    // walk is cancelled through ThrowIfNotAlive.
    var lifetime = options.TimeoutMs is { } ms
      ? lifetimeDefinition.Lifetime.CreateTerminatedAfter(ms.Milliseconds())
      : lifetimeDefinition.Lifetime;

    using var cookie = lifetime.UsingExecuteIfAlive(false);
    // A lifetime that has already ended throws here, outside the try, so it propagates instead of
    // becoming a "Timeout" result.
    if (!cookie.Succeed)
      throw new OperationCanceledException(lifetime);

    try
    {
      // The info is bound to the definition's lifetime rather than the timed one, so it is
      // disposed either by the using or when the definition terminates, whichever comes first.
      var clrStackInfo = GetClrStackInfo(lifetimeDefinition.Lifetime, options, useCache);
      using var _ = clrStackInfo;
      using var runtime = clrStackInfo.CLRInfo.CreateRuntime();

      var result = new List<ClrThread>();
      var emptyThreads = 0;
      var infinityLoopCount = 0;
      var wellKnownCount = 0;

      foreach (var clrThread in runtime.Threads)
      {
        if (!clrThread.IsAlive) continue;
        // Each call creates its own detector, so loop counts never carry over between threads.
        var (thread, kind) = GetStackTraces(lifetime, options.Suspend, clrThread);
        switch (kind)
        {
          case ClrThreadKind.Empty:
            ++emptyThreads;
            break;
          case ClrThreadKind.InfinityLoop:
            ++infinityLoopCount;
            break;
          case ClrThreadKind.WellKnown:
            ++wellKnownCount;
            break;
          case ClrThreadKind.Useful:
            // Thread is non-null only for Useful.
            result.Add(thread!);
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }

      return new(null, wellKnownCount, emptyThreads, infinityLoopCount, result);
    }
    catch (Exception e) when (e.IsOperationCanceled())
    {
      // Cancellation coming from the caller's lifetime is rethrown; only the internal timeout
      // becomes a "Timeout" result.
      outerLifetime.ThrowIfNotAlive();
      return new("Timeout", 0, 0, 0, new List<ClrThread>());
    }
    catch (Exception e)
    {
      outerLifetime.ThrowIfNotAlive();
      // Other failures are written to stderr and returned as text with zero counts.
      Console.Error.WriteLine(e);
      return new(e.ToString(), 0, 0, 0, new List<ClrThread>());
    }
  }

  /// <summary>
  /// Created on first use. Creation also starts an endless background loop that runs hourly and
  /// drops an entry when its PID now has a different start time or when looking up the process
  /// throws.
  /// </summary>
  private static readonly Lazy<ConcurrentDictionary<int, PerProcessCache>> ourMyCache = new(() =>
  {
    var dictionary = new ConcurrentDictionary<int, PerProcessCache>();
    TaskEx.NoAwait(Task.Run(async () =>
    {
      while (true)
      {
        await Task.Delay(1.Hour());
        foreach (var (pid, cache) in dictionary.ToArray())
        {
          try
          {
            if (Process.GetProcessById(pid).StartTime == cache.StartTime)
              continue;
          }
          catch
          {
            // ignored
          }
          dictionary.Remove(pid, out _);
        }
      }
    }));
    return dictionary;
  });

  private record struct StackTracesResult([CanBeNull] ClrThread Thread, ClrThreadKind Kind);

  private class InfinityLoopException : Exception
  {
  }

  private interface IInfinityLoopDetectorStrategy
  {
    public void CheckAndThrow(ClrStackFrame frame);
  }

  private class SuspendChecker : IInfinityLoopDetectorStrategy
  {
    private readonly Dictionary<ulong, int> myPointerToCount = new(100);
    private int myTotalCount = 0;

    public void CheckAndThrow(ClrStackFrame frame)
    {
      var currentCount = myPointerToCount.GetValueOrDefault(frame.StackPointer) + 1;
      // A stack pointer seen more than 10 times, or more than 20000 frames in total, counts as a
      // runaway walk; for example, the 11th frame at the same pointer throws.
      if (currentCount > 10 || (++myTotalCount) > 20000)
        throw new InfinityLoopException();
      myPointerToCount[frame.StackPointer] = currentCount;
    }
  }

  private class NonSuspendChecker : IInfinityLoopDetectorStrategy
  {
    private int myTotalCount = 0;

    public void CheckAndThrow(ClrStackFrame frame)
    {
      // Without suspension, only the 20000-frame cap applies.
      if (++myTotalCount > 20000)
        throw new InfinityLoopException();
    }
  }

  private class ClrStackInfo : IDisposable
  {
    [CanBeNull]
    private DataTarget myTarget;

    public ClrStackInfo(DataTarget target,
      ClrInfo clrInfo)
    {
      CLRInfo = clrInfo;
      myTarget = target;
    }

    public ClrInfo CLRInfo { get; }

    public void Dispose()
    {
      // The exchange to null makes the target's Dispose run at most once, even though both
      // lifetime termination and the using call this method.
      Interlocked.Exchange(ref myTarget, null)?.Dispose();
    }
  }

  private static DataTarget AttachToProcess(ExecuteOptions options)
  {
    // Snapshot attach is used only on Windows; otherwise the process is attached directly,
    // suspended if requested.
    if (options.CreateSnapshotAndAttach && PlatformUtil.IsRunningUnderWindows)
      return DataTarget.CreateSnapshotAndAttach(options.Pid);
    return DataTarget.AttachToProcess(options.Pid, options.Suspend);
  }

  private static IInfinityLoopDetectorStrategy GetStrategy(bool suspend)
  {
    return suspend
      ? new SuspendChecker()
      : new NonSuspendChecker();
  }

  private static ClrStackInfo GetClrStackInfo(Lifetime defLifetime, ExecuteOptions options,
    bool useCache)
  {
    var cache = useCache ? GetOrCreateCache(options) : null;
    var target = AttachToProcess(options);
    try
    {
      ClrStackInfo clrStackInfo;
      if (cache != null)
      {
        // On the cached path, the runtime module is rebuilt from the stored image base and file
        // name, and the cached provider yields the ClrInfo. The private "_clrs" member is then set
        // so the target's runtime list holds only that entry.
        var module = ModuleInfo.TryCreate(target.DataReader, cache.ImageBase, cache.FileName);
        var clrInfo = cache.ClrInfoProvider.ProvideClrInfoForModule(target, module);
        target.SetDynamicFieldOrProperty("_clrs",
          ImmutableArray.Create<ClrInfo>().Add(clrInfo));
        clrStackInfo = new(target, clrInfo);
      }
      else
      {
        var clrInfo = GetFirstClrVersion(target);
        clrStackInfo = new(target, clrInfo);
      }

      // If the lifetime has already ended, the info is disposed at once and cancellation is
      // thrown; otherwise disposal is tied to termination.
      if (!defLifetime.TryOnTermination(clrStackInfo.Dispose))
      {
        clrStackInfo.Dispose();
        throw new LifetimeCanceledException(defLifetime);
      }

      return clrStackInfo;
    }
    catch
    {
      // On any failure, the attached target is released before the exception is rethrown.
      target.Dispose();
      throw;
    }
  }

  private record PerProcessCache(ulong ImageBase, string FileName, Version Version, DateTime StartTime,
    IClrInfoProvider ClrInfoProvider);

  private static PerProcessCache GetOrCreateCache(ExecuteOptions options)
  {
    var process = Process.GetProcessById(options.Pid);
    var startTime = process.StartTime;
    var cache = ourMyCache.Value;
    // Comparing start times keeps a reused PID from getting a stale entry.
    if (cache.TryGetValue(options.Pid, out var value))
    {
      if (process.StartTime == value.StartTime)
        return value;
      cache.Remove(options.Pid, out _);
    }

    // The cache-building attach never suspends, whatever the options say.
    using var target = AttachToProcess(options with { Suspend = false });
    var clrInfo = GetFirstClrVersion(target);
    // The provider is read from a non-public property so that later attaches can reuse it.
    var provider = clrInfo.GetDynamicProperty<IClrInfoProvider>("ClrInfoProvider");

    var result = new PerProcessCache(clrInfo.ModuleInfo.ImageBase,
      clrInfo.ModuleInfo.FileName, clrInfo.Version, startTime, provider);
    cache[options.Pid] = result;
    return result;
  }

  private static ClrInfo GetFirstClrVersion(DataTarget target)
  {
    // Only the first runtime found is used; a process with none throws.
    return target.ClrVersions.FirstOrDefault() ?? throw new Exception("CLR not found in process");
  }


  private static StackTracesResult GetStackTraces(Lifetime lifetime, bool suspend, Microsoft.Diagnostics.Runtime.ClrThread clrThread)
  {
    try
    {
      var strategy = GetStrategy(suspend);
      var stackTraces = EnumerateStackTracesWithInfinityLoopInterruption(lifetime, clrThread, strategy).ToArray();
      // The checks run in order: empty first, then well-known, and anything left is useful.
      if (stackTraces.Length == 0)
        return new(null, ClrThreadKind.Empty);
      if (ThreadsToFilter.IsWellKnownThread(stackTraces))
      {
        return new(null, ClrThreadKind.WellKnown);
      }

      return new StackTracesResult(new(clrThread.ManagedThreadId, stackTraces), ClrThreadKind.Useful);
    }
    catch (InfinityLoopException)
    {
      return new(null, ClrThreadKind.InfinityLoop);
    }
  }

  private static IEnumerable<string> EnumerateStackTracesWithInfinityLoopInterruption(Lifetime lifetime,
    Microsoft.Diagnostics.Runtime.ClrThread clrThread, IInfinityLoopDetectorStrategy strategy)
  {
    foreach (var frame in clrThread.EnumerateStackTrace())
    {
      // Checked on every frame, so a timeout stops the walk partway through a thread.
      lifetime.ThrowIfNotAlive();
      strategy.CheckAndThrow(frame);

      var stackTrace = frame.ToString();
      // Blank frame strings are skipped and do not count as stack entries.
      if (!stackTrace.IsNullOrWhitespace())
        yield return stackTrace;
    }
  }

  private enum ClrThreadKind
  {
    Empty,
    InfinityLoop,
    WellKnown,
    Useful
  }
}
