// Stand-in for the profiler's presentation of a process: its name, or its id where the name is
// not known.
using JetBrains.Profiler.Host;

namespace JetBrains.Profiler.UiExtensions
{
  public static class ProcessInfoEx
  {
    public static string GetPresentableName(this ProcessInfo process) =>
      string.IsNullOrEmpty(process.Name) ? "Process " + process.ProcessId : process.Name;
  }
}
