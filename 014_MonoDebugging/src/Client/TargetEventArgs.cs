using System;
using JetBrains.Annotations;
using Mono.Debugging.Client.Threads;

namespace Mono.Debugging.Client
{
  /// <summary>What happened to the debuggee.</summary>
  public enum TargetEventType
  {
    TargetStarted,
    TargetStopped,
    TargetExited,
    ThreadStarted,
    ThreadStopped
  }

  /// <summary>An event of the debuggee, with the thread it happened on when there is one.</summary>
  public class TargetEventArgs : EventArgs
  {
    public TargetEventArgs(TargetEventType type) => Type = type;

    public TargetEventType Type { get; }

    [CanBeNull] public IThread Thread { get; set; }

    /// <summary>The debuggee process the event happened in.</summary>
    [CanBeNull] public ProcessInfo Process { get; set; }
  }

  /// <summary>A step has ended: the debuggee stopped where it led.</summary>
  public class StepCompletedTargetEventArgs : TargetEventArgs
  {
    public StepCompletedTargetEventArgs() : base(TargetEventType.TargetStopped)
    {
    }
  }

  /// <summary>The debuggee stopped on an exception its catchpoint or the user-unhandled rule breaks on.</summary>
  public class HandledExceptionTargetEventArgs : TargetEventArgs
  {
    public HandledExceptionTargetEventArgs(bool isUnhandled, bool exceptionOccursInUserCode, [CanBeNull] string catchpointExceptionName)
      : base(TargetEventType.TargetStopped)
    {
      IsUnhandled = isUnhandled;
      ExceptionOccursInUserCode = exceptionOccursInUserCode;
      CatchpointExceptionName = catchpointExceptionName;
    }

    /// <summary>Whether no user code handles it (it is caught by external code only).</summary>
    public bool IsUnhandled { get; }

    public bool ExceptionOccursInUserCode { get; }

    /// <summary>The exception name of the catchpoint that broke; null when none did.</summary>
    [CanBeNull] public string CatchpointExceptionName { get; }
  }

  /// <summary>The debuggee stopped on an exception nothing handles.</summary>
  public class UnhandledExceptionTargetEventArgs : TargetEventArgs
  {
    public UnhandledExceptionTargetEventArgs(bool exceptionOccursInUserCode) : base(TargetEventType.TargetStopped) =>
      ExceptionOccursInUserCode = exceptionOccursInUserCode;

    public bool ExceptionOccursInUserCode { get; }
  }

  /// <summary>The debuggee has ended, with its exit code.</summary>
  public class TargetExitedEventArgs : TargetEventArgs
  {
    public TargetExitedEventArgs(int exitCode) : base(TargetEventType.TargetExited) => ExitCode = exitCode;

    public int ExitCode { get; }
  }
}
