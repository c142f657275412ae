// Stand-in for the vendor platform's ISuppressableStaticSeverityHighlighting: a highlighting that the inspections of the given
// ids report, and that their suppression comments turn off.

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface ISuppressableStaticSeverityHighlighting : IHighlighting
  {
    string[] SuppressedHighlightingIds { get; }
  }
}
