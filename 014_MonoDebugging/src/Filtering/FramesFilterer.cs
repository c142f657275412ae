/*
 * Works out which frame indices of a call stack should be hidden by merging the results of every
 * registered frame filterer. Results are cached per call stack in a dictionary read through the
 * session's timestamped value on each call.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Backend;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Utils;

namespace Mono.Debugging.Filtering
{
  public abstract class FramesFilterer<TFrame> : IFramesFilterer
  {
    private readonly IEnumerable<IFrameFilterer<TFrame>> myFrameFilterers;
    private readonly ILogger myLog;

    private readonly TimestampedValue<Dictionary<ICallStack, HashSet<int>>> myCache;

    protected FramesFilterer(
      [NotNull] IDebuggerSessionInternal debuggerSession,
      [NotNull] IEnumerable<IFrameFilterer<TFrame>> frameFilterers)
    {
      myFrameFilterers = frameFilterers;
      myLog = JetBrains.Util.Logging.Logger.GetLogger<FramesFilterer<TFrame>>();
      myCache = debuggerSession.CreateTimestampedValue(() => new Dictionary<ICallStack, HashSet<int>>());
    }

    public IReadOnlyCollection<int> GetFramesToFilterOut(ICallStack callStack)
    {
      // A call stack that is not an ICallStack<TFrame> makes this cast throw.
      var callstack = (ICallStack<TFrame>)callStack;
      var cache = myCache.Value;
      return cache.TryGetValue(callstack, out var value) ? value : AddToCache(callstack, cache);
    }

    [NotNull]
    private IReadOnlyCollection<int> AddToCache(
      [NotNull] ICallStack<TFrame> callStack, [NotNull] IDictionary<ICallStack, HashSet<int>> cache)
    {
      var framesToFilterOut = new HashSet<int>();

      foreach (var frameFilterer in myFrameFilterers)
      {
        try
        {
          // Results are unioned, so an index reported by several filterers appears once.
          framesToFilterOut.AddRange(frameFilterer.Filter(callStack));
        }
        catch (Exception e)
        {
          // A failing filterer is logged and skipped, and the others still contribute.
          myLog.Error("FrameFilterer = " + frameFilterer.GetType().Name + " failed", e);
        }
      }

      // The set is cached even when it is empty or partial, so the filterers run once per call
      // stack for as long as this cache lives.
      return cache[callStack] = framesToFilterOut;
    }
  }
}
