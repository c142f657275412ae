using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Util;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Win32.CorCalls
{
  /// <summary>
  /// A function evaluation in the debuggee: what the runtime's eval is asked to run on the thread.
  /// The session starts it (<see cref="CorDebuggerSession.RuntimeInvoke"/>), lets the debuggee run
  /// and waits for the runtime's eval-complete (or eval-exception) event of the eval.
  /// </summary>
  public abstract class CorCall
  {
    protected CorCall([NotNull] CorDebuggerSession session, [NotNull] IThread thread, [NotNull] IValueFetchOptions options,
      [NotNull] ICorDebugEval eval)
    {
      Session = session;
      Thread = thread;
      ValueFetchOptions = options;
      Eval = eval;
    }

    [NotNull] protected CorDebuggerSession Session { get; }

    [NotNull] public IThread Thread { get; }

    [NotNull] public IValueFetchOptions ValueFetchOptions { get; }

    /// <summary>The eval of the thread that runs the call.</summary>
    [NotNull] public ICorDebugEval Eval { get; }

    [NotNull] protected ILogger Logger => Session.Logger;

    /// <summary>What the call runs, as the log and the running evaluations tell it.</summary>
    [NotNull] public abstract string Description { get; }

    /// <summary>Sets the eval up to run the call once the debuggee goes on; the runtime's result code.</summary>
    public abstract int Start();

    public override string ToString() => Description;
  }
}
