using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Debugger.CorApi.ComInterop.Eventing;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Win32.RuntimeEventProcessing
{
  /// <summary>
  /// The callbacks of the debugging API as the session's signals: the host's callback object hands
  /// each event in; the session's components advise the ones they handle.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorRuntimeEventProcessor
  {
    private readonly CorDebuggerSession mySession;

    public CorRuntimeEventProcessor([NotNull] CorDebuggerSession session) => mySession = session;

    [NotNull] public ISignal<FrameIPChangeArg> OnFrameIPChanged { get; } = new Signal<FrameIPChangeArg>();

    [NotNull] public ISignal<CorExceptionUnwind2EventArgs> OnExceptionUnwind2 { get; } = new Signal<CorExceptionUnwind2EventArgs>();

    [NotNull] public ISignal<CorFunctionRemapCompleteEventArgs> OnFunctionRemapCompleteCalled { get; } = new Signal<CorFunctionRemapCompleteEventArgs>();

    /// <summary>An exception was thrown, caught or left unhandled: the exception events processor decides whether the debuggee stops.</summary>
    public void Exception2([NotNull] CorException2EventArgs args) => mySession.CorExceptionEventsProcessor.OnException2(args);

    public void ExceptionUnwind2([NotNull] CorExceptionUnwind2EventArgs args) => OnExceptionUnwind2.Fire(args);

    public void FunctionRemapComplete([NotNull] CorFunctionRemapCompleteEventArgs args) => OnFunctionRemapCompleteCalled.Fire(args);

    public void FrameIPChanged([NotNull] FrameIPChangeArg args) => OnFrameIPChanged.Fire(args);
  }
}
