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
  }

  /// <summary>The debuggee has ended, with its exit code.</summary>
  public class TargetExitedEventArgs : TargetEventArgs
  {
    public TargetExitedEventArgs(int exitCode) : base(TargetEventType.TargetExited) => ExitCode = exitCode;

    public int ExitCode { get; }
  }
}
