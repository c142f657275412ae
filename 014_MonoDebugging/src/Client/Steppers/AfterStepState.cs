using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Backend.Threads;

namespace Mono.Debugging.Client.Steppers
{
  /// <summary>
  /// Information about the thread in the moment after performed step operation.
  /// </summary>
  /// <typeparam name="TThread">Actual thread type.</typeparam>
  /// <typeparam name="TStepContext">The type of step context.</typeparam>
  public abstract class AfterStepState<TThread, TStepContext>
    where TThread : class
    where TStepContext : StepContext<TThread>
  {
    /// <summary>
    /// The thread where the steps are performed.
    /// </summary>
    [NotNull]
    public readonly IThread<TThread> Thread;

    /// <summary>
    /// Determines whether there are queued callbacks on the given thread.
    /// </summary>
    /// <returns><see langword="true"/> if there are queued callbacks on the given thread.</returns>
    public abstract bool HasQueuedCallbacks(TThread thread);

    /// <summary>
    /// Determines the state is valid after stepping or not.
    /// </summary>
    /// <returns><see langword="true"/> if the state is valid; <see langword="false"/> otherwise.</returns>
    public abstract bool IsValid();

    /// <summary>
    /// Determines the current state support continue on step operation.
    /// </summary>
    /// <returns><see langword="true"/> if there is no necessity to step more; <see langword="false"/> otherwise.</returns>
    public abstract bool ContinueOnStepIn();

    /// <summary>
    /// Determines whether the current state is marked as the user-code.
    /// </summary>
    /// <returns><see langword="true"/> if the current state is inside the user-code; <see langword="false"/> otherwise.</returns>
    public abstract bool IsUserCode();

    /// <summary>
    /// Determines whether the current state is marked as the step-through.
    /// </summary>
    /// <returns><see langword="true"/> if the current state is inside the step-through method; <see langword="false"/> otherwise.</returns>
    public abstract bool IsDebuggerStepThrough();

    /// <summary>
    /// Determines whether the current state is marked as the debugger hidden.
    /// </summary>
    /// <returns><see langword="true"/> if the current state is inside the debugger hidden method; <see langword="false"/> otherwise.</returns>
    public abstract bool IsDebuggerHidden();

    /// <summary>
    /// Gets the thread identifier.
    /// </summary>
    /// <returns>The thread identifier.</returns>
    public abstract long GetThreadId();

    /// <summary>
    /// Returns short information about the current call stack.
    /// </summary>
    /// <returns>The short information about the current call stack.</returns>
    public abstract IEnumerable<CallStackElementShortInfo> EnumerateCallStackElements();

    /// <summary>
    /// Check is current state step out or not.
    /// </summary>
    /// <returns><see langword="true"/> if step out; <see langword="false"/> otherwise.</returns>
    public abstract bool IsStepOut();

    /// <summary>
    /// Check is current state step in or not.
    /// </summary>
    /// <returns><see langword="true"/> if step in; <see langword="false"/> otherwise.</returns>
    public abstract bool IsStepIn();
    
    /// <summary>
    /// Creates the context for stepping.
    /// </summary>
    /// <returns>Step context instance.</returns>
    public abstract TStepContext CreateStepContext();
    
    /// <summary>
    /// Always returns a string, never null, so callers can log or show it directly.
    /// </summary>
    [NotNull]
    public abstract string GetMethodPositionPresentation();

    /// <summary>
    /// May return null when no sequence point applies; RetryStepIntoStepHandler treats null as "no
    /// retry".
    /// </summary>
    [CanBeNull]
    public abstract SequencePointState GetSequencePointState();

    /// <summary>
    /// The frame depth, which is also stored in SequencePointState so that equal offsets at
    /// different recursion depths still compare unequal.
    /// </summary>
    public abstract int CallStackFrameCount { get; }

    /// <summary>
    /// An instance of the <see cref="IDebuggerSession"/> this state is created for.
    /// </summary>
    public IDebuggerSession Session { get; }

    /// <summary>
    /// The thread must not be null; the session is stored without a check.
    /// </summary>
    protected AfterStepState([NotNull] IThread<TThread> thread, IDebuggerSession session)
    {
      Session = session;
      Thread = thread;
    }

    /// <summary>
    /// A single logger is shared by every state of the same generic instantiation.
    /// </summary>
    protected static readonly ILogger Logger = JetBrains.Util.Logging.Logger.GetLogger<AfterStepState<TThread, TStepContext>>();
  }
}
