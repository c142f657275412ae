namespace DPA.Core.DataCollector.Dal.Debugger
{
  /// <summary>The debugger stopped the process.</summary>
  public readonly record struct DebuggerBreak(int ProcessId);

  /// <summary>The debugger let the process run again.</summary>
  public readonly record struct DebuggerContinue(int ProcessId);
}
