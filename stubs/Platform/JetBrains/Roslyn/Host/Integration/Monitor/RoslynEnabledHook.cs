// Stand-in for the vendor platform's RoslynEnabledHook: a solution's say on whether the analyzer
// worker runs for it.
using JetBrains.Util;

namespace JetBrains.Roslyn.Host.Integration.Monitor
{
  public class RoslynEnabledHook
  {
    public RoslynEnabledHook(ILogger logger, bool isEnabled) { IsEnabled = isEnabled; }
    public bool IsEnabled { get; }
  }
}
