using System.Collections.Concurrent;
using JetBrains.Annotations;
using JetBrains.Interop.WinApi;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Win32.MixedMode
{
  /// <summary>
  /// The channel to the native debugger's helper in a mixed-mode session: the answers to its requests and the
  /// debug events it is to process. A plain stand-in of the memory both sides map: the native debugger is a host
  /// program that is not in the sources; the answers and events wait here for it.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class MemoryMapperManager
  {
    private readonly ConcurrentQueue<DEBUG_EVENT> myEvents = new();

    /// <summary>The answer to the helper's last request.</summary>
    [CanBeNull] public object Answer { get; private set; }

    public void SetAnswerContext([CanBeNull] object answer) => Answer = answer;

    public void WriteEventToBeProcessedByLldb(DEBUG_EVENT ev) => myEvents.Enqueue(ev);

    /// <summary>The next event for the native debugger; false when there is none.</summary>
    public bool TryReadEvent(out DEBUG_EVENT ev) => myEvents.TryDequeue(out ev);
  }
}
