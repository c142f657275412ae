// Stand-in for the vendor platform's CLI helpers of the profiling tools' console programs.
using System.Reflection;

namespace JetBrains.Common.Util.Shell.ConsoleHelpers
{
  public static class CLI
  {
    /// <summary>The line a console program greets with: its name and the version of its entry assembly.</summary>
    public static string GreetingOf(string programName) =>
      $"{programName} {Assembly.GetEntryAssembly()?.GetName().Version}";
  }
}
