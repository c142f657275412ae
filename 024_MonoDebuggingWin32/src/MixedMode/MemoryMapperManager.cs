// Plain stand-in of the memory the native debugger of a mixed-mode session maps with this debugger (the native debugger is a host program that is not in the sources).
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Interop.WinApi;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Win32.MixedMode.LLDBCommands;

namespace Mono.Debugging.Win32.MixedMode
{
  /// <summary>
  /// The channel to the native debugger's helper in a mixed-mode session: its requests, the answers the helper
  /// commands give them, and the debug events it is to process. A plain stand-in of the memory both sides map: the
  /// native debugger is a host program that is not in the sources; it hands its requests in here, and the answers
  /// and events wait here for it.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class MemoryMapperManager
  {
    private readonly CorDebuggerSession mySession;
    private readonly ILogger myLogger;
    private readonly ConcurrentQueue<DEBUG_EVENT> myEvents = new();
    private IReadOnlyList<ILLDBHelperCommand> myCommands;

    public MemoryMapperManager([NotNull] CorDebuggerSession session, [NotNull] ILogger logger)
    {
      mySession = session;
      myLogger = logger;
    }

    /// <summary>The answer to the helper's last request.</summary>
    [CanBeNull] public object Answer { get; private set; }

    public void SetAnswerContext([CanBeNull] object answer) => Answer = answer;

    public void WriteEventToBeProcessedByLldb(DEBUG_EVENT ev) => myEvents.Enqueue(ev);

    /// <summary>The next event for the native debugger; false when there is none.</summary>
    public bool TryReadEvent(out DEBUG_EVENT ev) => myEvents.TryDequeue(out ev);

    /// <summary>A request of the helper: the command of its kind answers it, on the debugger's main thread where the command asks for it.</summary>
    public void OnRequest([NotNull] object request)
    {
      var command = GetCommands().FirstOrDefault(x => x.IsApplicable(request));
      if (command == null)
      {
        myLogger.Warn($"No command answers {request.GetType().Name}");
        return;
      }

      void Answer() => command.SendRequest(command.Execute(request), this);
      if (command.RequiresMainThread)
        mySession.QueuedTasks.QueueUserRequestToMainThread(request.GetType().Name, Answer);
      else
        Answer();
    }

    [NotNull]
    private IReadOnlyList<ILLDBHelperCommand> GetCommands() => myCommands ??= new ILLDBHelperCommand[]
    {
      new PauseLLDBCommand(mySession, mySession.GetComponent<MixedModeEventsProcessingThread>(), mySession.GetComponent<MixedModeThreadsTracker>()),
      new SetBreakpointLLDBHelperCommand(mySession, myLogger),
      new SetThreadContextCommand(mySession),
      new SetThreadStateLLDBCommand(mySession, myLogger, mySession.GetComponent<NativeThreadsStateHolder>()),
      new HelpNativeStackWalk(mySession)
    };
  }
}
