// Stand-in for the vendor platform's HighlightingSettingsManager: the configurable highlightings
// (inspections) that the daemon knows and the severity that each is configured with.
using JetBrains.Application;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  [ShellComponent]
  public class HighlightingSettingsManager
  {
  }
}
