namespace DPA.Core.DataCollector.Dal.Debugger
{
  /// <summary>The debugger stopped the process.</summary>
  public readonly record struct DebuggerBreak(int ProcessId);

  /// <summary>The debugger let the process run again.</summary>
  public readonly record struct DebuggerContinue(int ProcessId);

  /// <summary>The runtime began to handle a debugger's request on the thread.</summary>
  public readonly record struct DebugIpcStart(uint ThreadId);

  /// <summary>The runtime finished handling a debugger's request on the thread.</summary>
  public readonly record struct DebugIpcStop(uint ThreadId);
}
