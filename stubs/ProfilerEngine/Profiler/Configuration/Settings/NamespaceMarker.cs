// Stand-in for the profiling engine's configuration settings namespace, which the configuration
// templates (part 047) import without using a type of it: this internal type only makes it exist.
namespace JetBrains.Profiler.Configuration.Settings
{
  internal static class NamespaceMarker
  {
  }
}
