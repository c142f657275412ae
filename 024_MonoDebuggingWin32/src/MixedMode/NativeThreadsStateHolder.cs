// Plain stand-in of the native threads the native debugger of a mixed-mode session keeps suspended (it is a host program that is not in the sources).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Win32.MixedMode
{
  /// <summary>
  /// The native threads the native debugger lets run in a mixed-mode session (the others it keeps suspended); the
  /// native debugger itself suspends and resumes them, as a host program that is not in the sources.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class NativeThreadsStateHolder
  {
    private readonly object myLock = new();
    private IReadOnlyList<ulong> myRunningThreads = new List<ulong>();

    /// <summary>Every native thread but these is to stay suspended.</summary>
    public void SuspendThreads([NotNull] IEnumerable<ulong> threadsToRun)
    {
      lock (myLock)
        myRunningThreads = threadsToRun.Distinct().ToList();
    }

    /// <summary>Whether the thread is to stay suspended.</summary>
    public bool IsSuspended(ulong threadId)
    {
      lock (myLock)
        return !myRunningThreads.Contains(threadId);
    }
  }
}
