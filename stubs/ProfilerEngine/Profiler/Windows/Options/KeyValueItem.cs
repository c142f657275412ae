// Stand-in for the profiling engine's KeyValueItem: a name and its value (an environment variable of
// the profiled program).
namespace JetBrains.Profiler.Windows.Options
{
  public class KeyValueItem
  {
    public string Key { get; set; }
    public string Value { get; set; }
  }
}
