// Stand-in for the profiling engine's CoreOptions: the options of the profiling core.
using JetBrains.Profiler.Configuration.Options;

namespace JetBrains.Profiler.Windows.Options
{
  public class CoreOptions : ICoreOptions
  {
    public ControlKind ControlKind { get; set; }
    public KeyValueItem[] AdditionalEnvironmentVariables { get; set; }
  }
}
