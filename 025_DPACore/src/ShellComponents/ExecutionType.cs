namespace DPA.Core.ShellComponents
{
  /// <summary>What a run of the analysis was started by.</summary>
  public enum ExecutionType
  {
    Profiler,
    Debugger,
    ApplicationWideIdleProfiling,
    ApplicationWideWorkspaceProfiling
  }
}
